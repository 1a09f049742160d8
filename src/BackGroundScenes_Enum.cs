/*
 * Two background scene identifiers, valued 0 and 1 in declaration order.
 */
using UnityEngine;


public enum BackGroundScenes_Enum
{
	b1_twilight,
	b2_moorning
}
