/*
 * Drives a built jeep through its inputs and checks the result on the wheel joints' motors.
 * TouchLevel creates the level objects a joystick reads and hands it the pilot in the level's
 * order. Level registers the vehicle parts and builds the pilot, constructor and joystick. It lets
 * two frames pass so the jeep gets constructed, caches the motor and both hinge joints, and only
 * then hands over the pilot. The tests then set touches, axes or buttons, advance frames and read
 * useMotor, motorSpeed and maxMotorTorque.
 */
using System;
using EVRERA.Touching;
using TelleVia.Entities.Joystick;
using UnityEngine;
using Xunit;

/// <summary>The level objects a joystick works with (call inside EngineHost.Build): the touch provider,
/// a LevelController (disabled: only the Player1Details it holds, with the pilot, is read), the
/// joystick and its camera, 10 units in front of the origin.</summary>
public static class TouchLevel
{
	public static T Build<T>(Pilot pilot) where T : IJoystick
	{
		new GameObject("Touches").AddComponent<UniqueTouchProvider>().ignoreInitialFrames = 0;
		GameObject level = new GameObject("Level");
		LevelController controller = level.AddComponent<LevelController>();
		controller.enabled = false;
		controller.player1Details = level.AddComponent<Player1Details>();
		controller.player1Details.pilot = pilot;
		T joystick = new GameObject("Joystick").AddComponent<T>();
		// The joystick starts disabled; HandPilot enables it once the vehicle exists.
		joystick.enabled = false;
		Joystick_1_TwoHands touch = joystick as Joystick_1_TwoHands;
		if (touch != null)
			touch.textureReverse = touch.textureBrake = touch.textureAccelerate = touch.textureTurbo = new Texture2D[2];
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		joystick.playerCamera = camera.AddComponent<Camera>();
		return joystick;
	}

	/// <summary>As LevelController's Step_8: the joystick enabled, handed the pilot, waiting for input.</summary>
	public static void HandPilot(IJoystick joystick, Pilot pilot)
	{
		// Enable, reset, set the pilot, then stand by. Level calls this only after the jeep is
		// built, because it reads pilot.vehicle first.
		joystick.enabled = true;
		joystick.ResetFirstUsage();
		joystick.SetPilot(pilot);
		joystick.StandBy();
	}

	/// <summary>Fingers on the screen (pixels, origin bottom-left).</summary>
	public static void Touch(TouchPhase phase, params Vector2[] points)
	{
		Touch[] touches = new Touch[points.Length];
		// Finger ids follow argument order from 0; a call with no points sets no touches, which is
		// how the tests lift all fingers.
		for (int i = 0; i < points.Length; i++)
			touches[i] = new Touch { fingerId = i, position = points[i], phase = phase };
		EngineHost.SetTouches(touches);
	}
}

/// <summary>The joysticks, the pilot, the vehicle and the motor end in the wheel joints' motors.</summary>
public class DrivingTests : GameTestBase
{
	/// <summary>
	/// Pixel points the tests expect to fall in each touch region; Turbo is Accelerate's column
	/// raised to y 200.
	/// </summary>
	static readonly Vector2 Accelerate = new Vector2(700, 50), Brake = new Vector2(400, 40), Reverse = new Vector2(100, 50), Turbo = new Vector2(700, 200);

	Pilot pilot;
	Motor motor;
	HingeJoint2D back, front;

	/// <summary>A level's objects (pilot, jeep constructor, TouchLevel with a joystick of type T), the
	/// jeep built, then the joystick handed the pilot.</summary>
	T Level<T>(Action<GameObject> pilotParts = null, Action<VehicleCustomButtons> buttons = null) where T : IJoystick
	{
		VehicleParts.Register();
		// Only when custom buttons are given does the root prefab get a disabled Vehicle and a
		// VehicleCustomButtons, filled by the callback before the jeep is built.
		if (buttons != null)
			EngineHost.Prefab(VehicleParts.Path + VehicleParts.Root, go =>
			{
				Vehicle root = go.AddComponent<Vehicle>();
				root.enabled = false;
				buttons(root.customButtons = go.AddComponent<VehicleCustomButtons>());
			});
		T joystick = null;
		EngineHost.Build(() =>
		{
			pilot = VehicleParts.AddPilot(new GameObject("Pilot"));
			if (pilotParts != null)
				pilotParts(pilot.gameObject);
			// constructOnStart builds the jeep during the two frames below, which is why
			// pilot.vehicle is read only after them.
			VehicleParts.AddConstructor(new GameObject("Constructor"), pilot).constructOnStart = true;
			joystick = TouchLevel.Build<T>(pilot);
		});
		EngineHost.Frames(2);
		motor = (Motor)pilot.vehicle.motor;
		back = pilot.vehicle.wheelBack.GetComponent<HingeJoint2D>();
		front = pilot.vehicle.wheelFront.GetComponent<HingeJoint2D>();
		TouchLevel.HandPilot(joystick, pilot);
		return joystick;
	}

	static void Touch(params Vector2[] points)
	{
		// Stationary fingers stay set across the following frames until the next Touch call
		// replaces them.
		TouchLevel.Touch(TouchPhase.Stationary, points);
	}

	[Fact]
	public void TouchRegionsDriveTheWheelJoints()
	{
		Level<Joystick_1_TwoHands>();

		Touch(Accelerate);
		EngineHost.Frames(30);
		Assert.True(back.useMotor);
		// Accelerating drives only the back joint: speed 800, torque 100.
		Assert.Equal(800f, back.motor.motorSpeed);
		Assert.Equal(100f, back.motor.maxMotorTorque);
		Assert.False(front.useMotor);

		Touch();
		EngineHost.Frame();
		Assert.False(back.useMotor);

		Touch(Reverse);
		EngineHost.Frames(30);
		Assert.True(back.useMotor);
		Assert.Equal(-400f, back.motor.motorSpeed);

		Touch(Brake);
		EngineHost.Frames(30);
		Assert.True(front.useMotor && back.useMotor);
		Assert.Equal(0f, front.motor.motorSpeed);
		// Braking drives both joints and holds the front at speed 0; after 30 frames its torque is
		// only checked within 400 to 500.
		Assert.InRange(front.motor.maxMotorTorque, 400f, 500f);
		Assert.True(pilot.vehicle.chassi.brakeLight.GetComponent<Renderer>().enabled);

		Touch(Turbo);
		EngineHost.Frames(30);
		// Turbo doubles the accelerate speed to 1600 and raises the torque from 100 to 140; the
		// brake light and front motor go off.
		Assert.Equal(1600f, back.motor.motorSpeed);
		Assert.Equal(140f, back.motor.maxMotorTorque, 3);
		Assert.Equal(0, motor.TurboCount);
		Assert.False(front.useMotor);
		Assert.False(pilot.vehicle.chassi.brakeLight.GetComponent<Renderer>().enabled);

		// Frames long enough to brake fully at once: a second full brake after a release still
		// drives the brake wheels.
		Touch(Brake);
		EngineHost.Frames(2, 0.5f);
		float fullBrake = front.motor.maxMotorTorque;
		Touch(Accelerate);
		EngineHost.Frame();
		Touch(Brake);
		EngineHost.Frame(0.5f);
		Assert.True(front.useMotor);
		Assert.Equal(fullBrake, front.motor.maxMotorTorque);
	}

	[Fact]
	public void VehicleCustomButtonsMoveTheTouchRegions()
	{
		// With these cuts, the Accelerate point at (700, 50) now brakes, and moving right to (760,
		// 50) accelerates.
		Level<Joystick_1_TwoHands>(buttons: custom =>
		{
			custom.region2Start = 0.4f;
			custom.region3Start = 0.9f;
			custom.horizontalCut1 = 0.35f;
			custom.horizontalCut2 = 0.6f;
			custom.horizontalCutBrake = 0.2f;
		});

		Touch(Accelerate);
		EngineHost.Frames(10);
		Assert.True(front.useMotor);
		Assert.Equal(0f, back.motor.motorSpeed);

		Touch(new Vector2(760, 50));
		EngineHost.Frames(10);
		Assert.False(front.useMotor);
		Assert.Equal(800f, back.motor.motorSpeed);
	}

	[Fact]
	public void UsbJoystickReadsTheAxisAndButtons()
	{
		Level<JoystickUSB>();
		Chassi chassi = pilot.vehicle.chassi;

		EngineHost.SetAxis("P1Axis1X", 0.5f);
		EngineHost.Frames(30);
		Assert.True(back.useMotor);
		// Half axis gives half the accelerate speed, 800 × 0.5 = 400; the full negative axis gives
		// -400, the same as the touch reverse.
		Assert.Equal(400f, back.motor.motorSpeed);

		EngineHost.SetAxis("P1Axis1X", -1f);
		EngineHost.Frames(30);
		Assert.Equal(-400f, back.motor.motorSpeed);

		EngineHost.SetAxis("P1Axis1X", 0f);
		EngineHost.SetButton("P1Brake", true);
		EngineHost.Frames(5);
		Assert.True(front.useMotor);
		Assert.Equal(0f, back.motor.motorSpeed);
		EngineHost.SetButton("P1Brake", false);

		EngineHost.SetButton("P1Door", true);
		EngineHost.SetButton("P1Light", true);
		EngineHost.SetButton("P1Horn", true);
		EngineHost.Frames(10);
		Assert.True(chassi.backDoor.isOpen);
		// With door, light and horn pressed together, the back door ends at 90° and the light,
		// headlight and horn turn on.
		Assert.Equal(90f, chassi.backDoor.transform.localEulerAngles.z, 3);
		Assert.True(chassi.frontLight.GetComponent<Renderer>().enabled);
		Assert.True(chassi.farol.light.enabled);
		Assert.True(chassi.hornEffect.isPlaying);
	}

	[Fact]
	public void RevvingWithTheBrakeHeldWhileStoppedOverheatsAndBreaksTheMotor()
	{
		Level<Joystick_1_TwoHands>();
		// With the pilot Paradao, holding accelerate and brake together freezes the back wheel's
		// rotation while its motor runs at 800 with torque 120. ForcingMotor then warms until the
		// motor breaks.
		pilot.situacaoFisica.situacao = SituacaoDoPersonagem.Paradao;
		ForcingMotor forcing = motor.GetComponent<ForcingMotor>();

		Touch(Accelerate, Brake);
		EngineHost.Frames(60);
		Assert.True(pilot.vehicle.wheelBack.GetComponent<Rigidbody2D>().freezeRotation);
		Assert.True(back.useMotor);
		Assert.Equal(800f, back.motor.motorSpeed);
		Assert.Equal(120f, back.motor.maxMotorTorque, 3);
		Assert.InRange(forcing.warmingAccumulated, 0.01f, 0.1f);

		Assert.True(RunUntil(() => motor.IsBroken, 30f));
		EngineHost.Frame();
		Assert.False(back.useMotor);
		Assert.True(motor.brokenEffect.activeSelf);
		// The broken motor is removed from the vehicle, so accelerating afterwards no longer
		// drives the back joint.
		Assert.Null(pilot.vehicle.motor);

		Touch(Accelerate);
		EngineHost.Frames(10);
		Assert.False(back.useMotor);
	}

	[Theory]
	[InlineData(PilotAction.Accelerate, true, 1)]
	[InlineData(PilotAction.Reverse, true, -1)]
	[InlineData(PilotAction.GearFree, false, 0)]
	[InlineData(PilotAction.Brake, true, 0)]
	public void AutoPilotRepeatsItsActionUntilAJoystickTakesThePilot(PilotAction action, bool useMotor, int direction)
	{
		AutoPilot auto = null;
		Level<JoystickUSB>(go => auto = go.AddComponent<AutoPilot>());
		// HandPilot has already run, so the autopilot is off a frame later. Turned back on with an
		// action, it drives the back joint per the rows: Accelerate forward, Reverse backward,
		// GearFree with the motor off, Brake with the motor on at speed 0.
		EngineHost.Frame();
		Assert.False(auto.enabled);

		auto.continueAction = action;
		auto.enabled = true;
		EngineHost.Frames(30);
		Assert.Equal(useMotor, back.useMotor);
		Assert.Equal(direction, Math.Sign(back.motor.motorSpeed));
	}

	[Fact]
	public void PilotPullsBackToTheSeatWhenThrownOff()
	{
		PilotPhysicState state = null;
		Level<JoystickUSB>(go =>
		{
			state = go.AddComponent<PilotPhysicState>();
			state.pilot = go.GetComponent<Pilot>();
			state.armSpring = go.AddComponent<SpringJoint2D>();
			state.legSpring = go.AddComponent<SpringJoint2D>();
			state.legCollider = go.AddComponent<CircleCollider2D>();
			state.disableLegColliderToSit = true;
		});
		Assert.Equal("Relaxed", state.currentStatus);

		// Moving the sit reference 3 units off the seat is expected to reach TryingSit within 7 s,
		// with both springs on and the leg collider off. Putting it back on the chassis sit point
		// returns the state to Relaxed.
		pilot.sitPointReference.transform.position += new Vector3(3f, 0f, 0f);
		Assert.True(RunUntil(() => state.currentStatus == "TryingSit", 7f));
		Assert.True(state.armSpring.enabled && state.legSpring.enabled);
		Assert.False(state.legCollider.enabled);

		pilot.sitPointReference.transform.position = pilot.vehicle.chassi.sitPoint.transform.position;
		Assert.True(RunUntil(() => state.currentStatus == "Relaxed", 1f));
		Assert.False(state.armSpring.enabled);
		Assert.True(state.legCollider.enabled);
	}

	[Theory]
	[InlineData(typeof(TouchbuttonTrhottle), 2000f)]
	[InlineData(typeof(TouchbuttonRear), -2000f)]
	public void TrackButtonsDriveBothTrackJointsWhileTouched(Type button, float speed)
	{
		HingeJoint2D trackFront = null, trackBack = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Button");
			go.transform.position = new Vector3(0.5f, 0.5f, 0f);
			// A GUITexture at the viewport centre, scaled to a tenth; the touch at (400, 240) is
			// expected to land on it.
			go.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			go.AddComponent<GUITexture>();
			trackFront = new GameObject("TrackFront").AddComponent<HingeJoint2D>();
			trackBack = new GameObject("TrackBack").AddComponent<HingeJoint2D>();
			Component c = go.AddComponent(button);
			// The joint fields are set by name through reflection, since the button type comes
			// from the test data.
			button.GetField("jointTrackerFront").SetValue(c, trackFront);
			button.GetField("jointTrackerBack").SetValue(c, trackBack);
		});
		TouchLevel.Touch(TouchPhase.Began, new Vector2(400, 240));
		EngineHost.Frames(2);
		Assert.True(trackFront.useMotor && trackBack.useMotor);
		// Both track joints run while touched, the back one at +2000 for throttle and -2000 for
		// rear.
		Assert.Equal(speed, trackBack.motor.motorSpeed);

		TouchLevel.Touch(TouchPhase.Ended, new Vector2(400, 240));
		EngineHost.Frame();
		Assert.False(trackFront.useMotor || trackBack.useMotor);

		// A finger that slides off the button before it lifts frees the tracks too.
		TouchLevel.Touch(TouchPhase.Began, new Vector2(400, 240));
		EngineHost.Frame();
		TouchLevel.Touch(TouchPhase.Ended, new Vector2(50, 50));
		EngineHost.Frame();
		Assert.False(trackFront.useMotor || trackBack.useMotor);
	}
}
