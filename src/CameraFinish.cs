/*
 * With holdPosition set, swaps in an update that brakes the body to rest over holdPositionTime
 * once waitBeforeStart has passed.
 */
using UnityEngine;

public class CameraFinish : CameraPlaying
{
	public bool holdPosition=false;
	public float holdPositionTime;
	private float startTimeHoldPosition=0;
	private float holdingTimeFactor;

	protected override void UpdateVerifyStartTime_Temp(){
		if (holdPosition) {
			if(Time.realtimeSinceStartup-timeStart>waitBeforeStart){
				UpdateFunction=UpdateFunctionHoldingPosition;
				startTimeHoldPosition=Time.realtimeSinceStartup;
			}
		} else {
			base.UpdateVerifyStartTime_Temp();
		}
	}
	private void UpdateFunctionHoldingPosition(){
		holdingTimeFactor = Mathf.InverseLerp (0, holdPositionTime, Time.realtimeSinceStartup - startTimeHoldPosition);
		// Applied to the current velocity each frame, so the braking compounds; from
		// holdPositionTime on the factor is 1 and velocity is zero.
		Vector2 calculatedVelocity = body2D.velocity * (1-holdingTimeFactor);
		body2D.velocity = calculatedVelocity;
	}
}
