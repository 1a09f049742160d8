/*
 * Declares abstract vehicle controls: turning on, throttle, gears, service and hand brakes with
 * their release, turbo, horn, lights and back door, plus readiness. It also declares getters for
 * the rigidbodies, the control point, the holder angle limits, getAcentoWorldPosition and the
 * motor status reference.
 */
using UnityEngine;

public abstract class IVehicle : IOnBreakListener
{
	// ACTIONS <<<
	public abstract void TurnOn ();
	public abstract void Accelerate (float factor);
	public abstract void GearOnAhead ();
	public abstract void GearOnReverse ();
	public abstract void GearFree();
	public abstract void Brake ();
	public abstract void HandBrake();
	public abstract void ReleaseBrake ();
	public abstract void ReleaseHandBrake();
	public abstract Vector2 getControlPoint ();
	public abstract Rigidbody2D getBodyToPilotHold ();
	public abstract bool getHolderUseAngleLimits();
	public abstract JointAngleLimits2D getHolderAngleLimits();
	public abstract Rigidbody2D getMainBody();
   	public abstract  Vector3 getAcentoWorldPosition();
	public abstract void Turbo ();
	public abstract void Horn();
	public abstract void ToggleLights ();
	public abstract void LightsOn ();
	public abstract void LightsOff ();

	public abstract void OpenBackDoor();
	public abstract void CloseBackDoor();
	public abstract void DoorAction();
	// <<<

	public abstract bool IsReady{ get; }

	public abstract void FreeHandBrake();
	//	===================================
	public abstract IMotorStatus getMotorStatusReference ();
}
