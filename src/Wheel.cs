using UnityEngine;

/// <summary>
/// A wheel of a vehicle; its body2D and HingeJoint2D are what the constructor and the brakes use.
/// </summary>
public class Wheel : CarPart
{
}
