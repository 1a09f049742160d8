/*
 * Abstract contract for physics components that report whether they are working and whether that
 * work is almost done.
 */
using UnityEngine;

public abstract class IWorker : MonoBehaviourPhysic2D 
{
	#region # -> ABSTRACT
	
	public abstract bool	IsWorkingNow();

	public abstract bool	IsWorkingNow_AlmostDone();
	#endregion
}
