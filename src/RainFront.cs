using UnityEngine;

/// <summary>
/// Marks the scene's rain; ActivateRainOnSensor turns its GameObject on or off.
/// </summary>
public class RainFront : MonoBehaviour
{
}
