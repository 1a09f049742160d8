/*
 * Joystick variant derived from IJoystick; Start only runs the base setup, and getJoystickID
 * reports JOYSTICK_WINDOWS_PC, the ID JoystickFactory maps to this class.
 */
using UnityEngine;


public class Joystick_WindowsPC : IJoystick {
	
	private float			factor = 1.0f;
	
	
	private KeyCode 		lastKeyPress = KeyCode.A;
	
	protected override	void Start()
	{
		base.Start ();
	}//_____________________________________________________________________________________

	public override JoystickID	getJoystickID()
	{
		// The factory builds this component from this ID, so changing it would break the match
		// between creation and lookup.
		return JoystickID.JOYSTICK_WINDOWS_PC;
	}//_____________________________________________________________________________________

	protected override void	ProcessStandBy()
	{
		throw new UnityException("Implementar");
	}//_____________________________________________________________________________________


	protected override void	Process()
	{
		throw new UnityException("Implementar");
	}//_____________________________________________________________________________________


}//EOF
