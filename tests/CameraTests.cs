using UnityEngine;
using Xunit;

/// <summary>Cameras: the level camera's views switched by CameraController, camera zones, the
/// aspect helpers, the chasers and the story camera with its skip.</summary>
public class CameraTests : GameTestBase
{
	static GameObject Body(string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>();
		return go;
	}

	/// <summary>A level camera as in the level scene: the controller and its views, all but the
	/// playing one off until the controller switches to them.</summary>
	static CameraController Rig(GameObject target)
	{
		GameObject cam = new GameObject("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Rigidbody2D>();
		CameraController cc = cam.AddComponent<CameraController>();
		cc.chaseObject = target;
		cc.cameraPlaying = cam.AddComponent<CameraPlaying>();
		cc.cameraPlaying.cameraController = cc;
		cc.cameraPaused = cam.AddComponent<CameraPaused>();
		CameraFinish finish = cam.AddComponent<CameraFinish>();
		finish.cameraController = cc;
		cc.cameraOnFinish = finish;
		cc.cameraObserver = cam.AddComponent<CameraObserver>();
		cc.cameraShowParts = cam.AddComponent<CameraShowNewParts>();
		cc.cameraShowParts.oneShotEffect = LevelScene.NewPartEffect();
		cc.cameraPaused.enabled = finish.enabled = cc.cameraObserver.enabled = cc.cameraShowParts.enabled = false;
		return cc;
	}

	/// <summary>As LevelController starts it: the main target handed to every view, then play.</summary>
	static void Ready(CameraController cc, GameObject target)
	{
		EngineHost.Frame();
		cc.SetMainTarget(target);
		cc.OnPlay();
	}

	static PointObserve Point(int order, float x, bool immediately, float observeTime)
	{
		PointObserve p = new GameObject("Ponto" + order).AddComponent<PointObserve>();
		p.transform.position = new Vector3(x, 0f, 0f);
		p.orderNumber = order;
		p.showImmediately = immediately;
		p.observeTime = observeTime;
		return p;
	}

	static Touch Finger(float x, float dx, TouchPhase phase = TouchPhase.Moved)
	{
		return new Touch { position = new Vector2(x, 240f), deltaPosition = new Vector2(dx, 0f), phase = phase };
	}

	/// <summary>The level's intro tours its observation points in order (far from the pilot), then
	/// the playing view snaps onto the pilot's head and leads it by its speed (10 of 15: 6.67 ahead);
	/// the pause button hands over to the paused view (stopped), where a drag pans against the finger
	/// and spreading two fingers zooms in to -8; resume plays again; the finish gets the finish view.</summary>
	[Fact]
	public void TheLevelCameraToursFollowsPausesPansPinchesAndFinishes()
	{
		LevelScene.Register();
		SceneManager.LoadScene(LevelScene.Name);
		EngineHost.Frame();
		EngineHost.Build(() =>
		{
			Point(2, 70f, true, 0.3f);
			Point(1, 60f, true, 0.3f);
		});
		CameraController cc = LevelScene.Cameras;
		Transform cam = cc.transform;
		Assert.True(RunUntil(() => cam.position.x == 60f, 3f));
		Assert.True(RunUntil(() => cam.position.x == 70f, 1f));
		Assert.True(LevelScene.RunIntro());
		Assert.True(cc.cameraPlaying.enabled);
		Transform head = LevelScene.Head.transform;
		Assert.True(RunUntil(() => cam.position.x == head.position.x && cam.position.y == head.position.y, 1f));

		LevelScene.Head.attachedRigidbody.velocity = new Vector2(10f, 0f);
		EngineHost.Frame();
		Assert.Equal(10f + 10f / 15f * 10f, cc.body2D.velocity.x, 2);

		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		Assert.True(cc.cameraPaused.enabled);
		Assert.False(cc.cameraPlaying.enabled);
		Assert.Equal(Vector2.zero, cc.body2D.velocity);
		float x = cam.position.x;
		EngineHost.SetTouches(Finger(400f, 30f));
		EngineHost.Frames(30);
		EngineHost.SetTouches();
		Assert.True(cam.position.x < x - 1f);
		EngineHost.SetTouches(Finger(300f, -20f), Finger(500f, 20f));
		EngineHost.Frames(5);
		EngineHost.SetTouches();
		EngineHost.Frames(120);
		Assert.InRange(cam.position.z, -9f, -8f);

		LevelScene.Click(LevelScene.Paused.buttonSizeApparent_Resume);
		Assert.True(cc.cameraPlaying.enabled);
		Assert.False(cc.cameraPaused.enabled);
		LevelScene.DriveToFinish(1f);
		Assert.True(cc.cameraOnFinish.enabled);
		Assert.False(cc.cameraPlaying.enabled);
	}

	/// <summary>The help tour (OnHelp) shows its first point; a touch skips to the last one (another
	/// touch there changes nothing); after its time there the observer stops and turns off, enables its
	/// follow-up object and tells it is done.</summary>
	[Fact]
	public void ATouchSkipsTheTourToItsLastPointWhereItEnds()
	{
		GameObject head = null, next = null;
		CameraController cc = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			cc = Rig(head);
			for (int i = 1; i <= 3; i++)
				Point(i, 10f * i, true, 1f);
			next = new GameObject("Depois");
			cc.cameraObserver.onFinishEnableThis = next;
		});
		Ready(cc, head);
		int done = 0;
		GameEvents.instance.OnCameraObserverDone += player => done++;
		cc.OnHelp();
		EngineHost.Frames(2);
		Assert.Equal(10f, cc.transform.position.x);
		Assert.False(next.activeSelf);

		for (int tap = 0; tap < 2; tap++)
		{
			EngineHost.SetTouches(Finger(400f, 0f, TouchPhase.Began));
			EngineHost.Frame();
			EngineHost.SetTouches();
			EngineHost.Frame();
			Assert.Equal(30f, cc.transform.position.x);
			Assert.True(cc.cameraObserver.enabled);
		}
		Assert.True(RunUntil(() => !cc.cameraObserver.enabled, 1f));
		Assert.True(next.activeSelf);
		Assert.Equal(1, done);
		Assert.Equal(Vector2.zero, cc.body2D.velocity);
	}

	/// <summary>Towards a point that is not shown at once the camera flies at the point's top speed
	/// (10), slowing within 2 of it (1 away: halfway from 0.05 to 10).</summary>
	[Theory]
	[InlineData(20f, 10f)]
	[InlineData(1f, 5.025f)]
	public void TheTourFliesToAPointSlowingNearIt(float distance, float speed)
	{
		GameObject head = null;
		CameraController cc = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			cc = Rig(head);
			Point(1, distance, false, 2f);
		});
		Ready(cc, head);
		cc.OnHelp();
		cc.transform.position = new Vector3(0f, 0f, -20f);
		EngineHost.Frames(3);
		Assert.Equal(speed, cc.body2D.velocity.x, 3);
		Assert.Equal(0f, cc.body2D.velocity.y, 3);
	}

	/// <summary>A point of interest (LookAtThis, desired Z -50 kept at -35) entering the playing
	/// camera's trigger near a slow target: the camera aims halfway and zooms out towards -35; moving
	/// towards it the camera aims at the target, moving across it halfway again; leaving clears it.</summary>
	[Fact]
	public void ThePlayingCameraLooksAtAPointOfInterestNearItsTarget()
	{
		GameObject head = null;
		CameraController cc = null;
		Collider2D camZone = null, sign = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			sign = new GameObject("Placa").AddComponent<CircleCollider2D>();
			sign.transform.position = new Vector3(6f, 0f, 0f);
			sign.gameObject.AddComponent<LookAtThis>().cameraDesiredZ = -50;
			cc = Rig(head);
			camZone = cc.gameObject.AddComponent<CircleCollider2D>();
			camZone.isTrigger = true;
		});
		Ready(cc, head);
		Assert.Equal(-35, sign.GetComponent<LookAtThis>().cameraDesiredZ);
		EngineHost.TriggerEnter(camZone, sign);
		EngineHost.Frames(180);
		CameraPlaying playing = cc.cameraPlaying;
		AssertNear(new Vector2(3f, 0f), playing.consideredTargetPosition);
		Assert.True(cc.transform.position.z < -25f);

		Rigidbody2D body = head.GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(5f, 0f);
		EngineHost.Frame();
		AssertNear(Vector2.zero, playing.consideredTargetPosition);
		body.velocity = new Vector2(0f, 5f);
		EngineHost.Frame();
		AssertNear(new Vector2(3f, 0f), playing.consideredTargetPosition);
		EngineHost.TriggerExit(camZone, sign);
		EngineHost.Frame();
		Assert.Equal(Vector2.zero, playing.consideredTargetPosition);
	}

	/// <summary>Speeding (25) the playing camera zooms out at once; stopped, it keeps zooming out
	/// until the 4.8 s wait for a closer zoom is over, then zooms in.</summary>
	[Fact]
	public void ThePlayingCameraZoomsOutAtOnceAndInOnlyAfterAWait()
	{
		GameObject head = null;
		CameraController cc = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			cc = Rig(head);
		});
		Ready(cc, head);
		head.GetComponent<Rigidbody2D>().velocity = new Vector2(25f, 0f);
		EngineHost.Frames(120);
		float z1 = cc.transform.position.z;
		Assert.True(z1 < -10f);
		head.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		EngineHost.Frames(180);
		float z2 = cc.transform.position.z;
		Assert.True(z2 < z1);
		EngineHost.Frames(180);
		Assert.True(cc.transform.position.z > z2 + 5f);
	}

	/// <summary>The finish view holding its position slows the camera to a stop within its hold
	/// time.</summary>
	[Fact]
	public void TheFinishViewHoldingPositionSlowsToAStop()
	{
		GameObject head = null;
		CameraController cc = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			cc = Rig(head);
			CameraFinish finish = (CameraFinish)cc.cameraOnFinish;
			finish.holdPosition = true;
			finish.holdPositionTime = 1f;
		});
		Ready(cc, head);
		cc.body2D.velocity = new Vector2(8f, 0f);
		cc.OnFinish();
		EngineHost.Frames(5);
		Assert.InRange(cc.body2D.velocity.x, 0.5f, 7.9f);
		EngineHost.Frames(65);
		Assert.Equal(0f, cc.body2D.velocity.x);
	}

	/// <summary>Camera zones: the head entering one blends the field of view to 30 over 1 s while
	/// moving the camera onto the zone (the playing view off), and back to 60 on leaving (playing
	/// again); a pause turns the zone off until resumed. Entering another points the playing and
	/// finish views at a new target.</summary>
	[Fact]
	public void CameraZonesChangeTheViewAndTheTarget()
	{
		GameObject head = null, truck = null;
		CameraController cc = null;
		Collider2D zone = null, targetZone = null;
		ChangeCameraWhenArea area = null;
		EngineHost.Build(() =>
		{
			head = Body("Head", 0f, 0f);
			truck = Body("Caminhao", 30f, 0f);
			cc = Rig(head);
			zone = new GameObject("Zona").AddComponent<CircleCollider2D>();
			zone.transform.position = new Vector3(10f, 0f, 0f);
			area = zone.gameObject.AddComponent<ChangeCameraWhenArea>();
			area.who = head;
			area.cameraPlayingBehavior = cc.cameraPlaying;
			area.targetFieldOfView = 30f;
			area.aimThisObject = true;
			targetZone = new GameObject("ZonaAlvo").AddComponent<CircleCollider2D>();
			ChangeTargetWhenArea change = targetZone.gameObject.AddComponent<ChangeTargetWhenArea>();
			change.whoEnter = head;
			change.newTarget = truck;
			change.cameraPlayingBehavior = cc.cameraPlaying;
			change.cameraFinishBehavior = (CameraFinish)cc.cameraOnFinish;
		});
		Ready(cc, head);
		Camera cam = cc.GetComponent<Camera>();
		Collider2D headCollider = head.GetComponent<Collider2D>();

		EngineHost.TriggerEnter(zone, headCollider);
		EngineHost.Frames(30);
		Assert.Equal(45f, cam.fieldOfView, 2);
		Assert.Equal(5f, cc.transform.position.x, 2);
		Assert.False(cc.cameraPlaying.enabled);
		EngineHost.Frames(40);
		Assert.Equal(30f, cam.fieldOfView, 2);
		Assert.Equal(10f, cc.transform.position.x, 2);
		EngineHost.TriggerExit(zone, headCollider);
		Assert.True(cc.cameraPlaying.enabled);
		EngineHost.Frames(30);
		Assert.Equal(45f, cam.fieldOfView, 2);
		GameEvents.instance.Trigger_OnPause();
		Assert.False(area.enabled);
		GameEvents.instance.Trigger_OnResume();
		Assert.True(area.enabled);
		EngineHost.Frames(40);
		Assert.Equal(60f, cam.fieldOfView);

		EngineHost.TriggerEnter(targetZone, headCollider);
		Assert.Same(truck, cc.cameraPlaying.GetTarget());
		Assert.Same(truck, ((CameraFinish)cc.cameraOnFinish).chaseObject);
	}

	static CameraEffect EffectCamera(out Rigidbody2D driver)
	{
		GameObject head = Body("Cabeca", 0f, 0f);
		driver = head.GetComponent<Rigidbody2D>();
		GameObject go = new GameObject("CameraEfeito");
		go.transform.position = new Vector3(5f, 5f, -10f);
		go.AddComponent<Camera>();
		go.AddComponent<Rigidbody2D>();
		CameraEffect effect = go.AddComponent<CameraEffect>();
		effect.chaseCharacter = head.AddComponent<CharacterMember>();
		return effect;
	}

	/// <summary>The effect camera starts on the chased body and leads it by its speed (12 of 15: 8
	/// ahead); its field of view narrows towards 45 at that speed and, at the finish, towards 30.</summary>
	[Fact]
	public void TheEffectCameraLeadsTheBodyAndZoomsWithItsSpeed()
	{
		CameraEffect effect = null;
		Rigidbody2D driver = null;
		EngineHost.Build(() => effect = EffectCamera(out driver));
		EngineHost.Frame();
		Assert.Equal(Vector2.zero, (Vector2)effect.transform.position);
		driver.velocity = new Vector2(12f, 0f);
		EngineHost.Frames(300);
		Assert.Equal(20f, effect.body2D.velocity.x, 3);
		Camera cam = effect.GetComponent<Camera>();
		Assert.InRange(cam.fieldOfView, 45f, 50f);
		effect.OnFinish();
		EngineHost.Frames(300);
		Assert.InRange(cam.fieldOfView, 30f, 40f);
	}

	/// <summary>Paused, the effect camera swings its own field of view: near the top (99 of 100) it
	/// turns back towards the bottom (20), whatever another (main) camera shows.</summary>
	[Fact]
	public void APausedEffectCameraSwingsByItsOwnFieldOfView()
	{
		CameraEffect effect = null;
		EngineHost.Build(() =>
		{
			GameObject main = new GameObject("Main");
			main.tag = "MainCamera";
			main.AddComponent<Camera>().fieldOfView = 10f;
			effect = EffectCamera(out Rigidbody2D driver);
			effect.GetComponent<Camera>().fieldOfView = 99f;
			effect.pausedFieldOfViewMax = 100;
			effect.pausedFieldOfViewMin = 20;
		});
		EngineHost.Frame();
		GameFlags.PauseGame();
		EngineHost.Frames(60);
		Assert.InRange(effect.GetComponent<Camera>().fieldOfView, 20f, 98.5f);
	}

	/// <summary>The screen's aspect picks the zoom offsets (aspect up to 1.4: -6 playing, -1.5 menu;
	/// up to 1.55: -4.5, -10; wider: none), stretches an aspect-adjusted object's x offset from the
	/// camera (3 at 4:3), and gives the horizontal field of view for a vertical 60.</summary>
	[Theory]
	[InlineData(800, 600, -6f, -1.5f, 3f, 75.178f)]
	[InlineData(1280, 854, -4.5f, -10f, 3.372f, 81.743f)]
	[InlineData(1920, 1080, 0f, 0f, 4f, 91.493f)]
	public void TheScreenAspectSetsZoomOffsetsAndPlacements(int width, int height, float playing, float menu, float x, float horizontal)
	{
		EngineHost.SetScreen(width, height);
		Camera cam = null;
		AdjustedByCameraAspect adjusted = null;
		try
		{
			EngineHost.Build(() =>
			{
				cam = new GameObject("Camera").AddComponent<Camera>();
				cam.transform.position = new Vector3(1f, 2f, -10f);
				new GameObject("Raiz").AddComponent<CalcZoomOffsetForCameraAspect>().baseCamera = cam;
				adjusted = new GameObject("Placar").AddComponent<AdjustedByCameraAspect>();
				adjusted.camera = cam;
				adjusted.originalAspect = 4f / 3f;
				adjusted.originalRelativePosition = new Vector3(3f, 1f, 5f);
			});
			Assert.Equal(playing, TelleVia.GameConfig.Camera.offsetZoom_OnPlaying);
			Assert.Equal(menu, TelleVia.GameConfig.Camera.offsetZoom_Menu);
			Assert.Equal(1f + x, adjusted.transform.position.x, 3);
			Assert.Equal(new Vector2(3f, -5f), new Vector2(adjusted.transform.position.y, adjusted.transform.position.z));
			Assert.Equal(horizontal, AlnoRo.Camera.CalcExtensions.FieldOfView_Horizontal(cam), 2);
		}
		finally
		{
			TelleVia.GameConfig.Camera.offsetZoom_OnPlaying = TelleVia.GameConfig.Camera.offsetZoom_Menu = 0f;
		}
	}

	/// <summary>Chasers follow their target (at (2,0), turned 90°): by a world offset or on its centre,
	/// by an offset in its local space (and its rotation), in x and y keeping their own z, in x only,
	/// or easing towards it; SetWorldPosition keeps a chaser at a world point. The camera helper pulls
	/// its body towards the target and zooms by its lerp factor.</summary>
	[Fact]
	public void ChasersAndTheCameraHelperFollowTheirTarget()
	{
		GameObject target = null, smooth = null;
		ChaserSimple offset = null, centre = null;
		ChaserLocal local = null;
		ChaserLocalRotate rotate = null;
		ChaserSimple2D xy = null;
		ChaserSimpleX onlyX = null;
		CameraHelper helper = null;
		EngineHost.Build(() =>
		{
			target = Body("Alvo", 2f, 0f);
			target.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			offset = new GameObject("A").AddComponent<ChaserSimple>();
			offset.chaseObject = target;
			offset.chasingPosition = new Vector3(1f, 1f, 0f);
			centre = new GameObject("B").AddComponent<ChaserSimple>();
			centre.chaseObject = target;
			centre.chaseCenterPosition = true;
			centre.chasingPosition = new Vector3(1f, 1f, 0f);
			local = new GameObject("C").AddComponent<ChaserLocal>();
			local.chaseObject = target;
			local.chasingPosition = new Vector3(1f, 0f, 0f);
			rotate = new GameObject("D").AddComponent<ChaserLocalRotate>();
			rotate.chaseObject = target;
			rotate.chasingPosition = new Vector3(1f, 0f, 0f);
			xy = new GameObject("E").AddComponent<ChaserSimple2D>();
			xy.transform.position = new Vector3(0f, 0f, 7f);
			xy.chaseMainCamera = false;
			xy.chaseObject = target;
			xy.chasingPosition = new Vector2(0f, 3f);
			onlyX = new GameObject("F").AddComponent<ChaserSimpleX>();
			onlyX.transform.position = new Vector3(0f, 5f, 0f);
			onlyX.chaseMainCamera = false;
			onlyX.chaseObject = target;
			onlyX.chasingPositionX = 1f;
			smooth = new GameObject("G");
			smooth.AddComponent<ChaserSmothy>().target = target;
			CameraController cc = Rig(target);
			GameObject cam = new GameObject("Ajudante");
			cam.transform.position = new Vector3(6f, 3f, 0f);
			cam.AddComponent<Camera>();
			cam.AddComponent<Rigidbody2D>();
			helper = cam.AddComponent<CameraHelper>();
			helper.cameraController = cc;
			helper.LerpFactor = 60f;
		});
		EngineHost.Frame();
		Assert.Equal(new Vector3(3f, 1f, 0f), offset.transform.position);
		Assert.Equal(new Vector3(2f, 0f, 0f), centre.transform.position);
		AssertNear(new Vector3(2f, 1f, 0f), local.transform.position);
		AssertNear(new Vector3(2f, 1f, 0f), rotate.transform.position);
		Assert.Equal(90f, rotate.transform.eulerAngles.z, 3);
		Assert.Equal(new Vector3(2f, 3f, 7f), xy.transform.position);
		Assert.Equal(new Vector3(3f, 5f, 0f), onlyX.transform.position);
		Assert.InRange(smooth.transform.position.x, 0.1f, 1f);
		Assert.Equal(new Vector2(-4f, -3f), helper.body2D.velocity);
		Assert.Equal(50f, helper.GetComponent<Camera>().fieldOfView, 3);

		offset.SetWorldPosition(new Vector3(5f, 1f, 0f));
		Assert.Equal(new Vector3(3f, 1f, 0f), offset.chasingPosition);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
	}

	/// <summary>The story scene starts its tour by itself; its skip button shows after 2 s, and then
	/// goes on to the scene queued after the story, or else to its own next scene.</summary>
	[Theory]
	[InlineData(true, "Grupos")]
	[InlineData(false, "Chapter1")]
	public void TheStoryToursItselfAndItsSkipGoesOn(bool queued, string next)
	{
		Rect skip = new Rect(700f, 400f, 80f, 60f);
		CameraObserver observer = null;
		EngineHost.RegisterScene("Historia", () =>
		{
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<Rigidbody2D>();
			observer = cam.AddComponent<CameraObserver>();
			observer.enabled = false;
			observer.touchToSkip = false;
			new GameObject("Historia").AddComponent<StoryController>().cameraObserver = observer;
			StoryMenu menu = new GameObject("Menu").AddComponent<StoryMenu>();
			menu.textureSkip = new Texture2D(1, 1);
			menu.buttonSizeApparent_Skip = skip;
			Point(1, 10f, true, 100f);
		});
		EngineHost.RegisterScene("Grupos", () => new GameObject("Grupos"));
		EngineHost.RegisterScene("Chapter1", () => new GameObject("Capitulo"));
		if (queued)
			SceneManager.LoadPreScene("Historia", "Grupos");
		else
			SceneManager.LoadScene("Historia");
		EngineHost.Frames(4);
		Assert.Equal("Historia", Application.loadedLevelName);
		Assert.Equal(10f, observer.transform.position.x);

		EngineHost.Click(skip.center);
		EngineHost.Frames(2);
		Assert.Equal("Historia", Application.loadedLevelName);
		EngineHost.Frames(120);
		EngineHost.Click(skip.center);
		EngineHost.Frames(2);
		Assert.Equal(next, Application.loadedLevelName);
	}

	/// <summary>After the app comes back from the background the camera gets back, 1 s later, the
	/// viewport and field of view it had at the start; on Android a positioner tilts it as set.</summary>
	[Fact]
	public void AfterTheAppResumesTheCameraGetsBackItsView()
	{
		Camera cam = null;
		EngineHost.Build(() =>
		{
			cam = new GameObject("Camera").AddComponent<Camera>();
			cam.gameObject.AddComponent<CameraMaintenance>();
			AlnoRo.Camera.Functions.CameraPositioner positioner = cam.gameObject.AddComponent<AlnoRo.Camera.Functions.CameraPositioner>();
			positioner.settings.Add(new AlnoRo.Camera.Functions.CameraPositioner.CameraPlatformSetting { platform = RuntimePlatform.IPhonePlayer, eulerRotation = new Vector3(0f, 0f, 30f) });
			positioner.settings.Add(new AlnoRo.Camera.Functions.CameraPositioner.CameraPlatformSetting { eulerRotation = new Vector3(10f, 0f, 0f) });
		});
		Assert.Equal(10f, cam.transform.eulerAngles.x, 3);
		Assert.Equal(0f, cam.transform.eulerAngles.z, 3);
		cam.fieldOfView = 90f;
		cam.rect = new Rect(0f, 0f, 0.5f, 1f);
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		EngineHost.Frames(30);
		Assert.Equal(90f, cam.fieldOfView);
		EngineHost.Frames(40);
		Assert.Equal(60f, cam.fieldOfView);
		Assert.Equal(new Rect(0f, 0f, 1f, 1f), cam.rect);
	}

	/// <summary>A finger resting on a zoom button eases the field of view towards 30 (zoom in) or 90
	/// (zoom out); elsewhere it does nothing. An object scaled by distance takes the position and scale
	/// between its ends as its two references are apart (5 of 10: halfway).</summary>
	[Fact]
	public void ZoomButtonsAndDistanceDriveTheView()
	{
		Camera cam = null;
		ZoomFieldOFView zoomIn = null;
		ZoomOutFieldOfView zoomOut = null;
		UpdateScaleByDistance scaled = null;
		EngineHost.Build(() =>
		{
			cam = new GameObject("Camera").AddComponent<Camera>();
			zoomIn = new GameObject("ZoomIn").AddComponent<ZoomFieldOFView>();
			zoomIn.transform.position = new Vector3(0.25f, 0.5f, 0f);
			zoomIn.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			zoomIn.gameObject.AddComponent<GUITexture>();
			zoomIn._cam = cam;
			zoomOut = new GameObject("ZoomOut").AddComponent<ZoomOutFieldOfView>();
			zoomOut.transform.position = new Vector3(0.75f, 0.5f, 0f);
			zoomOut.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			zoomOut.gameObject.AddComponent<GUITexture>();
			zoomOut._cam = cam;
			GameObject a = new GameObject("A");
			GameObject b = new GameObject("B");
			b.transform.position = new Vector3(3f, 4f, 0f);
			scaled = new GameObject("Escala").AddComponent<UpdateScaleByDistance>();
			scaled.object1 = a;
			scaled.object2 = b;
			scaled.positionMax = new Vector3(2f, 0f, 0f);
			scaled.scaleMax = new Vector3(3f, 3f, 3f);
		});
		EngineHost.SetTouches(Finger(400f, 0f, TouchPhase.Stationary));
		EngineHost.Frames(60);
		Assert.Equal(60f, cam.fieldOfView);
		EngineHost.SetTouches(Finger(200f, 0f, TouchPhase.Stationary));
		EngineHost.Frames(60);
		Assert.InRange(cam.fieldOfView, 30f, 40f);
		EngineHost.SetTouches(Finger(600f, 0f, TouchPhase.Stationary));
		EngineHost.Frames(60);
		Assert.InRange(cam.fieldOfView, 70f, 90f);
		Assert.Equal(new Vector3(1f, 0f, 0f), scaled.transform.localPosition);
		Assert.Equal(new Vector3(2f, 2f, 2f), scaled.transform.localScale);
	}
}
