using UnityEngine;

/// <summary>
/// On the pickup chassis: where the fence is plugged, in the chassis' local space.
/// </summary>
public class PickupChassi : MonoBehaviour
{
	public Vector2 plug_Fence;
}
