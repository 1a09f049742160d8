/*
 * Tests the coupler mechanics by building bodies with male and female couplers and faking trigger
 * contacts through EngineHost, then checking the joints that appear or do not. A contact always
 * runs from the male's sensor collider to the female's collider, through Couple. The first test
 * couples, releases with the winch button, then couples again. The second shows that plug type,
 * speed and an off female each block a joint. The third makes two chain ends hold their vehicles
 * together until an impact breaks the chain.
 */
using UnityEngine;
using Xunit;

/// <summary>A male coupler meeting a matching female joins them with a joint; the winch button
/// and the chain release them.</summary>
public class CouplerTests : GameTestBase
{
	/// <summary>A body with a male (at its left end) or female (at its right end) coupler.</summary>
	static T Coupler<T>(string name, Vector3 position) where T : Coupler
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>();
		T coupler = go.AddComponent<T>();
		// The ends meet at the same world point: a female at x=1 reaches x=2 on its right, and a
		// male at x=3 reaches x=2 on its left.
		coupler.pointCoupling = typeof(T) == typeof(CouplerMale) ? new Vector2(-1f, 0f) : new Vector2(1f, 0f);
		return coupler;
	}

	/// <summary>
	/// True only if the male now records this female as its partner; a refused contact leaves
	/// otherCoupler unset, so the result is false.
	/// </summary>
	static bool Couple(CouplerMale male, CouplerFemale female)
	{
		EngineHost.TriggerEnter(male.sensorCollider, female.GetComponent<Collider2D>());
		return male.otherCoupler == female;
	}

	/// <summary>
	/// A coupling adds a HingeJoint2D on the female, whose anchors come from the two pointCoupling
	/// values. It also switches off the male's sensor and turns on whatever onCouplingEnable lists.
	/// Decoupling undoes all of this, and the sensor comes back later, so the pair can couple
	/// again.
	/// </summary>
	[Fact]
	public void MaleMeetingAFemaleJoinsThemAndTheWinchButtonReleasesThem()
	{
		CouplerMale male = null;
		CouplerFemale female = null;
		Light hitchLight = null;
		Joystick_1_TwoHands joystick = null;
		Pilot pilot = null;
		EngineHost.Build(() =>
		{
			male = Coupler<CouplerMale>("Truck", new Vector3(3f, 0f, 0f));
			female = Coupler<CouplerFemale>("Trailer", new Vector3(1f, 0f, 0f));
			hitchLight = female.gameObject.AddComponent<Light>();
			hitchLight.enabled = false;
			female.onCouplingEnable.Add(hitchLight);

			GameObject button = new GameObject("WinchButton");
			button.AddComponent<Collider>();
			CorrenteGuinchoBotao winch = button.AddComponent<CorrenteGuinchoBotao>();
			winch.chainRoot = button;
			winch.couplerFemaleDecouple = female;

			pilot = VehicleParts.AddPilot(new GameObject("Pilot"));
			joystick = TouchLevel.Build<Joystick_1_TwoHands>(pilot);
		});
		TouchLevel.HandPilot(joystick, pilot);
		joystick.Enable();
		EngineHost.Frames(30);

		Assert.True(Couple(male, female));
		HingeJoint2D joint = female.GetComponent<HingeJoint2D>();
		Assert.True(joint.enabled);
		Assert.Same(male.body2D, joint.connectedBody);
		Assert.Equal(female.pointCoupling, joint.anchor);
		Assert.Equal(male.pointCoupling, joint.connectedAnchor);
		Assert.False(joint.enableCollision);
		Assert.Same(male, female.otherCoupler);
		Assert.False(male.sensorCollider.enabled);
		Assert.True(hitchLight.enabled);

		// A touch that begins and ends at (400, 240) is expected to press the winch button through
		// the joystick and decouple that button's female.
		TouchLevel.Touch(TouchPhase.Began, new Vector2(400, 240));
		EngineHost.Frame();
		TouchLevel.Touch(TouchPhase.Ended);
		EngineHost.Frame();
		Assert.Null(female.GetComponent<HingeJoint2D>());
		Assert.Null(male.otherCoupler);
		Assert.Null(female.otherCoupler);
		Assert.False(hitchLight.enabled);
		Assert.True(RunUntil(() => male.sensorCollider.enabled, 3f));
		Assert.True(Couple(male, female));
	}

	/// <summary>
	/// Each row changes one condition from a pair that would couple: the female's plug type
	/// (Plug2), the female body moving at 3, or the female component disabled.
	/// </summary>
	[Theory]
	[InlineData(CouplerPlugType.Plug2, 0f, true)]
	[InlineData(CouplerPlugType.Plug1, 3f, true)]
	[InlineData(CouplerPlugType.Plug1, 0f, false)]
	public void NoJointForAnotherPlugTypeAFastBodyOrADisabledFemale(CouplerPlugType plug, float speed, bool femaleEnabled)
	{
		CouplerMale male = null;
		CouplerFemale female = null;
		EngineHost.Build(() =>
		{
			male = Coupler<CouplerMale>("Truck", new Vector3(3f, 0f, 0f));
			female = Coupler<CouplerFemale>("Trailer", new Vector3(1f, 0f, 0f));
			female.PlugType = plug;
			female.enabled = femaleEnabled;
		});
		EngineHost.Frame();
		female.body2D.velocity = new Vector2(speed, 0f);

		Assert.False(Couple(male, female));
		Assert.Null(female.GetComponent<HingeJoint2D>());
	}

	/// <summary>
	/// Each chain end forces a connection with the other. A single coupled end makes no joint; once
	/// both are coupled, one shared DistanceJoint2D on the trailer links it to the truck body, at
	/// most 5 apart.
	/// </summary>
	[Fact]
	public void ChainEndsHeldTogetherUntilTheChainBreaks()
	{
		CouplerMale truck = null, trailer = null;
		CouplerFemale end1 = null, end2 = null;
		Collider2D chainCollider = null, rock = null;
		EngineHost.Build(() =>
		{
			truck = Coupler<CouplerMale>("Truck", new Vector3(0f, 0f, 0f));
			trailer = Coupler<CouplerMale>("Trailer", new Vector3(8f, 0f, 0f));
			end1 = Coupler<CouplerFemale>("ChainEnd1", new Vector3(-2f, 0f, 0f));
			end2 = Coupler<CouplerFemale>("ChainEnd2", new Vector3(6f, 0f, 0f));
			end1.forceConnectionWith = end2;
			end2.forceConnectionWith = end1;
			end1.forceConnectionDistance = end2.forceConnectionDistance = 5f;

			GameObject chainObject = new GameObject("Chain");
			chainObject.AddComponent<Rigidbody2D>();
			chainCollider = chainObject.AddComponent<CircleCollider2D>();
			Chain chain = chainObject.AddComponent<Chain>();
			chain.couplerFemale1 = end1;
			chain.couplerFemale2 = end2;
			BreakableByImpact links = chainObject.AddComponent<BreakableByImpact>();
			links.impactResistence = 1f;
			links.onBreakListeners.Add(chain);
			GameObject button = new GameObject("WinchButton");
			button.transform.parent = chainObject.transform;
			CorrenteGuinchoBotao winch = button.AddComponent<CorrenteGuinchoBotao>();
			winch.chainRoot = chainObject;
			winch.couplerFemaleDecouple = end2;
			rock = new GameObject("Rock").AddComponent<CircleCollider2D>();
		});
		EngineHost.Frame();

		Assert.True(Couple(truck, end1));
		Assert.Null(end1.GetJointCreatedToChain());
		Assert.True(Couple(trailer, end2));
		DistanceJoint2D held = (DistanceJoint2D)end1.GetJointCreatedToChain();
		Assert.Same(held, end2.GetJointCreatedToChain());
		Assert.Same(trailer.gameObject, held.gameObject);
		Assert.Same(truck.body2D, held.connectedBody);
		Assert.Equal(5f, held.distance);
		Assert.True(held.maxDistanceOnly && held.enabled);

		// A relative velocity of 10 against an impact resistance of 1 is expected to break the
		// links. The Chain listener then disables the held joint, clears both ends' forced
		// partners and removes the winch button under the chain.
		EngineHost.CollisionEnter(chainCollider, rock, new Vector2(10f, 0f), Vector2.zero);
		EngineHost.Frame();
		Assert.False(held.enabled);
		Assert.Null(end1.forceConnectionWith);
		Assert.Null(end2.forceConnectionWith);
		Assert.Null(chainCollider.GetComponentInChildren<CorrenteGuinchoBotao>());
	}
}
