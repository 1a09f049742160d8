/*
 * Declares abstract motor operations: start and stop, throttle, three gear states, turbo charges
 * and time left, readiness, BreakNow over a time range, and a blocked-axis notice.
 */
using UnityEngine;

public abstract class IMotor : IOnBreakListener
{
	public abstract void MotorStart ();
	public abstract void MotorEnd ();
	public abstract void Accelerate (float factorIntent);

	public abstract void GearFree ();
	public abstract void GearOnAhead ();
	public abstract void GearOnReverse ();

	public abstract int TurboCount{get;set;} 
	public abstract float TurboTimeLeft{get;}
	public abstract void Turbo ();

	public abstract bool IsReady{get;}

	public abstract void BreakNow(float minTime, float maxTime);

	public abstract void InformAxisBlocked(bool blocked);
}
