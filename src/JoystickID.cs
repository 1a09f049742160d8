/// <summary>
/// Two input kinds numbered from 1: two-handed touch screen and USB joystick.
/// </summary>
public enum JoystickID {
	JOYSTICK_1_TouchScreen_TwoHands = 1,
	JOYSTICK_2_JoystickUSB = 2 
}
