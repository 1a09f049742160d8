using UnityEngine;

/// <summary>
/// On the jeep chassis: where the support is plugged, in the chassis' local space.
/// </summary>
public class JeepChassi : MonoBehaviour
{
	public Vector2 plug_Support;
}
