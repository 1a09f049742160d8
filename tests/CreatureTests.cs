using UnityEngine;
using Xunit;

/// <summary>Creatures and weather: the owl (Coruja) driven by its sensor, contacts and time; the
/// bird's flight (Voar); the rain sensor.</summary>
public class CreatureTests : GameTestBase
{
	Coruja owl;
	Collider2D sensor, feet, perchCollider, noise;
	ElipontoPassaro perch;

	/// <summary>An owl as its prefab holds it at (0,10): body, flight (off until it flies), animator,
	/// angle keeper, breakable, landing joint; feet, eyes, ZZZ and a Sensor child reporting to it. A
	/// dynamic breakable perch 3 to its right (reach 5) and a horn 4 to its left.</summary>
	void BuildOwl()
	{
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Coruja");
			go.transform.position = new Vector3(0f, 10f, 0f);
			go.AddComponent<Rigidbody2D>();
			owl = go.AddComponent<Coruja>();
			owl.voar = go.AddComponent<Voar>();
			owl.voar.flyForce = 50f;
			owl.animator = owl.voar.animator = go.AddComponent<Animator>();
			owl.voar.enabled = false;
			owl.keepAngleBehavior = go.AddComponent<KeepAngleBetween>();
			owl.breakable = go.AddComponent<BreakableByImpact>();
			owl.jointPousar = go.AddComponent<DistanceJoint2D>();
			owl.pontoDeApoio = owl.voar.passaroPatas = Child(go, "Patas");
			feet = owl.patasCollider = owl.pontoDeApoio.AddComponent<CircleCollider2D>();
			owl.effectZZZ = Child(go, "ZZZ");
			owl.olho_d = Child(go, "OlhoD");
			owl.olho_e = Child(go, "OlhoE");
			sensor = Child(go, "Sensor").AddComponent<CircleCollider2D>();
			sensor.isTrigger = true;
			sensor.gameObject.AddComponent<Sensor>().observer = owl;
			owl.quebrarAoPousar = true;
			owl.quebrarQtde = 1;
			perch = Perch(3f, 5f);
			perch.quebrarPuxando = true;
			perchCollider = perch.GetComponent<Collider2D>();
			noise = new GameObject("Buzina").AddComponent<CircleCollider2D>();
			noise.transform.position = new Vector3(-4f, 10f, 0f);
			noise.gameObject.AddComponent<AudioSource>().volume = 0.5f;
		});
		EngineHost.Frame();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static ElipontoPassaro Perch(float x, float preference)
	{
		GameObject go = new GameObject("Galho" + x);
		go.transform.position = new Vector3(x, 10f, 0f);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>();
		go.AddComponent<BreakableByImpact>().impactResistence = 100f;
		ElipontoPassaro p = go.AddComponent<ElipontoPassaro>();
		p.type = ElipontoPassaro.ElipontoType.DINAMICO;
		p.nivelPreferencia = preference;
		p.maxDistanciaDoPontoPouso = 1f;
		p.pontoSegurar = new Vector2(0f, 0.5f);
		return p;
	}

	/// <summary>The horn sounds in the sensor: the owl wakes, and stands 2 s later.</summary>
	void Wake()
	{
		noise.GetComponent<AudioSource>().Play();
		EngineHost.TriggerStay(sensor, noise);
		EngineHost.Frames(130);
	}

	static void Pause(float seconds)
	{
		GameFlags.PauseGame();
		EngineHost.Frames((int)(seconds * 60));
		Time.timeScale = 1f;
	}

	int AnimatorState { get { return owl.animator.GetInteger("est"); } }

	/// <summary>Asleep; a silent horn doesn't wake it, a sounding one does; it stands, and after a
	/// pause still falls asleep 10 s later; woken again it flies to the perch in its sensor, lands
	/// when its feet touch the hold point, tugs (again after a pause), breaks the perch, carries it
	/// with doubled force (mass 1 = its capacity) and, after a pause, drops it 3.5 s later.</summary>
	[Fact]
	public void TheOwlWakesFliesPerchesTugsAndCarriesEvenAfterPauses()
	{
		BuildOwl();
		Assert.Equal(1, AnimatorState);
		Assert.True(owl.effectZZZ.activeSelf);
		EngineHost.TriggerStay(sensor, noise);
		Assert.Equal(1, AnimatorState);

		Wake();
		Assert.Equal(Coruja.PassaroEstado.parado, owl.estado);
		Assert.False(owl.effectZZZ.activeSelf);
		Pause(1f);
		Assert.True(RunUntil(() => AnimatorState == 1, 11f));
		Assert.True(owl.effectZZZ.activeSelf);

		Wake();
		EngineHost.TriggerEnter(sensor, perchCollider);
		Assert.Equal(Coruja.PassaroEstado.voando, owl.estado);
		Assert.True(owl.voar.enabled);
		Assert.Same(perch.gameObject, owl.voar.target);
		EngineHost.Frames(125);
		owl.body2D.velocity = Vector2.zero;
		EngineHost.CollisionEnter(feet, perchCollider, new Vector2(0.1f, 0f), perch.PontoSegurarWorld);
		Assert.Equal(Coruja.PassaroEstado.pousado, owl.estado);
		Assert.True(owl.jointPousar.enabled);
		Assert.Same(perch.body2D, owl.jointPousar.connectedBody);

		EngineHost.Frame();
		Assert.Equal(Coruja.PassaroEstado.puxando, owl.estado);
		Pause(0.3f);
		Assert.True(RunUntil(() => owl.body2D.velocity.y > 0f, 1f));
		Assert.True(RunUntil(() => owl.voar.flyForce == 100f, 2f));
		Assert.True(perch.IsBroken);
		Assert.Null(GameFlags.GetEliponto(perch.gameObject));
		Assert.True(perch.body2D.fixedAngle);

		Pause(1f);
		Assert.True(RunUntil(() => owl.voar.flyForce == 50f, 3.6f));
		Assert.False(perch.body2D.fixedAngle);
		Assert.Null(owl._elipontoAtual);
	}

	/// <summary>A fixed perch: the owl flown within its reach stands on it and falls asleep there; hit
	/// by a rock, it flies off and lands on that perch again only after 3 s of flight.</summary>
	[Fact]
	public void AnOwlHitOnAFixedPerchFliesThreeSecondsBeforeLandingThereAgain()
	{
		BuildOwl();
		perch.type = ElipontoPassaro.ElipontoType.ESTATICO;
		Wake();
		EngineHost.TriggerEnter(sensor, perchCollider);
		owl.transform.position = new Vector3(2.5f, 10f, 0f);
		EngineHost.Frame();
		Assert.Equal(Coruja.PassaroEstado.parado, owl.estado);
		Assert.True(RunUntil(() => AnimatorState == 1, 11f));

		Collider2D rock = new GameObject("Pedra").AddComponent<CircleCollider2D>();
		EngineHost.CollisionEnter(feet, rock, new Vector2(5f, 0f), owl.transform.position);
		float hitAt = Time.realtimeSinceStartup;
		EngineHost.Frame();
		Assert.Equal(Coruja.PassaroEstado.voando, owl.estado);
		Assert.True(RunUntil(() => owl.estado == Coruja.PassaroEstado.parado, 4f));
		Assert.InRange(Time.realtimeSinceStartup - hitAt, 3f, 3.1f);
	}

	/// <summary>A perch leaving the sensor while the owl flies to it: more than 8 from the owl it is
	/// given up (the owl heads where it was), nearer it stays the target.</summary>
	[Theory]
	[InlineData(20f, true)]
	[InlineData(6f, false)]
	public void AFlyingOwlGivesUpAPerchThatLeftFarAway(float x, bool givenUp)
	{
		BuildOwl();
		Wake();
		EngineHost.TriggerEnter(sensor, perchCollider);
		perch.transform.position = new Vector3(x, 10f, 0f);
		EngineHost.TriggerExit(sensor, perchCollider);
		EngineHost.Frame();
		Assert.Equal(givenUp, owl._elipontoAtual == null);
		Assert.Equal(givenUp ? null : perch.gameObject, owl.voar.target);
		if (givenUp)
			Assert.Equal(new Vector2(x, 10f), owl.voar.targetPos);
	}

	/// <summary>Flying to the perch 3 away (reach 5, or moved to 6 away: out of reach), another perch
	/// enters on the left: taken if near and preferred, or as near-equal and nearer, or (current out of
	/// reach) within 3 times its reach; never when broken.</summary>
	[Theory]
	[InlineData(3f, 6f, 4f, false, true)]
	[InlineData(3f, 5f, 2f, false, true)]
	[InlineData(3f, 5f, 4f, false, false)]
	[InlineData(3f, 6f, 4f, true, false)]
	[InlineData(3f, 2f, 5f, false, false)]
	[InlineData(6f, 3f, 8f, false, true)]
	public void AFlyingOwlSwitchesToABetterPerch(float currentX, float preference, float distance, bool broken, bool switched)
	{
		BuildOwl();
		ElipontoPassaro other = null;
		EngineHost.Build(() => other = Perch(-distance, preference));
		Wake();
		EngineHost.TriggerEnter(sensor, perchCollider);
		perch.transform.position = new Vector3(currentX, 10f, 0f);
		if (broken)
		{
			other.breakable.breakNow = true;
			EngineHost.Frame();
		}
		EngineHost.TriggerEnter(sensor, other.GetComponent<Collider2D>());
		Assert.Same(switched ? other : perch, owl._elipontoAtual);
		Assert.Same(owl._elipontoAtual.gameObject, owl.voar.target);
	}

	/// <summary>A bird flying to a tree: its first flap pushes it towards the tree and, above the
	/// tree's height, lifts it less (0.8 of flyForce: Δv 1.6); hovering 1 over the tree it eases down
	/// to land (0.5: Δv 1).</summary>
	[Fact]
	public void TheBirdFliesToItsTargetAndEasesDownOverIt()
	{
		Voar bird = null;
		GameObject tree = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Passaro");
			go.transform.position = new Vector3(-6f, 14f, 0f);
			go.AddComponent<Rigidbody2D>();
			bird = go.AddComponent<Voar>();
			bird.flyForce = 100f;
			bird.animator = go.AddComponent<Animator>();
			bird.passaroPatas = go;
			tree = new GameObject("Arvore");
			tree.transform.position = new Vector3(0f, 10f, 0f);
			tree.AddComponent<Rigidbody2D>();
		});
		bird.SetTarget(tree, Vector2.zero, false);
		Assert.True(RunUntil(() => bird.body2D.velocity != Vector2.zero, 1f));
		Assert.True(bird.body2D.velocity.x > 0f);
		Assert.Equal(1.6f, bird.body2D.velocity.y, 3);

		bird.body2D.velocity = Vector2.zero;
		bird.transform.position = new Vector3(0f, 11f, 0f);
		Assert.True(RunUntil(() => bird.body2D.velocity.y != 0f, 1f));
		Assert.Equal(1f, bird.body2D.velocity.y, 3);
	}

	/// <summary>In a level, the pilot's head entering a rain sensor turns on the rain set in its
	/// inspector (off until then); another body doesn't. A sensor with activate off and no rain set
	/// finds the scene's rain and turns it off.</summary>
	[Fact]
	public void ThePilotEnteringARainSensorStartsTheRain()
	{
		LevelScene.Register();
		SceneManager.LoadScene(LevelScene.Name);
		EngineHost.Frames(2);
		RainFront rain = null;
		Collider2D on = null, off = null, crate = null;
		EngineHost.Build(() =>
		{
			rain = new GameObject("Chuva").AddComponent<RainFront>();
			rain.gameObject.SetActive(false);
			on = new GameObject("SensorChuva").AddComponent<CircleCollider2D>();
			on.gameObject.AddComponent<ActivateRainOnSensor>().rainFront = rain;
			off = new GameObject("SensorSol").AddComponent<CircleCollider2D>();
			crate = new GameObject("Caixa").AddComponent<CircleCollider2D>();
		});
		EngineHost.Frames(2);
		EngineHost.TriggerEnter(on, crate);
		Assert.False(rain.gameObject.activeSelf);
		EngineHost.TriggerEnter(on, LevelScene.Head);
		Assert.True(rain.gameObject.activeSelf);

		EngineHost.Build(() => off.gameObject.AddComponent<ActivateRainOnSensor>().activate = false);
		EngineHost.Frames(2);
		EngineHost.TriggerEnter(off, LevelScene.Head);
		Assert.False(rain.gameObject.activeSelf);
	}
}
