/*
 * Action that sets the joint's enabled state to enableValue, only when changeEnable is on and a
 * joint is set.
 */
using System;
using UnityEngine;

public class UpdateHingeJoint2DAction : ActionGeneric
{

	public HingeJoint2D selectedJoint;
	
	public Boolean changeEnable;
	
	public Boolean enableValue;

	public override void Execute ()
	{
		
		if ((selectedJoint != null)) {
			if (changeEnable) {
				selectedJoint.enabled = enableValue;
			}
		}
	}

}
