/*
 * On touch, raises the pause request through GameEvents; it does not pause anything itself.
 */
using UnityEngine;

public class PauseButton:TouchablePhaseFiltered
{
	public override void TouchingFiltered(TouchInfo touch)
	{
		GameEvents.instance.Trigger_OnPauseRequired();
	}
}
