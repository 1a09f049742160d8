using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Physics gadgets and zones: forces, impulses, velocities, gravity, layers and joint
/// changes on the bodies the trigger messages and areas hand them; lifts, rotators, doors and lids.</summary>
public class PhysicsZoneTests : GameTestBase
{
	class Counted : ActionGeneric
	{
		public int runs;
		public override void Execute() { runs++; }
	}

	static Collider2D Body(string name, float x, float y, float mass = 2f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<Rigidbody2D>().mass = mass;
		return go.AddComponent<Collider2D>();
	}

	static Collider2D Area(string name)
	{
		Collider2D area = new GameObject(name).AddComponent<Collider2D>();
		area.isTrigger = true;
		return area;
	}

	static void Near(Vector2 expected, Vector2 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
	}

	/// <summary>A mine in a level: its area keeps the bodies that entered (and not those that left);
	/// when the car hits it, its OnCollideTrigger runs the ImpulseAreaAction, which pushes each body in
	/// the area away from the mine, harder the nearer it is (2 of 10 units away: 800 of 1000).</summary>
	[Fact]
	public void AMineHitByTheCarPushesTheBodiesInItsArea()
	{
		Collider2D mine = null, area = null, car = null, near = null, gone = null;
		EngineHost.Build(() =>
		{
			car = Body("Car", -3f, 0f);
			near = Body("Crate", 0f, 2f, 1f);
			gone = Body("Barrel", 4f, 0f, 1f);
			mine = new GameObject("Mine").AddComponent<Collider2D>();
			area = mine.gameObject.AddComponent<CircleCollider2D>();
			area.isTrigger = true;
			ImpulseAreaAction blast = mine.gameObject.AddComponent<ImpulseAreaAction>();
			blast.applyTorqueMin = blast.applyTorqueMax = 0f;
			OnCollideTrigger trigger = mine.gameObject.AddComponent<OnCollideTrigger>();
			trigger.collideWith.Add(car.gameObject);
			trigger.actionList.Add(blast);
		});
		EngineHost.Frame();
		EngineHost.TriggerEnter(area, near);
		EngineHost.TriggerEnter(area, gone);
		EngineHost.TriggerExit(area, gone);

		EngineHost.CollisionEnter(car, mine, new Vector2(5f, 0f), Vector2.zero);

		Near(new Vector2(0f, 16f), near.attachedRigidbody.velocity);
		Near(Vector2.zero, gone.attachedRigidbody.velocity);
		Near(Vector2.zero, car.attachedRigidbody.velocity);
	}

	/// <summary>One trigger stay of a body of mass 2 in each zone, with the body's velocity before and
	/// after (a force changes it by F·0.02/m): lift only while rising slower than 1, fluid drag capped at
	/// mass·500, gravity towards the centre (not for trigger colliders), impulser towards its pointer
	/// unless at its maximum speed or paused.</summary>
	[Theory]
	[InlineData("ForceUpArea", 0f, -3f, 0.05f, -2.11f)]
	[InlineData("ForceUpArea", 0f, 2f, 0f, 2f)]
	[InlineData("Fluido_Area_Simples", 3f, 0f, 2.1f, 0f)]
	[InlineData("Fluido_Area_Simples", 20f, 0f, 10f, 0f)]
	[InlineData("GravityCenter2D", 0f, 0f, 0f, -1f)]
	[InlineData("GravityCenter2D trigger", 0f, 0f, 0f, 0f)]
	[InlineData("BodyImpulser", 1f, 0f, 1.06f, 0.08f)]
	[InlineData("BodyImpulser at max", 3f, 0f, 3f, 0f)]
	[InlineData("BodyImpulser paused", 1f, 0f, 1f, 0f)]
	public void ZonesApplyTheirForceToTheBodiesInside(string zone, float vx, float vy, float ex, float ey)
	{
		Collider2D area = null, body = null;
		EngineHost.Build(() =>
		{
			body = Body("Body", 0f, 2f);
			body.attachedRigidbody.velocity = new Vector2(vx, vy);
			area = Area(zone);
			switch (zone.Split(' ')[0])
			{
				case "ForceUpArea": area.gameObject.AddComponent<ForceUpArea>(); break;
				case "Fluido_Area_Simples": area.gameObject.AddComponent<Fluido_Area_Simples>(); break;
				case "GravityCenter2D":
					GravityCenter2D planet = area.gameObject.AddComponent<GravityCenter2D>();
					planet.myMass = 200f / 6.674287e-11f;
					planet.gForceMultiplier = 1f;
					planet.minDistance = 1f;
					body.isTrigger = zone.EndsWith("trigger");
					break;
				case "BodyImpulser":
					GameObject pointer = new GameObject("Pointer");
					pointer.transform.position = new Vector3(3f, 4f, 0f);
					BodyImpulser impulser = area.gameObject.AddComponent<BodyImpulser>();
					impulser.who = body.gameObject;
					impulser.directionPointer = pointer;
					impulser.force = 10f;
					impulser.checkMaxVelocity = true;
					impulser.maxVelocity = 3f;
					break;
			}
		});
		EngineHost.Frame();
		if (zone.EndsWith("paused"))
			Time.timeScale = 0f;

		EngineHost.TriggerStay(area, body);

		Near(new Vector2(ex, ey), body.attachedRigidbody.velocity);
	}

	/// <summary>The body and joint actions a trigger runs: force, random force and torque (fixed range),
	/// the push around a point scaled by distance, body flags, collider and hinge settings, and the
	/// delayed kinematic change.</summary>
	[Fact]
	public void BodyAndJointActionsChangeWhatTheyAreGiven()
	{
		Rigidbody2D pushed = null, spun = null, around = null, flags = null;
		Collider2D part = null;
		HingeJoint2D hinge = null;
		PhysicsMaterial2D ice = new PhysicsMaterial2D();
		List<ActionGeneric> actions = new List<ActionGeneric>();
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Actions");
			pushed = Body("Pushed", 0f, 0f).attachedRigidbody;
			ApplyForce2DAction force = go.AddComponent<ApplyForce2DAction>();
			force.body = pushed;
			force.force = new Vector2(10f, 0f);
			spun = Body("Spun", 0f, 0f).attachedRigidbody;
			ApplyRandomForce2DAction random = go.AddComponent<ApplyRandomForce2DAction>();
			random.body = spun;
			random.force = new Vector2(0f, 10f);
			random.randomForceMin = random.randomForceMax = new Vector2(5f, 5f);
			random.torqueMin = random.torqueMax = 1f;
			around = Body("Around", 3f, 0f).attachedRigidbody;
			go.AddComponent<ImpulseAroundBodiesAction>().selectedBodies.Add(around);
			flags = Body("Flags", 0f, 0f).attachedRigidbody;
			UpdateRigidBody2DAction update = go.AddComponent<UpdateRigidBody2DAction>();
			update.selectedBody = flags;
			update.changeFixedAngle = update.fixedAngleValue = true;
			update.changeIsKinematic = update.isKinematicValue = true;
			part = go.AddComponent<Collider2D>();
			UpdateCollider2DAction collider = go.AddComponent<UpdateCollider2DAction>();
			collider.selectedCollider = part;
			collider.changeMaterial = true;
			collider.materialValue = ice;
			hinge = go.AddComponent<HingeJoint2D>();
			UpdateHingeJoint2D motor = go.AddComponent<UpdateHingeJoint2D>();
			motor.targetJoint = hinge;
			motor.updateMotor = motor.useMotor = true;
			motor.motorSpeed = 50f;
			motor.maximumMotorForce = 100f;
			motor.updateLimits = motor.useLimits = true;
			motor.angleLimits = new MinMaxValue { min = -10f, max = 30f };
			UpdateHingeJoint2DAction off = go.AddComponent<UpdateHingeJoint2DAction>();
			off.selectedJoint = hinge;
			off.changeEnable = true;
			ChangeBodyAction later = go.AddComponent<ChangeBodyAction>();
			later.affectedBody = pushed;
			later.delay = 0.5f;
			later.setKinematic = true;
			actions.AddRange(go.GetComponents<ActionGeneric>());
		});

		ActionGeneric.ExecuteAll(actions);

		Near(new Vector2(0.1f, 0f), pushed.velocity);
		Near(new Vector2(0.05f, 0.15f), spun.velocity);
		Assert.Equal(0.01f * Mathf.Rad2Deg, spun.angularVelocity, 3);
		Near(new Vector2(5f, 0f), around.velocity);
		Assert.True(flags.isKinematic && flags.freezeRotation);
		Assert.Same(ice, part.sharedMaterial);
		Assert.True(part.enabled && hinge.useMotor && hinge.useLimits && !hinge.enabled);
		Assert.Equal(50f, hinge.motor.motorSpeed);
		Assert.Equal(100f, hinge.motor.maxMotorTorque);
		Assert.Equal(30f, hinge.limits.max);
		EngineHost.Frames(25);
		Assert.False(pushed.isKinematic);
		EngineHost.Frames(10);
		Assert.True(pushed.isKinematic);
	}

	/// <summary>Gate, AcaoDesligaJoint and TampaDaFruteira change their hinge while their object stays in
	/// the area and change it back when it leaves; another object changes nothing. States: motor (M) and
	/// limits (L) on or off (-), at the start, after the stay, after the exit.</summary>
	[Theory]
	[InlineData("Gate", "ML", "-L", "ML")]
	[InlineData("AcaoDesligaJoint", "ML", "M-", "ML")]
	[InlineData("TampaDaFruteira", "--", "-L", "--")]
	public void DoorsAndLidsFollowTheirObjectInTheArea(string gadget, string start, string inside, string after)
	{
		Collider2D area = null, car = null, bird = null;
		HingeJoint2D hinge = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			car = Body("Car", 0f, 0f);
			bird = Body("Bird", 0f, 0f);
			hinge = new GameObject("Door").AddComponent<HingeJoint2D>();
			hinge.useMotor = start[0] == 'M';
			hinge.useLimits = start[1] == 'L';
			area = Area(gadget);
			switch (gadget)
			{
				case "Gate":
					Gate gate = area.gameObject.AddComponent<Gate>();
					gate.whoOpenGate = car.gameObject;
					gate.gateMotor = hinge;
					break;
				case "AcaoDesligaJoint":
					AcaoDesligaJoint acao = area.gameObject.AddComponent<AcaoDesligaJoint>();
					acao.whoActivate = car.gameObject;
					acao.gateMotor = hinge;
					break;
				case "TampaDaFruteira":
					TampaDaFruteira tampa = area.gameObject.AddComponent<TampaDaFruteira>();
					tampa.whoActivate = car.gameObject;
					tampa.gateMotor = hinge;
					break;
			}
		});
		System.Func<string> state = () => (hinge.useMotor ? "M" : "-") + (hinge.useLimits ? "L" : "-");
		EngineHost.Frame();

		EngineHost.TriggerEnter(area, bird);
		EngineHost.TriggerStay(area, bird);
		EngineHost.TriggerExit(area, bird);
		Assert.Equal(start, state());
		EngineHost.TriggerEnter(area, car);
		EngineHost.TriggerStay(area, car);
		Assert.Equal(inside, state());
		EngineHost.TriggerExit(area, car);
		Assert.Equal(after, state());
	}

	/// <summary>Touch gadgets: the fruit-bowl lid (Tampa_P1_Touch) toggles its hinge motor on a touch of
	/// its own collider, at most once per 0.4 s; the LampButton applies its off state on awake and a touch
	/// turns on its light, effect and sprite and runs its on actions.</summary>
	[Fact]
	public void TouchedLidsAndLampsToggle()
	{
		HingeJoint2D lid = null;
		LampButton lamp = null;
		Counted on = null, off = null;
		Sprite lit = new Sprite();
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.Menu);
			GameObject tampa = new GameObject("Tampa");
			tampa.transform.position = new Vector3(-3f, 0f, 0f);
			tampa.AddComponent<Collider>();
			lid = tampa.AddComponent<HingeJoint2D>();
			tampa.AddComponent<Tampa_P1_Touch>().doorJoint = lid;
			lamp = TouchScene.Button<LampButton>(3f, 0f, TouchableGroup.Menu);
			lamp.light = lamp.gameObject.AddComponent<Light>();
			lamp.effectOn = new GameObject("Glow");
			lamp.lampSpriteRenderer = lamp.gameObject.AddComponent<SpriteRenderer>();
			lamp.lampSpriteOn = lit;
			lamp.turnOnActions.Add(on = new GameObject("On").AddComponent<Counted>());
			lamp.turnOffActions.Add(off = new GameObject("Off").AddComponent<Counted>());
		});
		Assert.False(lamp.light.enabled || lamp.effectOn.activeSelf);
		Assert.Equal(1, off.runs);
		EngineHost.Frames(30);

		EngineHost.SetTouches(TouchScene.At(-3f, 0f, TouchPhase.Began), TouchScene.At(3f, 0f, TouchPhase.Began, 1));
		EngineHost.Frame();
		EngineHost.SetTouches(TouchScene.At(-3f, 0f, TouchPhase.Moved));
		EngineHost.Frames(10);
		Assert.True(lid.useMotor);
		Assert.True(lamp.light.enabled && lamp.effectOn.activeSelf && on.runs == 1);
		Assert.Same(lit, lamp.lampSpriteRenderer.sprite);
		EngineHost.Frames(20);
		Assert.False(lid.useMotor);
	}

	/// <summary>The body setters: start velocity, fixed velocity while enabled (zero when disabled),
	/// 3D velocity and angular velocity forced every frame, start position at Awake, physics switched
	/// off, scene gravity off until the object goes.</summary>
	[Fact]
	public void BodySettersPutTheirValuesAtTheirMoment()
	{
		Rigidbody2D start = null, fixedBody = null, spin = null, frozen = null;
		Rigidbody body3d = null;
		VelocityFixed velocityFixed = null;
		GameObject noGravity = null;
		Vector2 gravity = Physics2D.gravity;
		EngineHost.Build(() =>
		{
			start = Body("Start", 0f, 0f).attachedRigidbody;
			start.gameObject.AddComponent<InicialVelocity2D>().initialVelocity = new Vector2(1f, 2f);
			start.gameObject.AddComponent<InitialPosition>().InitAt = new Vector3(5f, 1f, 0f);
			fixedBody = Body("Fixed", 0f, 0f).attachedRigidbody;
			velocityFixed = fixedBody.gameObject.AddComponent<VelocityFixed>();
			velocityFixed.velocity = new Vector2(3f, 0f);
			spin = Body("Spin", 0f, 0f).attachedRigidbody;
			AngularVelocityFixed angular = spin.gameObject.AddComponent<AngularVelocityFixed>();
			angular.angularVelocity = 90f;
			angular.applyInUpdate = true;
			GameObject go3d = new GameObject("Body3D");
			body3d = go3d.AddComponent<Rigidbody>();
			go3d.AddComponent<VelocityFixed3d>().velocity = new Vector3(0f, 0f, 4f);
			frozen = Body("Frozen", 0f, 0f).attachedRigidbody;
			frozen.gameObject.AddComponent<CircleCollider2D>();
			frozen.gameObject.AddComponent<DisablePhysics2D>().multipleColliders = true;
			noGravity = new GameObject("Space");
			noGravity.AddComponent<DisableSceneGravity>();
		});
		Assert.Equal(new Vector3(5f, 1f, 0f), start.transform.position);
		Assert.Equal(Vector2.zero, Physics2D.gravity);
		EngineHost.Frame();
		spin.angularVelocity = 0f;
		body3d.velocity = Vector3.zero;
		EngineHost.Frame();

		Near(new Vector2(1f, 2f), start.velocity);
		Near(new Vector2(3f, 0f), fixedBody.velocity);
		Assert.Equal(90f, spin.angularVelocity);
		Assert.Equal(new Vector3(0f, 0f, 4f), body3d.velocity);
		Assert.True(frozen.isKinematic);
		Assert.All(frozen.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
		velocityFixed.enabled = false;
		Near(Vector2.zero, fixedBody.velocity);
		Object.Destroy(noGravity);
		EngineHost.Frame();
		Assert.Equal(gravity, Physics2D.gravity);
	}

	/// <summary>A lift (PositioningHeight) enabled by the level's ActionEnableBehavior: its bodies lose gravity and turn
	/// kinematic, move up by change_Height over frames (DOWN in the inspector is flipped to UP on the
	/// first run), then it tells OnPositioningDone, turns off and gives the bodies their physics back.</summary>
	[Fact]
	public void ALiftMovesItsBodiesToTheHeightOverFrames()
	{
		PositioningHeight lift = null;
		Rigidbody2D platform = null, crate = null;
		int done = 0;
		EngineHost.Build(() =>
		{
			GameObject root = new GameObject("Lift");
			platform = Body("Platform", 0f, 0f).attachedRigidbody;
			platform.transform.parent = root.transform;
			crate = Body("Crate", 1f, 0.5f).attachedRigidbody;
			crate.transform.parent = root.transform;
			lift = root.AddComponent<PositioningHeight>();
			lift.whoMovesRoot = root;
			lift.whoMovesMainObject = platform.gameObject;
			lift.whoMovesMainBody2D = platform;
			lift.movingVelocity = 2f;
			lift.change_Height = 1f;
		});
		lift.OnPositioningDone += () => done++;
		EngineHost.Frames(3);
		Assert.Equal(0f, platform.transform.position.y);

		ActionEnableBehavior start = new GameObject("Start").AddComponent<ActionEnableBehavior>();
		start.behaviors.Add(lift);
		start.Execute();
		EngineHost.Frames(15);
		Assert.InRange(platform.transform.position.y, 0.4f, 0.6f);
		Assert.True(platform.isKinematic && crate.isKinematic && crate.gravityScale == 0f);
		EngineHost.Frames(30);

		Assert.InRange(platform.transform.position.y, 1f, 1.04f);
		Assert.Equal(platform.transform.position.y + 0.5f, crate.transform.position.y, 4);
		Assert.Equal(1, done);
		Assert.False(lift.enabled || platform.isKinematic || crate.isKinematic);
		Assert.Equal(1f, crate.gravityScale);
	}

	/// <summary>RotateAndStop (on its platform) waits, turns one 90° step over rotatingInterval, waits
	/// again and turns the next, also from a start that is no step; a RotationEvent on the same object
	/// runs its action once when the turn passes 100°, counting a turn back across 0° as it is.</summary>
	[Fact]
	public void ARotatorTurnsStepByStepAndARotationEventFiresOnce()
	{
		GameObject wheel = null;
		Counted act = null;
		EngineHost.Build(() =>
		{
			wheel = new GameObject("Wheel");
			RotateAndStop rotator = wheel.AddComponent<RotateAndStop>();
			rotator.OnlyIn.Add(RuntimePlatform.Android);
			rotator.rotateDegrees_Z = 90;
			rotator.rotatingInterval = rotator.firstWatingInterval = rotator.waintingInterval = 0.5f;
			act = new GameObject("Action").AddComponent<Counted>();
			RotationEvent rotation = wheel.AddComponent<RotationEvent>();
			rotation.afterDegrees = 100f;
			rotation.actions.Add(act);
		});
		System.Func<float> z = () => wheel.transform.localEulerAngles.z;

		EngineHost.Frames(30);
		Assert.Equal(0f, z(), 2);
		EngineHost.Frames(15);
		Assert.InRange(z(), 20f, 70f);
		EngineHost.Frames(30);
		Assert.Equal(90f, z(), 2);
		Assert.Equal(0, act.runs);
		EngineHost.Frames(75);
		Assert.Equal(180f, z(), 2);
		Assert.Equal(1, act.runs);

		// A rotator that starts at 100° turns its 45° step from there; a RotationEvent turned 20°
		// back across 0° has turned 20°, not 340°.
		GameObject gate = null, lever = null;
		EngineHost.Build(() =>
		{
			gate = new GameObject("Gate");
			gate.transform.localEulerAngles = new Vector3(0f, 0f, 100f);
			RotateAndStop gateRotator = gate.AddComponent<RotateAndStop>();
			gateRotator.OnlyIn.Add(RuntimePlatform.Android);
			gateRotator.beginRotating = true;
			lever = new GameObject("Lever");
			lever.transform.localEulerAngles = new Vector3(0f, 0f, 10f);
			lever.AddComponent<RotationEvent>().actions.Add(act);
		});
		EngineHost.Frame();
		Assert.InRange(gate.transform.localEulerAngles.z, 100f, 102f);
		lever.transform.localEulerAngles = new Vector3(0f, 0f, -10f);
		EngineHost.Frames(70);
		Assert.Equal(145f, gate.transform.localEulerAngles.z, 2);
		Assert.Equal(1, act.runs);
	}

	/// <summary>The angle followers: KeepAngleBetween keeps other's angle plus its offset (a negative
	/// one too) within its tolerance, CopyAngleFrom copies the rotation, KeepRelativeAngle points along
	/// the line to its object with its offset.</summary>
	[Fact]
	public void AngleFollowersKeepTheirAngle()
	{
		GameObject other = null, keep = null, copy = null, relative = null;
		EngineHost.Build(() =>
		{
			other = new GameObject("Other");
			other.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			keep = new GameObject("Keep");
			KeepAngleBetween between = keep.AddComponent<KeepAngleBetween>();
			between.other = other;
			between.angleOffset = -30f;
			copy = new GameObject("Copy");
			copy.AddComponent<CopyAngleFrom>().who = other;
			relative = new GameObject("Relative");
			relative.transform.position = new Vector3(1f, 1f, 0f);
			relative.AddComponent<KeepRelativeAngle>().relativeObject = new GameObject("Pivot");
		});
		EngineHost.Frame();
		Assert.Equal(60f, keep.transform.eulerAngles.z, 2);
		Assert.Equal(90f, copy.transform.eulerAngles.z, 2);
		Assert.Equal(135f, relative.transform.eulerAngles.z, 2);

		other.transform.eulerAngles = new Vector3(0f, 0f, 80f);
		EngineHost.Frame();
		Assert.Equal(50f, keep.transform.eulerAngles.z, 2);
		other.transform.eulerAngles = new Vector3(0f, 0f, 81f);
		EngineHost.Frame();
		Assert.Equal(50f, keep.transform.eulerAngles.z, 2);
	}

	/// <summary>LayerChangeInArea moves solid colliders of its filtered layers to its layer (and their
	/// renderer to the sorting layer of that name) while inside and puts both back on exit; other layers and triggers keep theirs. DisableCollisionInArea
	/// joins a solid body inside to each noCollideWith body by one no-collision joint, removed on exit;
	/// ignored objects get none.</summary>
	[Fact]
	public void AreasChangeLayersAndCollisionsOfTheBodiesInside()
	{
		Collider2D layerArea = null, jointArea = null, car = null, rock = null, ghost = null, ignored = null;
		Rigidbody2D wall = null;
		int cars = LayerMask.NameToLayer("Cars"), passing = LayerMask.NameToLayer("Passing");
		EngineHost.Build(() =>
		{
			car = Body("Car", 0f, 0f);
			car.gameObject.layer = cars;
			car.gameObject.AddComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID("Road");
			rock = Body("Rock", 0f, 0f);
			ghost = Body("Ghost", 0f, 0f);
			ghost.gameObject.layer = cars;
			ghost.isTrigger = true;
			ignored = Body("Ignored", 0f, 0f);
			wall = Body("Wall", 5f, 0f).attachedRigidbody;
			layerArea = Area("Tunnel");
			LayerChangeInArea change = layerArea.gameObject.AddComponent<LayerChangeInArea>();
			change.toLayer = "Passing";
			change.layerFilterList.AddRange(new[] { "", "Cars" });
			jointArea = Area("Pass");
			DisableCollisionInArea pass = jointArea.gameObject.AddComponent<DisableCollisionInArea>();
			pass.noCollideWith.Add(wall);
			pass.IgnoredObjects.Add(ignored.gameObject);
		});
		EngineHost.Frame();

		foreach (Collider2D c in new[] { car, rock, ghost, ignored })
		{
			EngineHost.TriggerEnter(layerArea, c);
			EngineHost.TriggerEnter(jointArea, c);
			EngineHost.TriggerStay(jointArea, c);
		}
		Assert.Equal(new[] { passing, 0, cars }, new[] { car.gameObject.layer, rock.gameObject.layer, ghost.gameObject.layer });
		Assert.Equal(SortingLayer.NameToID("Passing"), car.GetComponent<Renderer>().sortingLayerID);
		DistanceJoint2D joint = Assert.Single(car.GetComponents<DistanceJoint2D>());
		Assert.True(joint.connectedBody == wall && !joint.enableCollision && joint.enabled);
		Assert.Single(rock.GetComponents<DistanceJoint2D>());
		Assert.Empty(ghost.GetComponents<DistanceJoint2D>());
		Assert.Empty(ignored.GetComponents<DistanceJoint2D>());

		EngineHost.TriggerExit(layerArea, car);
		EngineHost.TriggerExit(jointArea, car);
		EngineHost.Frame();
		Assert.Equal(cars, car.gameObject.layer);
		Assert.Equal(SortingLayer.NameToID("Road"), car.GetComponent<Renderer>().sortingLayerID);
		Assert.Empty(car.GetComponents<DistanceJoint2D>());
	}

	/// <summary>DestroyOnCollision: a hit by a body lighter than otherMass is ignored; a heavy one
	/// removes the object wait seconds later.</summary>
	[Fact]
	public void AHeavyHitDestroysTheObjectAfterItsWait()
	{
		Collider2D crate = null, car = null, truck = null;
		EngineHost.Build(() =>
		{
			crate = new GameObject("Crate").AddComponent<Collider2D>();
			crate.gameObject.AddComponent<DestroyOnCollision>().wait = 1f;
			car = Body("Car", 0f, 0f, 1000f);
			truck = Body("Truck", 0f, 0f, 3000f);
		});
		EngineHost.CollisionEnter(crate, car, Vector2.right, Vector2.zero);
		EngineHost.Frames(90);
		Assert.True(crate != null);

		EngineHost.CollisionEnter(crate, truck, Vector2.right, Vector2.zero);
		EngineHost.Frames(50);
		Assert.True(crate != null);
		EngineHost.Frames(20);
		Assert.True(crate == null);
	}
}

