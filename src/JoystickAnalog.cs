/*
 * Joystick that splits the screen width into regions: after base setup, Start turns the four
 * fractional bounds into pixel x positions, requires a pilot and switches off any AutoPilot on it.
 */
using UnityEngine;


public class JoystickAnalog : JoystickBase
{
	public	float 		region1Start = 0.1f;
	public	float 		region2Start = 0.4f;
	public	float 		region3Start = 0.6f;
	public	float 		region3End   = 0.9f;

	private	float 		firstRegionStart;
	private	float 		secondRegionStart;
	private	float 		thirdRegionStart;
	private	float 		thirdRegionEnd;
	#region Members
	private	Vector2		touchPosition = new Vector2(0, 0);
	#endregion

	protected	override	void Start()
	{
		base.Start();

		// Each fraction scales the screen width; e.g. width 800 gives 80, 320, 480 and 720 pixels.
		this.firstRegionStart  = Screen.width * region1Start;
		this.secondRegionStart = Screen.width * region2Start;
		this.thirdRegionStart  = Screen.width * region3Start;
		this.thirdRegionEnd    = Screen.width * region3End;

		// With no pilot assigned, setup stops here with a UnityException, so the AutoPilot step
		// never runs.
		if (null == this.pilot)
		{
			throw new UnityException("Precisa especifcar o piloto do Joystick");
		}


		AutoPilot p = this.pilot.GetComponent<AutoPilot>();
		// AutoPilot is optional; a pilot without one is left unchanged.
		if (null != p)
		{
			p.enabled = false;
		}

	}//_____________________________________________________________________________________

	protected	override	void Update()
	{
		throw new UnityException("Implementar");
	}//_____________________________________________________________________________________

	

}//EOF
