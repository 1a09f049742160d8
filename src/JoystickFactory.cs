using UnityEngine;

public static class JoystickFactory
{
	#region Methods
	/// <summary>
	/// Adds the joystick component matching id to container and returns it; each call adds a new
	/// component, even when one is already present.
	/// </summary>
	public static IJoystick Create(GameObject container, JoystickID id)
	{
		IJoystick returnObject = null;

		switch(id)
		{
		case JoystickID.JOYSTICK_1_TwoHands_Analogic:
			returnObject = container.AddComponent<Joystick_1_TwoHands>();
			break;

		case JoystickID.JOYSTICK_2_OneFinger_Digital:
			returnObject = container.AddComponent<Joystick_2_OneFinger>();
			break;

		case JoystickID.JOYSTICK_WINDOWS_PC:
			returnObject = container.AddComponent<Joystick_WindowsPC>();
			break;

		default:
			// Unlisted IDs fall back to the two-hands joystick, the same type that JOYSTICK_1
			// creates.
			returnObject = container.AddComponent<Joystick_1_TwoHands>();
			break;
		}//switch


		return returnObject;
	}//_____________________________________________________________________________________
	#endregion


}//EOF
