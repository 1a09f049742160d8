using UnityEngine;

/// <summary>
/// Drives the Pilot on the same object while no joystick does: every frame it repeats
/// continueAction. The joystick disables it when it takes the pilot.
/// </summary>
public class AutoPilot : MonoBehaviour
{
	public PilotAction continueAction;

	private Pilot pilot;

	void Update()
	{
		if(null == this.pilot)
		{
			this.pilot = this.GetComponent<Pilot>();
		}

		if(null != this.pilot)
		{
			this.pilot.SetAction(this.continueAction);
		}
	}
}
