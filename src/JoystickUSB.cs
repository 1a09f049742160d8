/*
 * Drives a vehicle from a game controller using per-player axis and button names from
 * PlayerInputs. Awake looks those names up, and ProcessStandBy waits for any key or horizontal
 * axis movement. After that, Transform_Inputs_Into_Commands maps the axis and buttons onto the
 * command each frame.
 */
#pragma warning disable 429
using UnityEngine;
using TelleVia.Input;
using TelleVia.Input.Axis;

public class JoystickUSB : IJoystick
{
	private Vector2 analogic2_value = new Vector2(0f, 0f);

	private PlayerInputNames inputs;

	private void ConfigureInputNames()
	{
		inputs = PlayerInputs.GetInputsFor(playerNumber);
	}

	protected override void Awake()
	{
		base.Awake();
		// The lookup uses playerNumber, so that value must be set by the time Awake runs.
		ConfigureInputNames();
	}

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void CalculateRectangles () {}
	
	public override JoystickID getJoystickID ()
	{
		return JoystickID.JOYSTICK_2_JoystickUSB;
	}
	
	protected override void ProcessStandBy()
	{
		if (null != _pilot) 
		{
			bool beginToDrive = false;
			if(Input.anyKey || Input.GetAxis(inputs.Axis1_x)!= 0f)
			{ beginToDrive = true; } 

			if (beginToDrive) 
			{
				ProcessJoystickUsed();
				Enable();
			}
		}
	}

	protected override void OnPauseGame ()
	{
		base.OnPauseGame ();
	}
	
	protected override void OnResumeGame ()
	{
		base.OnResumeGame ();
	}
	
	protected override void Transform_Inputs_Into_Commands ()
	{
		if (null != _pilot) 
		{
			command.accelerationFactor = 0f;
			float axis1_x = Input.GetAxis (inputs.Axis1_x);
			// A zero axis leaves Accelerator and Reverse unchanged with a factor of 0. Example: an
			// axis of -0.5 gives Reverse true, Accelerator false and a factor of 0.5.
			if(axis1_x != 0f)
			{
				command.Accelerator = axis1_x>0;
				command.Reverse = axis1_x<0;
				command.accelerationFactor = Mathf.Abs(axis1_x);
			}

			// Brake only accumulates here, and turbo follows the held button. Door, horn and
			// lights fire only on the frame the button goes down.
			command.Brake = command.Brake || Input.GetButton(inputs.Brake);
			command.Turbo = Input.GetButton(inputs.Turbo);
			command.DoorAction = Input.GetButtonDown(inputs.Door);
			command.Horn = Input.GetButtonDown(inputs.Horn);
			command.ToggleLights = Input.GetButtonDown(inputs.ToggleLights);
		}
	}

	#region PROVISIORIO COLETANDO AXIAL COMORDS
	public Vector2 GetAnalogic2Direction()
	{
		analogic2_value.Set(Input.GetAxis(inputs.Axis2_x), Input.GetAxis(inputs.Axis2_y));
		return analogic2_value;
	}
	
	public float GetAnalogic2Angle()
	{
		analogic2_value.Set (Input.GetAxis (inputs.Axis2_x), Input.GetAxis (inputs.Axis2_y));
		return MyMath.Angle (analogic2_value);
	}
	#endregion
}
