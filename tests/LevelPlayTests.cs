using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A level scene as the engine would load it: what LevelController, its GameMenu/GameMenu_Paused, the
/// camera views, the pilot and a jeep constructor read. Objective 1 is an ObjectiveFinish trigger;
/// objectives 2 and 3 are made by the given factories (default: ObjectiveTime and ObjectiveDelivery).
/// The jeep's part prefabs (root and chassis) are registered as VehicleConstructor loads them.
/// </summary>
public static class LevelScene
{
	public const string Name = "Level-1-1-1";
	public static LevelController Controller;
	public static Pilot Pilot;
	public static Collider2D Head, FinishTrigger;
	public static GameMenu Menu;
	public static GameMenu_Paused Paused;
	public static CameraController Cameras;
	public static ObjectiveGeneric Objective2, Objective3;

	public static Texture2D Tex() { return new Texture2D(1, 1); }
	public static Sprite Spr() { return new Sprite { texture = Tex() }; }

	/// <summary>Registers the level scene (and the Loader and main menu scenes its buttons go to).</summary>
	/// <summary>Registers the level scene (and the Loader and main menu scenes its buttons go to); extra
	/// adds the test's own objects to the scene before the level's objects.</summary>
	public static void Register(string name = Name, Func<GameObject, ObjectiveGeneric> objective2 = null, Func<GameObject, ObjectiveGeneric> objective3 = null, Action extra = null)
	{
		RegisterPrefabs("1");
		EngineHost.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<LoaderLogic>());
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("MainMenu"));
		EngineHost.RegisterScene(name, () => Build(objective2 ?? TimeObjective, objective3 ?? DeliveryObjective, extra));
	}

	/// <summary>Registers and loads the level as the level menu does, then runs its first frame (Start).</summary>
	public static void Load(Func<GameObject, ObjectiveGeneric> objective2 = null, Func<GameObject, ObjectiveGeneric> objective3 = null, Action extra = null)
	{
		Register(Name, objective2, objective3, extra);
		SceneManager.LoadScene(Name);
		EngineHost.Frames(2);
	}

	public static readonly Vector3 EffectStart = new Vector3(0f, 50f, 0f);

	/// <summary>The new-parts camera's effect, on its own object as a scene holds it (away from the
	/// vehicle until it is shot at a part).</summary>
	public static EffectOneShotParticles NewPartEffect()
	{
		GameObject effect = new GameObject("NewPartEffect");
		effect.transform.position = EffectStart;
		ParticleEmitter emitter = effect.AddComponent<ParticleEmitter>();
		EffectOneShotParticles shot = effect.AddComponent<EffectOneShotParticles>();
		shot.particleEmitter = emitter;
		return shot;
	}

	/// <summary>Root and chassis prefabs of the jeep, chassis of the given version.</summary>
	public static void RegisterPrefabs(string chassiVersion)
	{
		EngineHost.Prefab("Entities/Vehicles/Parts/Jeep/JeepRoot", go => go.AddComponent<Vehicle>().enabled = false);
		EngineHost.Prefab("Entities/Vehicles/Parts/Jeep/JeepChassi" + chassiVersion, go =>
		{
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<Chassi>();
			go.AddComponent<JeepChassi>();
		});
	}

	public static ObjectiveGeneric TimeObjective(GameObject go)
	{
		ObjectiveTime time = go.AddComponent<ObjectiveTime>();
		time.timeLimit = 30f;
		time.clock_gui = Digits<GUI_TextClock>(new GameObject("Clock"));
		return time;
	}

	public static ObjectiveGeneric DeliveryObjective(GameObject go)
	{
		ObjectiveDelivery delivery = go.AddComponent<ObjectiveDelivery>();
		delivery.tagDeliveryList.Add("Delivery");
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		return Textured(delivery);
	}

	public static T Textured<T>(T objective) where T : ObjectiveGeneric
	{
		objective.texturePending = Spr();
		objective.textureDone = Spr();
		return objective;
	}

	/// <summary>A number/clock widget with the digit textures (and ':' for the clock).</summary>
	public static T Digits<T>(GameObject go) where T : GUI_TextImage
	{
		T widget = go.AddComponent<T>();
		widget.chars = "0123456789:";
		for (int i = 0; i < widget.chars.Length; i++)
			widget.textures.Add(Tex());
		GUI_TextNumberFraction fraction = widget as GUI_TextNumberFraction;
		if (fraction != null)
		{
			fraction.textureSeparator = Tex();
			fraction.textureTransparent = Tex();
		}
		return widget;
	}

	static void Build(Func<GameObject, ObjectiveGeneric> objective2, Func<GameObject, ObjectiveGeneric> objective3, Action extra)
	{
		new GameObject("Touches").AddComponent<EVRERA.Touching.UniqueTouchProvider>();
		if (extra != null)
			extra();
		GameObject cam = new GameObject("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<Rigidbody2D>();
		Cameras = cam.AddComponent<CameraController>();
		Cameras.cameraPlaying = cam.AddComponent<CameraPlaying>();
		Cameras.cameraPlaying.cameraController = Cameras;
		Cameras.cameraPaused = cam.AddComponent<CameraPaused>();
		CameraFinish onFinish = cam.AddComponent<CameraFinish>();
		onFinish.cameraController = Cameras;
		Cameras.cameraOnFinish = onFinish;
		Cameras.cameraObserver = cam.AddComponent<CameraObserver>();
		Cameras.cameraShowParts = cam.AddComponent<CameraShowNewParts>();
		Cameras.cameraShowParts.oneShotEffect = NewPartEffect();
		Cameras.cameraShowParts.enabled = false;

		GameObject pilotObject = new GameObject("Pilot");
		Pilot = pilotObject.AddComponent<Pilot>();
		pilotObject.AddComponent<AutoPilot>().enabled = false;
		GameObject head = new GameObject("Head");
		head.transform.parent = pilotObject.transform;
		head.AddComponent<Rigidbody2D>();
		head.AddComponent<SpriteRenderer>().sprite = Spr();
		Head = head.AddComponent<CircleCollider2D>();
		Pilot.memberHead = head;
		// The intro camera tour: one point, looked at for a second.
		PointObserve point = new GameObject("Point").AddComponent<PointObserve>();
		point.showImmediately = true;
		point.observeTime = 1f;

		JeepConstructor jeep = new GameObject("JeepConstructor").AddComponent<JeepConstructor>();
		jeep.root_GameObject = "JeepRoot";
		jeep.partVersion_Chassi = "1";
		jeep.partVersion_Support = "0";

		Joystick_1_TwoHands joystick = new GameObject("Joystick").AddComponent<Joystick_1_TwoHands>();
		joystick.textureReverse = new[] { Tex(), Tex() };
		joystick.textureBrake = new[] { Tex(), Tex() };
		joystick.textureAccelerate = new[] { Tex(), Tex() };
		joystick.textureTurbo = new[] { Tex(), Tex() };
		joystick.enabled = false;

		GameObject finish = new GameObject("Finish");
		ObjectiveFinish objective1 = finish.AddComponent<ObjectiveFinish>();
		FinishTrigger = finish.AddComponent<CircleCollider2D>();
		FinishTrigger.isTrigger = true;
		Objective2 = objective2(new GameObject("Objective2"));
		Objective3 = objective3(new GameObject("Objective3"));

		GameObject level = new GameObject("LevelController");
		Controller = level.AddComponent<LevelController>();
		Controller.textureObjectiveBack_pend = Tex();
		Controller.textureObjectiveBack_done = Tex();
		Controller.textureObjectiveBack_doneBefore = Tex();
		Controller.joysticksAvaiable.Add(joystick);
		LevelDetails details = level.AddComponent<LevelDetails>();
		details.objective1 = objective1;
		details.objective2 = Objective2;
		details.objective3 = Objective3;
		level.AddComponent<Player1Details>().pilot = Pilot;
		level.AddComponent<WhenObjectMovesNotifier>();

		GameObject menu = new GameObject("GameMenu");
		menu.transform.parent = level.transform;
		Menu = menu.AddComponent<GameMenu>();
		Menu.enabled = false;
		Paused = menu.AddComponent<GameMenu_Paused>();
		Paused.enabled = false;
		FillMenus(menu, Menu, Paused, Cameras);
		// Buttons in GUI coordinates (800x480): pause and try again on top, results at the bottom.
		Menu.buttonSizeApparent_Pause = new Rect(0, 0, 60, 60);
		Menu.buttonSizeApparent_TryAgain = new Rect(100, 0, 60, 60);
		Paused.objective1_Apparent = new Rect(300, 50, 60, 60);
		Paused.objective2_Apparent = new Rect(400, 50, 60, 60);
		Paused.objective3_Apparent = new Rect(500, 50, 60, 60);
		// Exit and audio slide in to the left margin (10).
		Paused.buttonSizeApparent_Exit = new Rect(10, 300, 60, 60);
		Paused.buttonSizeApparent_Audio = new Rect(10, 380, 60, 60);
	}

	/// <summary>What a level's GameMenu and GameMenu_Paused hold: each other, the camera, textures,
	/// sounds, objective numbers, result stars, and the results and pause buttons (800x480).</summary>
	public static void FillMenus(GameObject menu, GameMenu gameMenu, GameMenu_Paused paused, CameraController cameras)
	{
		paused.gameMenu = gameMenu;
		paused.helperComplementText = Digits<GUI_TextNumber>(new GameObject("HelperText"));
		gameMenu.menu_paused = paused;
		gameMenu.cameraController = cameras;
		gameMenu.texturePause = gameMenu.textureResume = gameMenu.textureNextLevel = gameMenu.textureTryAgain = Tex();
		gameMenu.textureTryAgainPaused = gameMenu.textureAudio0 = gameMenu.textureAudio1 = gameMenu.textureExit = Tex();
		gameMenu.textureFinishPlaque = gameMenu.textureBoardInfo = Tex();
		gameMenu.AudioListenerPause = new GameObject("PauseListener").AddComponent<AudioListener>();
		gameMenu.AudioSourcePlaying = menu.AddComponent<AudioSource>();
		gameMenu.AudioSourceFinish = new GameObject("FinishMusic").AddComponent<AudioSource>();
		paused.obj1_TextNumber_current = gameMenu.obj1_TextNumber_current = Digits<GUI_TextNumberFraction>(new GameObject("Obj1Text"));
		paused.obj2_TextNumber_current = gameMenu.obj2_TextNumber_current = Digits<GUI_TextNumberFraction>(new GameObject("Obj2Text"));
		paused.obj3_TextNumber_current = gameMenu.obj3_TextNumber_current = Digits<GUI_TextNumberFraction>(new GameObject("Obj3Text"));
		for (int i = 0; i < 3; i++)
		{
			GUIAnimated star = new GameObject("Star" + i).AddComponent<GUIAnimated>();
			star.textures.Add(Tex());
			star.usingExternalCall = true;
			gameMenu.guiEstrelasObj[i] = star;
		}
		gameMenu.buttonSizeApparent_Exit = new Rect(200, 400, 60, 60);
		gameMenu.buttonSizeApparent_NextLevel = new Rect(700, 400, 60, 60);
		paused.buttonSizeApparent_Resume = new Rect(300, 200, 60, 60);
		paused.buttonSizeApparent_TryAgain = new Rect(400, 200, 60, 60);
	}

	/// <summary>Runs frames until the controls are ready (the intro camera tour is over).</summary>
	public static bool RunIntro()
	{
		for (int i = 0; i < 600 && !Menu.enabled; i++)
			EngineHost.Frame();
		return Menu.enabled;
	}

	/// <summary>A finger on the joystick's accelerate region (bottom right).</summary>
	public static void Throttle(bool down)
	{
		if (down)
			EngineHost.SetTouches(new Touch { position = new Vector2(Screen.width - 20, 20), phase = TouchPhase.Stationary });
		else
			EngineHost.SetTouches();
	}

	/// <summary>Moves the head as physics would (the chronometer starts once it has moved) and reports
	/// it entering the finish trigger.</summary>
	public static void DriveToFinish(float seconds)
	{
		Throttle(true);
		EngineHost.Frames(2);
		Head.transform.position += new Vector3(5, 0, 0);
		EngineHost.Frames((int)(seconds * 60));
		EngineHost.TriggerEnter(FinishTrigger, Head);
		Throttle(false);
		EngineHost.Frame();
	}

	/// <summary>Clicks a GameMenu/GameMenu_Paused button given by its apparent rect (800x480 = screen).</summary>
	public static void Click(Rect apparent)
	{
		EngineHost.Click(apparent.center);
		EngineHost.Frame();
	}
}

/// <summary>The one-shot effect the show-new-parts camera fires on each new part (the scene's effect object).</summary>

public class LevelPlayTests : GameTestBase
{
	[Fact]
	public void PlayingTheFirstLevelSavesItsStarsAndTheLastLevel()
	{
		LevelScene.Load();

		Assert.NotNull(LevelScene.Pilot.vehicle);
		Assert.Equal("1", GameData.lastLevel.levelKey1P.levelID);
		Assert.True(LevelScene.RunIntro());

		LevelScene.DriveToFinish(3f);
		Assert.True(GameFlags.levelFinished);
		Assert.InRange(LevelScene.Controller.levelDetails.objective1.completeTime, 2.9f, 3.1f);
		GameData.LoadData();
		Assert.Equal(2, GameData.LevelScoreTemp.levelInfo.getObjectivesCompletedCount());

		EngineHost.Frames(6 * 60);
		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Exit);
		Assert.Equal("Loader", Application.loadedLevelName);
		GameData.LoadData();
		LevelInfo saved = GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, "1", "1");
		Assert.Equal(2, saved.getObjectivesCompletedCount());
		Assert.Null(GameData.LevelScoreTemp.levelInfo);
		Assert.Equal("1", GameData.lastLevel.levelKey1P.levelID);
	}

	[Fact]
	public void TryAgainSkipsTheIntroTourAndGivesControlAtOnce()
	{
		LevelScene.Load();
		EngineHost.Frames(30);
		Assert.False(LevelScene.Menu.enabled);
		Assert.True(LevelScene.Cameras.cameraObserver.Active);
		Assert.True(LevelScene.RunIntro());

		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_TryAgain);
		EngineHost.Frame();
		Assert.True(LevelScene.Menu.enabled);
		Assert.False(LevelScene.Cameras.cameraObserver.Active);
		Assert.True(LevelScene.Cameras.cameraPlaying.enabled);
	}

	[Fact]
	public void APartWonInALevelIsUnlockedForTheNextOneAndShownThere()
	{
		Collider2D partTrigger = null;
		LevelScene.Register(LevelScene.Name, null, go =>
		{
			ObjectiveNewPart part = go.AddComponent<ObjectiveNewPart>();
			part.vehicleModelID = VehicleModelID.Jeep;
			part.partType = PartType.Chassi;
			part.PartVersion = "2";
			part.whoMustArrives = LevelScene.Head.gameObject;
			partTrigger = go.AddComponent<CircleCollider2D>();
			return part;
		});
		LevelScene.Register("Level-1-1-2");
		LevelScene.RegisterPrefabs("2");
		SceneManager.LoadScene(LevelScene.Name);
		EngineHost.Frames(2);
		Assert.True(LevelScene.RunIntro());
		EngineHost.TriggerEnter(partTrigger, LevelScene.Head);
		LevelScene.DriveToFinish(1f);
		EngineHost.Frames(6 * 60);

		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_NextLevel);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-2", 2f));
		EngineHost.Frame();
		Assert.Equal("JeepChassi2", LevelScene.Pilot.vehicle.chassi.name);
		Assert.True(LevelScene.RunIntro());
		Assert.Equal(LevelScene.Pilot.vehicle.chassi.transform.position, LevelScene.Cameras.cameraShowParts.oneShotEffect.transform.position);
		GameData.LoadData();
		Assert.Empty(GameData.partsAvaiableFor(GameModule.SinglePlayer).newPartsAvaiable.prefabNames);
		Assert.Equal("2", GameData.lastLevel.levelKey1P.levelID);
	}
}
