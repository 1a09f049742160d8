/*
 * Builds the part prefabs of a minimal jeep in code and checks how vehicle constructors choose
 * part versions, build the parts and join them to the chassis. VehicleParts.Register puts a root
 * builder and per-version part builders under one resource path, and AddConstructor and AddPilot
 * set up the scene side. The tests either call SetVehicleParts and then CreateVehicle themselves,
 * as Construct does, or let constructOnStart build the vehicle in the first frame.
 * GameFlags.levelKey and the single-player available-parts data decide which versions replace the
 * requested ones. A part that is new is expected to be reported on one build only.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The part prefabs of a minimal jeep, as the engine would load them from
/// Resources/Entities/Vehicles/Parts/Jeep/: the root "JeepRoot" (a disabled Vehicle) and, per version
/// v, "JeepChassi{v}" (rear traction, brakes, hand brake, a brake light), "JeepWheelB{v}",
/// "JeepWheelF{v}", "JeepMotor{v}" (starts on wake, one turbo, overheats through ForcingMotor),
/// "JeepEscape{v}" and "JeepGlass{v}". The chassis holds a back door with its touch button (a 3D
/// collider at the chassis' origin), front light, headlight (Farol), horn and a balancer. A level
/// scene holds a constructor made by AddConstructor (the pilot's vehicle once LevelController or
/// constructOnStart builds it).
/// </summary>
public static class VehicleParts
{
	/// <summary>
	/// Every prefab is registered under this prefix, so constructors refer to the root and the
	/// parts by bare name.
	/// </summary>
	public const string Path = "Entities/Vehicles/Parts/Jeep/";
	public const string Root = "JeepRoot";

	/// <summary>Registers the root and the parts of each version (default "1").</summary>
	public static void Register(params string[] versions)
	{
		// The root's Vehicle is disabled. The enabled-root test expects a root with an enabled
		// Vehicle to make CreateVehicle throw.
		EngineHost.Prefab(Path + Root, go => go.AddComponent<Vehicle>().enabled = false);
		// With no versions given, only "1" is registered. Each version registers all six part
		// names, with the back and front wheels built the same way.
		foreach (string v in versions.Length == 0 ? new[] { "1" } : versions)
		{
			EngineHost.Prefab(Path + "JeepChassi" + v, Chassi);
			EngineHost.Prefab(Path + "JeepWheelB" + v, Wheel);
			EngineHost.Prefab(Path + "JeepWheelF" + v, Wheel);
			EngineHost.Prefab(Path + "JeepMotor" + v, Motor);
			EngineHost.Prefab(Path + "JeepEscape" + v, Escape);
			EngineHost.Prefab(Path + "JeepGlass" + v, go => Jointed<CarPart>(go));
		}
	}

	/// <summary>A JeepConstructor on go asking for version "1" of every part (no support).</summary>
	public static JeepConstructor AddConstructor(GameObject go, Pilot pilot = null)
	{
		JeepConstructor c = go.AddComponent<JeepConstructor>();
		c.root_GameObject = Root;
		c.pilot = pilot;
		// Every part asks for version "1" and support asks for "0". The left-off test shows that
		// "0" or an empty version leaves a part out.
		c.partVersion_Chassi = c.partVersion_WheelBack = c.partVersion_WheelFront = "1";
		c.partVersion_Motor = c.partVersion_Escape = c.partVersion_Glass = "1";
		c.partVersion_Support = "0";
		return c;
	}

	/// <summary>A pilot with a head and a sit point.</summary>
	public static Pilot AddPilot(GameObject go)
	{
		Pilot pilot = go.AddComponent<Pilot>();
		pilot.memberHead = Child(go, "Head");
		pilot.sitPointReference = Child(go, "Sit");
		return pilot;
	}

	static void Chassi(GameObject go)
	{
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<JeepChassi>();
		Chassi chassi = go.AddComponent<Chassi>();
		// The axes sit 1 unit ahead of and behind the chassis origin, half a unit down. The build
		// test expects the back wheel's hinge to connect to the back axis body.
		chassi.axisFront = Child(go, "AxisFront", new Vector3(1f, -0.5f, 0f));
		chassi.axisBack = Child(go, "AxisBack", new Vector3(-1f, -0.5f, 0f));
		chassi.axisFront.AddComponent<Rigidbody2D>();
		chassi.axisBack.AddComponent<Rigidbody2D>();
		chassi.sitPoint = Child(go, "Sit", new Vector3(0f, 0.5f, 0f));
		// The motor's hinge is expected to connect at this anchor on the chassis body.
		chassi.plug_Motor = new Vector2(0.8f, 0.2f);
		chassi.plug_MainGlass = new Vector2(0.3f, 0.6f);
		// Rear traction, brakes on both axes and a rear hand brake. A full build is expected to
		// have one traction joint, two brake wheels and only the back wheel under the hand brake;
		// without the back wheel, it has one brake wheel, no traction and no hand brake wheel.
		chassi.traction_Rear = chassi.BreakFront = chassi.BreakRear = chassi.HandBrakeRear = true;
		chassi.BrakeTorque = 500f;
		chassi.BrakeResponse = 5f;
		chassi.brakeLight = Lamp(go, "BrakeLight");
		chassi.frontLight = Lamp(go, "FrontLight");
		chassi.backDoor = Child(go, "BackDoor").AddComponent<Door>();
		chassi.hornEffect = go.AddComponent<AudioSource>();
		chassi.farol = Child(go, "Farol").AddComponent<Farol>();
		chassi.farol.light = chassi.farol.gameObject.AddComponent<Light>();
		chassi.farol.light.enabled = false;
		// The door button is a 3D collider at the chassis origin; the door test touches the screen
		// centre (400, 240) to hit it.
		GameObject doorButton = Child(go, "BackDoorButton");
		doorButton.AddComponent<Collider>();
		BackDoorButton button = doorButton.AddComponent<BackDoorButton>();
		button.door = chassi.backDoor;
		button.chassi = chassi;
		// The balancer hangs 0.3 units below the chassis, hinged to the chassis body.
		// ChangeVehicleAction is expected to move its connected anchor and position, and after the
		// build its collider is expected to be disabled.
		GameObject balancer = Child(go, "Balancer", new Vector3(0f, -0.3f, 0f));
		balancer.AddComponent<Rigidbody2D>();
		balancer.AddComponent<CircleCollider2D>();
		HingeJoint2D balancerJoint = balancer.AddComponent<HingeJoint2D>();
		balancerJoint.connectedBody = go.GetComponent<Rigidbody2D>();
		chassi.balancer = balancer.AddComponent<Balancer>();
		chassi.balancer.joint = balancerJoint;
	}

	static LightPart Lamp(GameObject chassi, string name)
	{
		GameObject lamp = Child(chassi, name);
		lamp.AddComponent<SpriteRenderer>().enabled = false;
		return lamp.AddComponent<LightPart>();
	}

	static void Wheel(GameObject go)
	{
		Jointed<Wheel>(go);
		go.AddComponent<CircleCollider2D>().radius = 0.4f;
	}

	static void Motor(GameObject go)
	{
		Jointed<CarPart>(go);
		Motor motor = go.AddComponent<Motor>();
		motor.StartOnWake = true;
		motor.maxSpeed = 800f;
		motor.maxTorque = 100f;
		motor.torqueResponse = 6f;
		motor.turboCount = 1;
		motor.turboDuration = 2f;
		motor.audioMotor = go.AddComponent<AudioSource>();
		motor.audioAccelerating = new Motor.MotorAudioEffect();
		motor.audioPower = new Motor.MotorAudioEffectOnce();
		motor.MotorAnimator = go.AddComponent<Animator>();
		GameObject smoke = Child(go, "Smoke");
		motor.smokeEmitter = smoke.AddComponent<ParticleEmitter>();
		smoke.AddComponent<ParticleAnimator>();
		motor.brokenEffect = Child(go, "Broken");
		motor.turboEffect = Child(go, "Turbo");
		go.AddComponent<CircleCollider2D>();
		// BreakableByImpact is added disabled, so impacts do not break the motor in these scenes.
		go.AddComponent<BreakableByImpact>().enabled = false;
		ForcingMotor forcing = go.AddComponent<ForcingMotor>();
		forcing.spriteWarming = Child(go, "Warming").AddComponent<SpriteRenderer>();
		forcing.smokeEmitter = Child(go, "HotSmoke").AddComponent<EllipsoidParticleEmitter>();
		forcing.warmResistence = 1f;
	}

	static void Escape(GameObject go)
	{
		Escape escape = Jointed<Escape>(go);
		// The build test expects the escape's hinge to connect to the chassis body and the motor's
		// smoke emitter to be moved under the escape.
		escape.chassiPlugPoint = new Vector2(-1.2f, -0.2f);
		escape.emitterPosition = Child(go, "Emitter", new Vector3(-0.2f, 0f, 0f));
		escape.emitterLocalDirection = new Vector3(-1f, 0f, 0f);
	}

	/// <summary>
	/// Every jointed part gets a body and a disabled hinge. The tests expect the constructor to
	/// enable the hinge and connect it when it joins the part.
	/// </summary>
	static T Jointed<T>(GameObject go) where T : Component
	{
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<HingeJoint2D>().enabled = false;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The default local position is zero, which places the child at its parent's origin.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 local = default(Vector3))
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = local;
		return child;
	}
}


/// <summary>The constructors build a vehicle from the part prefabs of the available versions.</summary>
public class VehicleTests : GameTestBase
{
	/// <summary>
	/// Chapter 1, group "1", level "2" of single player. The first test makes this the current
	/// GameFlags.levelKey, so Construct looks up this level's parts.
	/// </summary>
	static readonly LevelKey Level = new LevelKey(GameModule.SinglePlayer) { chapterID = 1, groupID = "1", levelID = "2" };

	/// <summary>What LevelController's Step_5 does with a constructor of the scene.</summary>
	static Vehicle Construct(VehicleConstructor constructor)
	{
		// The lookup reads GameFlags.levelKey, so callers must set it first. SetVehicleParts has
		// to run before CreateVehicle so that the replaced versions are the ones built.
		constructor.SetVehicleParts(GameData.partsAvaiableFor(GameModule.SinglePlayer).getPartsAvaiableFor(GameFlags.levelKey, constructor.getModelID()));
		return constructor.CreateVehicle();
	}

	[Fact]
	public void LevelBuildsTheJeepFromTheAvailablePartsJoinedToTheChassis()
	{
		VehicleParts.Register("1", "2");
		GameFlags.levelKey = Level;
		// Only the back wheel is available at version "2"; every other part keeps the requested
		// "1".
		GameData.partsAvaiableFor(GameModule.SinglePlayer).SetPartAvailable(Level, VehicleModelID.Jeep, new AvailablePartInfo(PartType.WheelB, "2", Level.GetUniqueKey()));
		Pilot pilot = null;
		JeepConstructor first = null, second = null;
		EngineHost.Build(() =>
		{
			pilot = VehicleParts.AddPilot(new GameObject("Pilot"));
			first = VehicleParts.AddConstructor(new GameObject("Constructor1"), pilot);
			// The second constructor has no pilot. It is built after the first to check that the
			// back wheel is no longer reported as new.
			second = VehicleParts.AddConstructor(new GameObject("Constructor2"));
		});

		Vehicle vehicle = Construct(first);
		Chassi chassi = vehicle.chassi;
		Motor motor = (Motor)vehicle.motor;
		HingeJoint2D wheelJoint = vehicle.wheelBack.GetComponent<HingeJoint2D>();
		HingeJoint2D motorJoint = motor.GetComponent<HingeJoint2D>();
		Assert.Same(vehicle, pilot.vehicle);
		Assert.True(vehicle.enabled);
		Assert.Equal("JeepWheelB2", vehicle.wheelBack.name);
		Assert.Equal("JeepWheelF1", vehicle.wheelFront.name);
		Assert.True(wheelJoint.enabled);
		Assert.Same(chassi.axisBack.GetComponent<Rigidbody2D>(), wheelJoint.connectedBody);
		Assert.True(motorJoint.enabled);
		Assert.Same(chassi.GetComponent<Rigidbody2D>(), motorJoint.connectedBody);
		Assert.Equal(chassi.plug_Motor, motorJoint.connectedAnchor);
		Assert.Equal(new[] { wheelJoint }, motor.Tractions);
		Assert.Equal(2, vehicle.brakeWheels.Count);
		Assert.Equal(new[] { vehicle.wheelBack.GetComponent<Rigidbody2D>() }, vehicle.handBrakeWheels);
		Assert.Same(motor.escape.transform, motor.smokeEmitter.transform.parent);
		Assert.Same(chassi.GetComponent<Rigidbody2D>(), motor.escape.GetComponent<HingeJoint2D>().connectedBody);
		Assert.All(vehicle.GetComponentsInChildren<Rigidbody2D>(), body => Assert.False(body.isKinematic));

		// The first build reports the back wheel as new, removes it from newPartsAvaiable and
		// writes the parts file. The second build uses the same version and reports nothing new.
		Assert.Equal(new VehiclePart[] { vehicle.wheelBack }, vehicle.getNewParts());
		Assert.False(GameData.partsAvaiableFor(GameModule.SinglePlayer).newPartsAvaiable.HasPart("JeepWheelB2"));
		Assert.True(System.IO.File.Exists(DataFile("wof_avaiableParts.dat")));
		Vehicle again = Construct(second);
		Assert.Equal("JeepWheelB2", again.wheelBack.name);
		Assert.Empty(again.getNewParts());
	}

	[Theory]
	[InlineData(false, PartType.WheelB, "2", "1", true, "")]
	[InlineData(false, PartType.WheelB, "2", "1", false, "1")]
	[InlineData(false, PartType.WheelB, "9", "10", true, "10")]
	[InlineData(false, PartType.Support, "9", "10", true, "10")]
	[InlineData(true, PartType.Fence, "9", "10", true, "10")]
	public void AvailableVersionReplacesTheAskedOneOrLeavesALowerOneOff(bool pickup, PartType type, string asked, string available, bool avaiableOrNothing, string expected)
	{
		CarConstructor constructor = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Constructor");
			constructor = pickup ? (CarConstructor)go.AddComponent<PickupConstructor>() : go.AddComponent<JeepConstructor>();
		});
		// Reflection finds the partVersion_ field for the type. WheelB maps to
		// partVersion_WheelBack; other types use their enum name, so Support gives
		// partVersion_Support and Fence, on the pickup, gives partVersion_Fence.
		System.Reflection.FieldInfo version = constructor.GetType().GetField("partVersion_" + (type == PartType.WheelB ? "WheelBack" : type.ToString()));
		version.SetValue(constructor, asked);
		constructor.avaiableOrNothing = avaiableOrNothing;

		constructor.SetVehicleParts(new Dictionary<PartType, AvailablePartInfo> { { type, new AvailablePartInfo(type, available, 0) } });
		// Requested "9" with "10" available becomes "10", which plain string ordering would not
		// give. Requested "2" with "1" available is left off (empty) under avaiableOrNothing and
		// otherwise takes "1".
		Assert.Equal(expected, version.GetValue(constructor));
	}

	[Fact]
	public void PartsLeftOffAreNotBuiltAndTheRestStillJoins()
	{
		VehicleParts.Register();
		JeepConstructor constructor = null;
		EngineHost.Build(() => constructor = VehicleParts.AddConstructor(new GameObject("Constructor")));
		// The empty back-wheel version and the escape version "0" both leave their parts out. The
		// rest still joins, including the front wheel's enabled hinge.
		constructor.partVersion_WheelBack = string.Empty;
		constructor.partVersion_Escape = "0";

		Vehicle vehicle = constructor.CreateVehicle();
		Motor motor = (Motor)vehicle.motor;
		Assert.Null(vehicle.wheelBack);
		Assert.Null(motor.escape);
		Assert.Empty(motor.Tractions);
		Assert.Empty(vehicle.handBrakeWheels);
		Assert.Single(vehicle.brakeWheels);
		Assert.True(vehicle.wheelFront.GetComponent<HingeJoint2D>().enabled);
	}

	[Theory]
	[InlineData("JeepRoot", "3")]
	[InlineData("EnabledRoot", "1")]
	public void AMissingChassisOrAnEnabledRootVehicleStopsTheBuild(string root, string chassi)
	{
		VehicleParts.Register();
		EngineHost.Prefab(VehicleParts.Path + "EnabledRoot", go => go.AddComponent<Vehicle>());
		JeepConstructor constructor = null;
		EngineHost.Build(() => constructor = VehicleParts.AddConstructor(new GameObject("Constructor")));
		// One case names chassis version "3", which was never registered. The other uses the
		// EnabledRoot prefab, whose Vehicle is enabled. Both are expected to throw UnityException.
		constructor.root_GameObject = root;
		constructor.partVersion_Chassi = chassi;

		Assert.Throws<UnityException>(() => constructor.CreateVehicle());
	}

	[Fact]
	public void BackDoorButtonTouchedByTheDriverOpensAndClosesTheDoor()
	{
		VehicleParts.Register();
		Pilot pilot = null;
		Joystick_1_TwoHands joystick = null;
		EngineHost.Build(() =>
		{
			pilot = VehicleParts.AddPilot(new GameObject("Pilot"));
			// constructOnStart builds the vehicle in the first frame; the joystick is handed the
			// pilot only after that frame.
			VehicleParts.AddConstructor(new GameObject("Constructor"), pilot).constructOnStart = true;
			joystick = TouchLevel.Build<Joystick_1_TwoHands>(pilot);
		});
		EngineHost.Frame();
		TouchLevel.HandPilot(joystick, pilot);
		joystick.Enable();
		EngineHost.Frames(30);
		Door door = pilot.vehicle.chassi.backDoor;

		// Two frames after the touch the door is expected open, and after 30 more it is expected
		// closed with a z rotation of 0.
		TouchLevel.Touch(TouchPhase.Began, new Vector2(400, 240));
		EngineHost.Frames(2);
		Assert.True(door.isOpen);
		EngineHost.Frames(30);
		Assert.False(door.isOpen);
		Assert.Equal(0f, door.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void ChangeVehicleActionMovesTheBuiltVehiclesBalancer()
	{
		VehicleParts.Register();
		GameObject trigger = null;
		EngineHost.Build(() =>
		{
			// This vehicle has no pilot. The test finds the built vehicle by the root name
			// "_Vehicle", the same name the action uses.
			VehicleParts.AddConstructor(new GameObject("Constructor")).constructOnStart = true;
			trigger = new GameObject("Trigger");
			// The trigger starts inactive, so OnEnableExecute runs the change only when the test
			// activates it, after the vehicle exists.
			trigger.SetActive(false);
			ChangeVehicleAction change = trigger.AddComponent<ChangeVehicleAction>();
			change.vehicleRootName = "_Vehicle";
			change.balancerChanges.enable = change.balancerChanges.changePosition = true;
			change.balancerChanges.newPosition = new Vector3(0.5f, -0.2f, 0f);
			trigger.AddComponent<Geek.Actions.Exec.OnBehavior.OnEnableExecute>().actions.Add(change);
		});
		EngineHost.Frame();
		Balancer balancer = GameObject.Find("_Vehicle").GetComponentInChildren<Balancer>();
		Assert.False(balancer.GetComponent<Collider2D>().enabled);

		// No frame is stepped after activation: the assertions expect the balancer's anchor and
		// position to change during SetActive itself.
		trigger.SetActive(true);
		Assert.Equal(new Vector2(0.5f, -0.2f), ((HingeJoint2D)balancer.joint).connectedAnchor);
		Assert.Equal(new Vector3(0.5f, -0.2f, 0f), balancer.transform.position);
	}
}
