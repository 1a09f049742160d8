/*
 * Action that reconfigures a hinge joint when a joint is set. The motor settings and the angle
 * limits are each written only when their own update flag is on.
 */
using System;
using UnityEngine;

public class UpdateHingeJoint2D : ActionGeneric
{

	public HingeJoint2D targetJoint;
	
	public Boolean updateMotor;
	
	public Boolean useMotor;
	public float motorSpeed;
	public float maximumMotorForce;
	
	public Boolean updateLimits;
	
	public Boolean useLimits;
	public MinMaxValue angleLimits;
	
	public string descricao = "<seu comentario>"; 
	
	public override void Execute ()
	{
		
		if (targetJoint != null) {
			
			if (updateMotor) {
				targetJoint.useMotor = this.useMotor;
				// The motor is a struct copy, so it must be assigned back for the changes to reach
				// the joint.
				var motor = targetJoint.motor;
				motor.motorSpeed = this.motorSpeed;
				motor.maxMotorTorque = this.maximumMotorForce; 
				targetJoint.motor = motor;
				
			}
			
			if (updateLimits) {
				targetJoint.useLimits = this.useLimits;
				
				// The limits use the same copy, modify and assign-back pattern.
				JointAngleLimits2D limits = targetJoint.limits;
				
			
				limits.min = angleLimits.min;
				limits.max = angleLimits.max;
				targetJoint.limits = limits;
				
			}
		}
	}
	
}
