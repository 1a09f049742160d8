/*
 * Base component holding a player's pilot and vehicle constructor. cameraController and joystick
 * are hidden from the Inspector, so they are not set there.
 */
using UnityEngine;

public abstract class PlayerDetails:MonoBehaviour
{
	public Pilot pilot;
	public VehicleConstructor vehicleContructor;
	[HideInInspector]
	public CameraController cameraController;
	[HideInInspector]
	public IJoystick joystick;

	protected PlayerDetails()
	{
	}
}
