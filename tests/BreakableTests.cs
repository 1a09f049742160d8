using UnityEngine;
using Xunit;

/// <summary>Breakables and damage, hit through the collision and trigger messages.</summary>
public class BreakableTests : GameTestBase
{
	/// <summary>
	/// A dynamic object at (x, 0, 0) with a Rigidbody2D of the given mass and a collider. A contact
	/// with it reports this object, because the contact names a body's object when there is one.
	/// </summary>
	static GameObject Body(string name, float x = 0f, float mass = 1f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.AddComponent<Rigidbody2D>().mass = mass;
		go.AddComponent<Collider2D>();
		return go;
	}

	/// <summary>
	/// A collider tagged as ground and without a Rigidbody2D, so a contact with it reports the
	/// ground object itself and no body mass.
	/// </summary>
	static Collider2D Ground(string name = "Ground")
	{
		GameObject go = new GameObject(name);
		go.tag = GameTag.GROUND;
		return go.AddComponent<Collider2D>();
	}

	/// <summary>
	/// Reports a hitting b at a's position. The first side gets relative velocity (0, -speed), and
	/// the other side gets the mirror (0, speed). b may be any component of the other object, as
	/// the Transform passes show.
	/// </summary>
	static void Hit(Component a, Component b, float speed)
	{
		EngineHost.CollisionEnter(a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>(), new Vector2(0f, -speed), a.transform.position);
	}

	[Fact]
	public void AMotorHitHarderThanItsResistanceBreaksIntoItsPieceAndTheVehicleDropsIt()
	{
		Vehicle vehicle = null;
		BreakableByImpact motor = null;
		Rigidbody2D piece = null;
		Collider2D ground = null;
		EngineHost.Build(() =>
		{
			vehicle = new GameObject("Vehicle").AddComponent<Vehicle>();
			motor = Body("Motor").AddComponent<BreakableByImpact>();
			motor.transform.parent = vehicle.transform;
			motor.gameObject.AddComponent<CarPart>().vehicle = vehicle;
			vehicle.motor = motor.gameObject.AddComponent<MotorEmpty>();
			piece = new GameObject("MotorPiece").AddComponent<Rigidbody2D>();
			piece.gameObject.SetActive(false);
			motor.impactResistence = 8f;
			motor.tranferVelocityTo.Add(piece);
			motor.enableOnBreak_Objects.Add(piece.gameObject);
			motor.disableOnBreak.Add(motor.GetComponent<Collider2D>());
			motor.onBreakListeners.Add(vehicle);
			motor.audioBreaking = new AudioClip();
			ground = Ground();
		});
		// Set before the first frame, and no simulation changes it, so the piece's expected (2, 0)
		// at the break comes from this (4, 0).
		motor.body2D.velocity = new Vector2(4f, 0f);
		EngineHost.Frame();

		Hit(motor, ground, 6f);   // 3 + 3 (the ground has no body: counts as much as the motor)
		Assert.False(motor.IsBroken);
		Hit(motor, ground, 10f);  // 5 + 5 > 8
		Assert.True(motor.IsBroken);
		Assert.True(motor.GetComponent<CarPart>().IsBroken);
		Assert.Null(vehicle.motor);
		Assert.True(piece.gameObject.activeSelf);
		// The piece is expected to get (2, 0) from the motor's (4, 0).
		Assert.Equal(new Vector2(2f, 0f), piece.velocity);
		Assert.False(motor.GetComponent<Collider2D>().enabled);
		Assert.True(motor.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ImpactIsCappedByTheOtherBodyMaterialAndListsAndBreaksOnTheNthStrongHit()
	{
		BreakableByImpact box = null;
		GameObject heavy = null, ignored = null, boosted = null;
		Collider2D ground = null, bouncy = null;
		EngineHost.Build(() =>
		{
			box = Body("Box", 0f, 2f).AddComponent<BreakableByImpact>();
			box.impactResistence = 9f;
			box.timesToBreak = 2;
			box.maxImpactForceOther_Factor = 0.5f;
			heavy = Body("Heavy", 0f, 10f);
			ignored = Body("Ignored", 0f, 100f);
			boosted = Body("Boosted");
			box.ignoredObjects.Add(ignored);
			box.customMaximizeHit.Add(boosted);
			ground = Ground();
			bouncy = Ground("Trampoline");
			bouncy.sharedMaterial = new PhysicsMaterial2D { bounciness = 0.5f };
		});
		EngineHost.Frame();

		// 12 is above the resistance of 9. The hits that follow give exactly 9, and they must not
		// count: if they did, the second strong hit would break the box before the boosted hit
		// does.
		Hit(box, ground, 6f);    // 6 + 6 = 12: first strong hit
		Hit(box, heavy.transform, 6f);     // 6 + min(6 * 0.5, 30) = 9
		Hit(box, bouncy, 6f);    // 6 + 6 * 0.5 = 9
		// At 50 this would be far past 9, so the box must skip ignored objects entirely. Otherwise
		// the assertions that follow would see a break or a maximum above 12.
		Hit(box, ignored.transform, 50f);
		Assert.False(box.IsBroken);
		Assert.Equal(12f, box.ImpactMaxMeasured);
		// boosted is one of the customMaximizeHit objects, so its hit is expected to be raised to
		// 12.
		Hit(box, boosted.transform, 4f);   // (4 + 2) * 2 = 12: second strong hit
		Assert.True(box.IsBroken);
	}

	[Fact]
	public void PulledPastItsDistanceItBreaksOnceAndLeavesItsPiecesToPhysics()
	{
		BreakableByImpact link = null;
		GameObject anchor = null;
		Rigidbody2D a = null, b = null;
		EngineHost.Build(() =>
		{
			anchor = new GameObject("Anchor");
			link = Body("Link", 0.8f).AddComponent<BreakableByImpact>();
			link.dstOtherObject = anchor;
			a = new GameObject("A").AddComponent<Rigidbody2D>();
			b = new GameObject("B").AddComponent<Rigidbody2D>();
			link.tranferVelocityTo.Add(a);
			link.tranferVelocityTo.Add(b);
		});
		// The two pieces are expected to share this velocity at the break: b gets (3, 0) from (6,
		// 0).
		link.body2D.velocity = new Vector2(6f, 0f);
		// The link sits 0.8 from the anchor, which is not far enough to break it.
		EngineHost.Frame();
		Assert.False(link.IsBroken);

		// The anchor point turns with the anchor: 0.8 on the other side is 1.6 away.
		anchor.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		EngineHost.Frame();
		Assert.True(link.IsBroken);
		Assert.Equal(new Vector2(3f, 0f), b.velocity);

		// Set after the break. Its staying (0, -5) one frame later shows that the link breaks once
		// and stops driving its pieces.
		a.velocity = new Vector2(0f, -5f);
		EngineHost.Frame();
		Assert.Equal(new Vector2(0f, -5f), a.velocity);
	}

	[Fact]
	public void ADisabledBreakableIgnoresImpactsUntilItsSensorEnablesAndBreaksIt()
	{
		BreakableByImpact glass = null;
		ActivateOnSensorBreakable sensor = null;
		Collider2D ground = null, car = null, other = null;
		EngineHost.Build(() =>
		{
			glass = Body("Glass").AddComponent<BreakableByImpact>();
			glass.impactResistence = 1f;
			glass.enabled = false;
			sensor = new GameObject("Sensor").AddComponent<ActivateOnSensorBreakable>();
			sensor.gameObject.AddComponent<Collider2D>().isTrigger = true;
			car = Body("Car").GetComponent<Collider2D>();
			other = Body("Other").GetComponent<Collider2D>();
			sensor.expectedObjects.Add(car.gameObject);
			sensor.enableComponents.Add(glass);
			sensor.forceBrake = true;
			ground = Ground();
		});
		EngineHost.Frame();

		// 10 + 10 is far past the resistance of 1, but the component is disabled, so nothing
		// breaks.
		Hit(glass, ground, 10f);
		Assert.False(glass.IsBroken);
		EngineHost.TriggerEnter(sensor.GetComponent<Collider2D>(), other);
		Assert.False(glass.enabled);

		// Only a listed object enables the glass. forceBrake then breaks it on the next frame
		// without another hit.
		EngineHost.TriggerEnter(sensor.GetComponent<Collider2D>(), car);
		Assert.True(glass.enabled);
		EngineHost.Frame();
		Assert.True(glass.IsBroken);
	}

	[Fact]
	public void AJointSensorSetsItsJointsWhenAnExpectedObjectEnters()
	{
		ActivateOnSensorJoints sensor = null;
		HingeJoint2D hinge = null;
		Collider2D car = null, other = null;
		EngineHost.Build(() =>
		{
			sensor = new GameObject("Sensor").AddComponent<ActivateOnSensorJoints>();
			sensor.gameObject.AddComponent<Collider2D>().isTrigger = true;
			hinge = Body("Bridge").AddComponent<HingeJoint2D>();
			car = Body("Car").GetComponent<Collider2D>();
			other = Body("Other").GetComponent<Collider2D>();
			sensor.expectedObjects.Add(car.gameObject);
			sensor.joints.Add(hinge);
		});
		EngineHost.Frame();

		// An object that is not expected leaves the hinge as it was built (enabled). The expected
		// car turns it off.
		EngineHost.TriggerEnter(sensor.GetComponent<Collider2D>(), other);
		Assert.True(hinge.enabled);
		EngineHost.TriggerEnter(sensor.GetComponent<Collider2D>(), car);
		Assert.False(hinge.enabled);
	}

	[Theory]
	[InlineData(0f, 30f, false)]
	[InlineData(0f, 90f, true)]
	[InlineData(180f, 240f, true)]
	public void AngleBreaksWhenTheBendBetweenTheBodiesPassesItsResistanceInDegrees(float otherAngle, float selfAngle, bool broken)
	{
		BreakableByAngle joint = null;
		EngineHost.Build(() =>
		{
			GameObject other = Body("Other");
			other.transform.rotation = Quaternion.Euler(0f, 0f, otherAngle);
			joint = Body("Joint").AddComponent<BreakableByAngle>();
			joint.transform.rotation = Quaternion.Euler(0f, 0f, selfAngle);
			joint.otherBody = other;
			joint.angleResistence = 45f;
		});
		// The bend against a resistance of 45°: 30 − 0 = 30 holds, 90 − 0 = 90 breaks, and 240 −
		// 180 = 60 breaks.
		EngineHost.Frame();

		Assert.Equal(broken, joint.IsBroken);
	}

	[Fact]
	public void AngularVelocityBreaksOnItsThirdExcessOnlyOnceTheBendHasChanged()
	{
		BreakableByAngularVelocity arm = null;
		EngineHost.Build(() =>
		{
			GameObject other = Body("Other");
			arm = Body("Arm").AddComponent<BreakableByAngularVelocity>();
			arm.transform.rotation = Quaternion.Euler(0f, 0f, 20f);
			arm.otherBody = other;
			arm.maxAngularVelocity = 100f;
		});
		arm.body2D.angularVelocity = 500f;
		EngineHost.Frames(4);
		Assert.False(arm.IsBroken);   // bent as it was built: no change

		// The bend changes from 20° to 40°. Two frames still hold, and the third frame with the
		// excess breaks the arm.
		arm.transform.rotation = Quaternion.Euler(0f, 0f, 40f);
		EngineHost.Frames(2);
		Assert.False(arm.IsBroken);
		EngineHost.Frame();
		Assert.True(arm.IsBroken);
	}

	[Fact]
	public void DistanceBreaksPastItsLengthAndItsListenerCutsTheJoints()
	{
		BreakableByDistance rope = null;
		GameObject end = null;
		DistanceJoint2D ropeJoint = null, always = null;
		HingeJoint2D random = null;
		EngineHost.Build(() =>
		{
			rope = new GameObject("Rope").AddComponent<BreakableByDistance>();
			end = new GameObject("End");
			// The z of 9 is ignored, so the rope starts at length 1 against the maximum of 1.5.
			end.transform.position = new Vector3(1f, 0f, 9f);   // 1 in the plane
			rope.dstObjectB = end;
			rope.dstMaxDistance = 1.5f;
			ropeJoint = end.AddComponent<DistanceJoint2D>();
			rope.DisableDistanceJointOn.Add(end);
			BreakableExtends cut = new GameObject("Cut").AddComponent<BreakableExtends>();
			random = cut.gameObject.AddComponent<HingeJoint2D>();
			always = cut.gameObject.AddComponent<DistanceJoint2D>();
			// A single entry, so the random choice can only pick this hinge and the test stays
			// repeatable.
			cut.randonJointToDisable.Add(random);
			cut.alwaysDisableDistance.Add(always);
			rope.onBreakListeners.Add(cut);
		});
		EngineHost.Frame();
		Assert.False(rope.IsBroken);

		end.transform.position = new Vector3(1.2f, 1f, 9f);   // 1.56
		EngineHost.Frame();
		Assert.True(rope.IsBroken);
		Assert.False(ropeJoint.enabled);
		Assert.False(random.enabled);
		Assert.False(always.enabled);
	}

	[Fact]
	public void GroundHitBreaksOnceAndIgnoresOtherObjectsAndItsIgnoredGround()
	{
		Detachable rock = null;
		BreakOnGroundHit onGround = null;
		Collider2D ground = null, lawn = null, wall = null;
		EngineHost.Build(() =>
		{
			GameObject go = Body("Rock");
			rock = go.AddComponent<Detachable>();
			onGround = go.AddComponent<BreakOnGroundHit>();
			onGround.breakBehavior = rock;
			ground = Ground();
			lawn = Ground("Lawn");
			// The wall has a body and no ground tag, and the lawn is on the ignored list. Neither
			// of them may trigger the break.
			wall = Body("Wall").GetComponent<Collider2D>();
			onGround.ignoredList.Add(lawn.gameObject);
		});
		EngineHost.Frame();

		Hit(rock, lawn, 5f);
		Hit(rock, wall, 5f);
		EngineHost.Frame();
		Assert.False(rock.IsBroken);
		Hit(rock, ground, 5f);
		// The ground hit disables the component at once, so later ground hits cannot break the
		// rock twice. The break itself shows on the next frame.
		Assert.False(onGround.enabled);
		EngineHost.Frame();
		Assert.True(rock.IsBroken);
	}

	[Fact]
	public void SmashableResistsItsCountThenSmashesMovesSlowerAndIsDestroyed()
	{
		Smashable vase = null;
		Collider2D ground = null;
		EngineHost.Build(() =>
		{
			GameObject go = Body("Vase", 0f, 2f);
			go.AddComponent<SpriteRenderer>();
			vase = go.AddComponent<Smashable>();
			vase.animator = go.AddComponent<Animator>();
			vase.animator.enabled = false;
			vase.audioPlayer = go.AddComponent<AudioSource>();
			vase.impactResistence = 10f;
			vase.timesResist = 1;
			vase.smashTotalTime = 1f;
			vase.onSmashUpdateVelocity = 0.5f;
			ground = Ground();
		});
		EngineHost.Frame();
		// Set after the first frame. Once the smash starts, onSmashUpdateVelocity 0.5 is expected
		// to scale it to (2, 1).
		vase.body2D.velocity = new Vector2(4f, 2f);

		// 8 is below the resistance of 10 and uses up nothing.
		Hit(vase, ground, 4f);   // 4 + 4 = 8
		Hit(vase, ground, 6f);   // 12, resisted once
		Assert.False(vase.animator.enabled);
		// The second hit above 10, after timesResist 1 is used up, starts the smash. The smash
		// starts the animator, makes the body kinematic, turns the collider off and plays the
		// sound.
		Hit(vase, ground, 6f);
		Assert.True(vase.animator.enabled);
		Assert.True(vase.body2D.isKinematic);
		Assert.False(vase.GetComponent<Collider2D>().enabled);
		Assert.True(vase.audioPlayer.isPlaying);
		EngineHost.Frame();
		Assert.Equal(new Vector2(2f, 1f), vase.body2D.velocity);
		// The vase is expected to be destroyed between 1 and 1.1 s into the run, in line with
		// smashTotalTime 1.
		Assert.True(RunUntil(() => vase == null, 1.2f));
		Assert.InRange(Time.realtimeSinceStartup, 1f, 1.1f);
	}

	[Fact]
	public void BreakerAreaStartsTheTimedBreakingOrBreaksItsSelectedObjectOnly()
	{
		BreakerArea area = null, selectedArea = null;
		Breaking bridge = null;
		Detachable plank = null, selected = null;
		GameObject dust = null;
		EngineHost.Build(() =>
		{
			area = new GameObject("Area").AddComponent<BreakerArea>();
			area.gameObject.AddComponent<Collider2D>().isTrigger = true;
			area.usingBreakingTime = true;
			area.breakingTime = 0.5f;
			bridge = Body("Bridge").AddComponent<Breaking>();
			plank = new GameObject("Plank").AddComponent<Detachable>();
			dust = new GameObject("Dust");
			dust.SetActive(false);
			bridge.breakableList.Add(plank);
			bridge.enableObjects.Add(dust);
			selectedArea = new GameObject("SelectedArea").AddComponent<BreakerArea>();
			selectedArea.gameObject.AddComponent<Collider2D>().isTrigger = true;
			selected = Body("Selected").AddComponent<Detachable>();
			selectedArea.breakableSelected = selected;
		});
		EngineHost.Frame();
		float start = Time.realtimeSinceStartup;

		// The timed area enables the bridge's dust at once, and it breaks the plank only after
		// breakingTime 0.5 s (measured here as 0.5 to 0.55 s).
		EngineHost.TriggerEnter(area.GetComponent<Collider2D>(), bridge.GetComponent<Collider2D>());
		Assert.True(dust.activeSelf);
		Assert.True(RunUntil(() => plank.IsBroken, 1f));
		Assert.InRange(Time.realtimeSinceStartup - start, 0.5f, 0.55f);

		// An area with a selected breakable ignores every other object entering it. The selected
		// object itself is broken, and then the area disables itself.
		EngineHost.TriggerEnter(selectedArea.GetComponent<Collider2D>(), bridge.GetComponent<Collider2D>());
		EngineHost.Frame();
		Assert.False(selected.IsBroken);
		EngineHost.TriggerEnter(selectedArea.GetComponent<Collider2D>(), selected.GetComponent<Collider2D>());
		EngineHost.Frame();
		Assert.True(selected.IsBroken);
		Assert.False(selectedArea.enabled);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void CarBrakerBreaksTheNearestWheelAndIsDestroyedOnlyWhenItsHitsAreSpent(int processMaxTimes, bool destroyed)
	{
		CarBraker braker = null;
		Detachable back = null, front = null;
		CarPart chassis = null;
		EngineHost.Build(() =>
		{
			Vehicle vehicle = new GameObject("Vehicle").AddComponent<Vehicle>();
			vehicle.wheelBack = Body("WheelBack", -1f).AddComponent<Wheel>();
			vehicle.wheelFront = Body("WheelFront", 3f).AddComponent<Wheel>();
			back = vehicle.wheelBack.gameObject.AddComponent<Detachable>();
			front = vehicle.wheelFront.gameObject.AddComponent<Detachable>();
			chassis = Body("Chassis", 1f).AddComponent<CarPart>();
			chassis.vehicle = vehicle;
			braker = Body("Braker").AddComponent<CarBraker>();
			braker.processMaxTimes = processMaxTimes;
			braker.autoDestroy = true;
		});
		EngineHost.Frame();

		// The braker at 0 is 1 from the back wheel at -1 and 3 from the front wheel at 3. The
		// chassis at 1 is 2 from each wheel, so only a distance from the braker can pick the back
		// wheel.
		Hit(braker, chassis, 5f);
		EngineHost.Frame();
		Assert.True(back.IsBroken);
		Assert.False(front.IsBroken);
		// With processMaxTimes 1, this one hit spends the braker and it is destroyed. With 0, it
		// stays.
		Assert.Equal(destroyed, braker == null);
	}

	[Fact]
	public void ImpactEffectPlaysLouderForFasterHitsOutsideItsCooldown()
	{
		ImpactEffect crate = null;
		Collider2D ground = null;
		EngineHost.Build(() =>
		{
			crate = Body("Crate").AddComponent<ImpactEffect>();
			crate.impactSound = new AudioClip();
			ground = Ground();
		});
		EngineHost.Frame();
		AudioSource source = crate.GetComponent<AudioSource>();

		Hit(crate, ground, 5.5f);
		// A hit right after the start is expected to play nothing, because the effect is still in
		// its wait.
		Assert.Equal(0f, source.volume);
		EngineHost.Frames(181);   // past the 2-3 s wait
		// 0.5 is below the lowest speed of 1 and gives volume 0. It also must not start a new
		// wait, because the next hit plays.
		Hit(crate, ground, 0.5f);
		Assert.Equal(0f, source.volume);
		Hit(crate, ground, 5.5f);   // (5.5 - 1) / (10 - 1)
		Assert.Equal(0.5f, source.volume, 4);
		// This hit comes inside the wait begun by the 5.5 hit, so the volume stays 0.5 instead of
		// rising for the faster hit.
		Hit(crate, ground, 20f);
		Assert.Equal(0.5f, source.volume, 4);
	}

	[Fact]
	public void ImpactTriggerRunsItsActionsOnceTheOtherBodysMomentumReachesItsForce()
	{
		OnImpactTrigger plate = null;
		GameObject lamp = null;
		Collider2D ball = null, wall = null;
		EngineHost.Build(() =>
		{
			plate = new GameObject("Plate").AddComponent<OnImpactTrigger>();
			plate.gameObject.AddComponent<Collider2D>();
			plate.minImpactForce = 6f;
			lamp = new GameObject("Lamp");
			lamp.SetActive(false);
			ActionActivateGameObject action = new GameObject("Action").AddComponent<ActionActivateGameObject>();
			action.who = lamp;
			plate.actionList.Add(action);
			ball = Body("Ball", 0f, 2f).GetComponent<Collider2D>();
			wall = Ground("Wall");
		});
		EngineHost.Frame();

		// The ball's momentum is mass 2 × speed 2 = 4, below the minimum of 6. The wall has no
		// body, so even 50 brings no momentum. 2 × 3 = 6 then reaches the minimum and runs the
		// action.
		Hit(plate, ball, 2f);
		Hit(plate, wall, 50f);
		EngineHost.Frame();
		Assert.False(lamp.activeSelf);
		Hit(plate, ball, 3f);
		EngineHost.Frame();
		Assert.True(lamp.activeSelf);
	}
}
