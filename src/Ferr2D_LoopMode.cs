/*
 * Three loop modes, Stop, Loop and Next, valued 0 to 2 by default.
 */
using UnityEngine;




#region Enumerations
public enum Ferr2D_LoopMode
{
	Stop,
	Loop,
	Next
}

#endregion
