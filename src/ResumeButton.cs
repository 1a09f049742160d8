/*
 * On touch, raises the resume request through GameEvents.
 */
using UnityEngine;

public class ResumeButton:TouchablePhaseFiltered
{
	public override void TouchingFiltered(TouchInfo touch)
	{
		GameEvents.instance.Trigger_OnResumeRequired();
	}
}
