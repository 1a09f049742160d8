// The host: plays the engine's part for the game's main flow. It registers the scenes the flow
// passes through (built in code, as the engine would build them from the scene files), loads the
// first splash scene and runs frames, printing the scene loaded at each step and the saved files.
// From the main menu it taps Play and the first level, as a player would, and plays that level:
// throttle, the finish reached, stars saved, the results menu, back to the main menu.
using System;
using System.Collections.Generic;
using System.IO;
using EVRERA.Touching;
using UnityEngine;

/// <summary>
/// Static host whose state is four static fields: shownScene, which Step compares against each
/// frame, and levelMenu, head and finishTrigger, which FirstLevel fills while the level scene is
/// built and PlayFirstLevel reads afterwards, so PlayFirstLevel works only once that scene has
/// loaded.
/// </summary>
public static class Program
{
	/// <summary>
	/// Order matters: every scene and prefab is registered before the first LoadScene, and each
	/// RunUntilScene waits for the scene the previous Tap should lead to; when a wait runs out of
	/// frames the flow still moves on to the next step.
	/// </summary>
	public static void Main()
	{
		// The data folder comes from GAME_DATA_DIR when it is set and non-empty; otherwise
		// GameData under the current directory is used and written back into the process
		// environment, so any later read of the variable in this process gets the same path.
		string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dataDir))
		{
			dataDir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		}
		// Creating the folder does nothing when it already exists, so files saved by an earlier
		// run stay and are listed at the end too.
		Directory.CreateDirectory(dataDir);

		// Each registration pairs a scene name with a delegate that builds that scene's objects in
		// code; the three splash scenes are one object with one component each.
		EngineHost.RegisterScene("Splash1Brief", () => new GameObject("Splash").AddComponent<Splash1Brief>());
		EngineHost.RegisterScene("Splash2Logo", () => new GameObject("Logo").AddComponent<SplashLogo>());
		EngineHost.RegisterScene("SplashGame", () => new GameObject("SplashLogic").AddComponent<SplashLogic>());
		// The main menu is only the touch setup without group filtering plus one touchable object
		// named Play, the name Tap("Play") finds with GameObject.Find.
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			TouchInput(TouchableGroup.NoFiltering);
			Touchable<Access1PlayerButton>("Play");
		});
		EngineHost.RegisterScene(GameRules.ChaptersMenuScene, LevelSelection);
		EngineHost.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<LoaderLogic>());
		// The part prefabs are registered before anything loads; their names end in the version
		// "1" that FirstLevel gives the JeepConstructor for chassis, wheels and motor.
		JeepPrefabs();
		EngineHost.RegisterScene(GameRules.Levels.FIRST_OFF_ALL, FirstLevel);

		EngineHost.LoadScene("Splash1Brief");
		// shownScene starts as the first scene, so Step prints only later changes, each with a
		// timestamp.
		shownScene = Application.loadedLevelName;
		Console.WriteLine("[host] scene loaded: " + shownScene);
		// Each budget is 60 frames per second given: 10 gives 600 frames for the splashes, 1 gives
		// 60 for the chapters menu and 2 gives 120 for the level.
		RunUntilScene(GameRules.MainMenuScene, 10f);
		Tap("Play");
		RunUntilScene(GameRules.ChaptersMenuScene, 1f);
		Tap("Level1");
		RunUntilScene(GameRules.Levels.FIRST_OFF_ALL, 2f);
		PlayFirstLevel();

		// Directory.GetFiles lists only the files at the top of the folder, not those in
		// subfolders.
		Console.WriteLine("[host] saved files in " + dataDir + ":");
		foreach (string file in Directory.GetFiles(dataDir))
		{
			Console.WriteLine("[host]   " + Path.GetFileName(file));
		}
	}

	static string shownScene;

	/// <summary>One frame, printing the scene when a new one was loaded.</summary>
	static void Step()
	{
		// The loaded scene name is read after the frame, so a change made during it is printed at
		// once, stamped with Time.realtimeSinceStartup.
		EngineHost.Frame();
		if (Application.loadedLevelName != shownScene)
		{
			shownScene = Application.loadedLevelName;
			Console.WriteLine(string.Format("[host] t={0:0.00}s scene loaded: {1}", Time.realtimeSinceStartup, shownScene));
		}
	}

	/// <summary>Runs frames until the scene is loaded or the time is up.</summary>
	static void RunUntilScene(string target, float seconds)
	{
		// The scene check runs before each frame, so no frame runs when the target is already
		// loaded; otherwise at most 60 * seconds frames run, e.g. 2 seconds gives 120, and the
		// method returns whether or not the target arrived.
		for (int frame = 0; frame < 60 * seconds && Application.loadedLevelName != target; frame++)
		{
			Step();
		}
	}

	/// <summary>A player's tap on the named object (a one-unit collider at the origin is the screen's
	/// centre), after half a second in the scene.</summary>
	static void Tap(string name)
	{
		// Thirty frames, half a second at 60 frames per second, pass in the scene before the tap.
		for (int frame = 0; frame < 30; frame++)
		{
			Step();
		}
		Vector3 world = GameObject.Find(name).transform.position;
		// World units map to pixels for a camera ten units high centred on the origin: one unit is
		// Screen.height / 10 pixels. On an 800 by 600 screen an object at (0, 0) is tapped at
		// (400, 300) and one at (1, -2) at (460, 180). The halves of width and height are integer
		// divisions, so an odd size drops half a pixel.
		Vector2 at = new Vector2(Screen.width / 2 + world.x * Screen.height / 10, Screen.height / 2 + world.y * Screen.height / 10);
		Console.WriteLine(string.Format("[host] tap {0} at ({1}, {2})", name, at.x, at.y));
		// Began and Ended go out on separate frames, and the last SetTouches with no arguments
		// leaves no touch set for the following frames.
		EngineHost.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		Step();
		EngineHost.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
		Step();
		EngineHost.SetTouches();
	}

	/// <summary>What a menu scene holds for touches: an orthographic camera (size 5: ten units high),
	/// the touch provider and the touch monitor of the group.</summary>
	static void TouchInput(TouchableGroup group)
	{
		// The camera sits ten units behind the origin on z and is tagged MainCamera; Tap's pixel
		// mapping assumes it is orthographic and ten units high.
		GameObject cameraObject = new GameObject("Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		new GameObject("Touches").AddComponent<UniqueTouchProvider>();
		// The monitor gets this scene's camera and the group passed in: NoFiltering from the main
		// menu, Menu from the chapters menu.
		TOUCH_MONITOR monitor = new GameObject("TouchMonitor").AddComponent<TOUCH_MONITOR>();
		monitor.cameraUsed = camera;
		monitor.group = group;
	}

	/// <summary>
	/// Creates a named object under parent (at the scene root when parent is null) with a Collider
	/// and the component T, which it returns.
	/// </summary>
	static T Touchable<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<Collider>();
		return go.AddComponent<T>();
	}

	/// <summary>The "ChaptersMenu" scene: chapter 1, its group "1" with the first level's button, the
	/// level camera the buttons wait for, the coming-soon advise and the score refresh of the buttons.</summary>
	static void LevelSelection()
	{
		TouchInput(TouchableGroup.Menu);
		ChapterLevels chapter = new GameObject("Chapter1").AddComponent<ChapterLevels>();
		chapter.module = GameModule.SinglePlayer;
		chapter.chapterID = 1;
		GameObject advise = new GameObject("ComingSoon");
		advise.AddComponent<SpriteRenderer>();
		chapter.comingSoonAdvise = advise.AddComponent<ShowAdvise>();
		// The group is linked both ways: it is a child of the chapter and points to it, and the
		// chapter lists it in levelGroups.
		MenuLevels group = new GameObject("Group1").AddComponent<MenuLevels>();
		group.transform.parent = chapter.transform;
		group.groupID = "1";
		group.chapter = chapter;
		chapter.levelGroups.Add(group);
		// Level1 is the name Tap("Level1") looks for; its levelID "1", in group "1" of chapter 1,
		// is the level the flow plays.
		LevelButton level1 = Touchable<LevelButton>("Level1", group.transform);
		level1.levelID = "1";
		level1.gameObject.AddComponent<SpriteRenderer>();
		level1.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		group.buttonsRow1.Add(level1);
		// The level camera follows the group's object, has its own Focus object and is the worker
		// the chapter waits for through waitThisWorker.
		CameraMenuChapter1 levelCamera = new GameObject("LevelCamera").AddComponent<CameraMenuChapter1>();
		levelCamera.gameObject.AddComponent<Rigidbody2D>();
		levelCamera.followObjects.Add(group.gameObject);
		levelCamera.levels = chapter;
		levelCamera.focusOnButton = new GameObject("Focus");
		chapter.waitThisWorker = levelCamera;
		// The score refresh is handed a list holding just this group.
		new GameObject("ScoreRefresh").AddComponent<PlayerScoreRefresh>().Groups = new List<MenuLevels> { group };
	}

	/// <summary>
	/// Filled by FirstLevel while the level scene is built and read by PlayFirstLevel; they stay
	/// null until that scene has loaded.
	/// </summary>
	static GameMenu levelMenu;
	static Collider2D head, finishTrigger;

	/// <summary>The first level: intro camera tour, controls, throttle, the finish reached (the host
	/// reports the contact, as physics would), stars saved, the results menu, back to the main menu.</summary>
	static void PlayFirstLevel()
	{
		// FirstLevel builds the GameMenu disabled, so its becoming enabled is taken as the end of
		// the intro; the wait is capped at 600 frames.
		for (int frame = 0; frame < 600 && !levelMenu.enabled; frame++)
			Step();
		// The pilot is found through the head, whose parent is the Pilot object that Child
		// attached it to in FirstLevel.
		Pilot pilot = head.transform.parent.GetComponent<Pilot>();
		Console.WriteLine(string.Format("[host] t={0:0.00}s intro over, controls ready; vehicle {1}", Time.realtimeSinceStartup, pilot.vehicle.name));
		// A stationary touch 20 pixels from the right edge and 20 from the bottom is held from
		// here until the finish; after 120 frames the rear wheel's hinge motor is printed.
		EngineHost.SetTouches(new Touch { position = new Vector2(Screen.width - 20, 20), phase = TouchPhase.Stationary });
		for (int frame = 0; frame < 120; frame++)
			Step();
		HingeJoint2D wheel = pilot.vehicle.wheelBack.GetComponent<HingeJoint2D>();
		Console.WriteLine(string.Format("[host] throttle: rear wheel motor on={0} speed={1:0} torque={2:0}", wheel.useMotor, wheel.motor.motorSpeed, wheel.motor.maxMotorTorque));
		for (int frame = 0; frame < 180; frame++)
		{
			// The host moves the head itself, 0.05 units a frame for 180 frames, 9 units in all:
			// from (0, 1), where FirstLevel put it, to (9, 1), the finish's position, unless
			// something else moves it meanwhile.
			head.transform.position += new Vector3(0.05f, 0, 0);
			Step();
		}
		Console.WriteLine("[host] the vehicle reaches the finish area");
		// The host reports the finish trigger touched by the head, then clears the touches, which
		// releases the held throttle touch.
		EngineHost.TriggerEnter(finishTrigger, head);
		EngineHost.SetTouches();
		Step();
		Console.WriteLine(string.Format("[host] finished in {0:0.00}s; stars kept until saved: {1}", GameFlags.LevelController.chronometer.Seconds, GameData.LevelScoreTemp.levelInfo.getObjectivesCompletedCount()));
		// Six seconds of frames, 360, run before the results menu is clicked.
		for (int frame = 0; frame < 6 * 60; frame++)
			Step();
		// The Exit rect from FirstLevel, (200, 400, 60, 60), has its centre at (230, 430), where
		// the click goes.
		Rect exit = levelMenu.buttonSizeApparent_Exit;
		Console.WriteLine(string.Format("[host] results menu: click Exit at ({0}, {1})", exit.center.x, exit.center.y));
		EngineHost.Click(exit.center);
		// Up to 120 frames run while waiting for the main menu; then the stars stored for
		// SinglePlayer under 1, "1", "1" are read from GameData.
		RunUntilScene(GameRules.MainMenuScene, 2f);
		Console.WriteLine("[host] stars saved for Level-1-1-1: " + GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, "1", "1").getObjectivesCompletedCount());
	}

	static GameObject Child(GameObject parent, string name, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>
	/// Each call makes a new one-pixel texture, so fields share one only when assigned in a chain.
	/// </summary>
	static Texture2D Tex() { return new Texture2D(1, 1); }

	/// <summary>The jeep's part prefabs (Resources "Entities/Vehicles/Parts/Jeep/..."): root, chassis
	/// with its axes, wheels and a motor pulling the rear wheel.</summary>
	static void JeepPrefabs()
	{
		// Every prefab name is this prefix plus part name and version, e.g.
		// Entities/Vehicles/Parts/Jeep/JeepChassi1.
		const string path = "Entities/Vehicles/Parts/Jeep/";
		// The root gets a Vehicle that starts disabled.
		EngineHost.Prefab(path + "JeepRoot", go => go.AddComponent<Vehicle>().enabled = false);
		EngineHost.Prefab(path + "JeepChassi1", go =>
		{
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<JeepChassi>();
			Chassi chassi = go.AddComponent<Chassi>();
			// Only the rear wheel pulls and both wheels brake with torque 100; the axes sit one
			// unit ahead of and behind the chassis centre and half a unit below it, each with its
			// own Rigidbody2D.
			chassi.traction_Rear = chassi.BreakRear = chassi.BreakFront = true;
			chassi.BrakeTorque = 100;
			chassi.axisFront = Child(go, "AxisFront", new Vector3(1, -0.5f, 0));
			chassi.axisBack = Child(go, "AxisBack", new Vector3(-1, -0.5f, 0));
			chassi.axisFront.AddComponent<Rigidbody2D>();
			chassi.axisBack.AddComponent<Rigidbody2D>();
		});
		// Front and back wheel share one builder: a body, a circle collider, a hinge joint and a
		// Wheel each.
		foreach (string wheel in new[] { "JeepWheelF1", "JeepWheelB1" })
			EngineHost.Prefab(path + wheel, go =>
			{
				go.AddComponent<Rigidbody2D>();
				go.AddComponent<CircleCollider2D>();
				go.AddComponent<HingeJoint2D>();
				go.AddComponent<Wheel>();
			});
		EngineHost.Prefab(path + "JeepMotor1", go =>
		{
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<HingeJoint2D>();
			go.AddComponent<CarPart>();
			Motor motor = go.AddComponent<Motor>();
			// The motor limits are 1000 for speed and 500 for torque; PlayFirstLevel prints the
			// rear hinge's motor speed and torque after throttling.
			motor.maxSpeed = 1000;
			motor.maxTorque = 500;
			motor.StartOnWake = true;
			motor.audioAccelerating = new Motor.MotorAudioEffect();
			motor.audioPower = new Motor.MotorAudioEffectOnce();
			motor.audioMotor = go.AddComponent<AudioSource>();
			motor.smokeEmitter = go.AddComponent<ParticleEmitter>();
			motor.MotorAnimator = go.AddComponent<Animator>();
			motor.brokenEffect = Child(go, "Broken", Vector3.zero);
		});
	}

	/// <summary>The "Level-1-1-1" scene: what LevelController, its GameMenu and GameMenu_Paused, the
	/// camera views and the pilot need, a jeep constructor and the finish (objective 1); objectives 2
	/// and 3: a 30 s time limit and a delivery.</summary>
	static void FirstLevel()
	{
		// The level has a touch provider but no TOUCH_MONITOR, unlike the two menus.
		new GameObject("Touches").AddComponent<UniqueTouchProvider>();
		GameObject cam = new GameObject("MainCamera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<Rigidbody2D>();
		// All camera views sit on the one MainCamera object and are linked to the controller; the
		// new-parts view starts disabled.
		CameraController cameras = cam.AddComponent<CameraController>();
		cameras.cameraPlaying = cam.AddComponent<CameraPlaying>();
		cameras.cameraPlaying.cameraController = cameras;
		cameras.cameraPaused = cam.AddComponent<CameraPaused>();
		CameraFinish onFinish = cam.AddComponent<CameraFinish>();
		onFinish.cameraController = cameras;
		cameras.cameraOnFinish = onFinish;
		cameras.cameraObserver = cam.AddComponent<CameraObserver>();
		cameras.cameraShowParts = cam.AddComponent<CameraShowNewParts>();
		cameras.cameraShowParts.enabled = false;

		GameObject pilotObject = new GameObject("Pilot");
		// The pilot stays at the origin with its head one unit above, so the head starts at (0, 1)
		// in world space; its circle collider is kept in head for PlayFirstLevel.
		Pilot pilot = pilotObject.AddComponent<Pilot>();
		pilotObject.AddComponent<AutoPilot>().enabled = false;
		pilot.memberHead = Child(pilotObject, "Head", new Vector3(0, 1, 0));
		pilot.memberHead.AddComponent<Rigidbody2D>();
		pilot.memberHead.AddComponent<SpriteRenderer>().sprite = new Sprite { texture = Tex() };
		head = pilot.memberHead.AddComponent<CircleCollider2D>();
		// One tour point thirty units along x, shown at once and observed for 1 second.
		PointObserve point = new GameObject("TourPoint").AddComponent<PointObserve>();
		point.transform.position = new Vector3(30, 0, 0);
		point.showImmediately = true;
		point.observeTime = 1f;
		JeepConstructor jeep = new GameObject("JeepConstructor").AddComponent<JeepConstructor>();
		jeep.root_GameObject = "JeepRoot";
		// Chassis, wheels and motor use version "1", matching the registered prefabs; support,
		// glass and escape use "0", and no prefab ending in 0 is registered.
		jeep.partVersion_Chassi = jeep.partVersion_WheelFront = jeep.partVersion_WheelBack = jeep.partVersion_Motor = "1";
		jeep.partVersion_Support = jeep.partVersion_Glass = jeep.partVersion_Escape = "0";
		Joystick_1_TwoHands joystick = new GameObject("Joystick").AddComponent<Joystick_1_TwoHands>();
		// The chained assignment gives all four texture fields the same two-element array, not
		// four copies.
		joystick.textureReverse = joystick.textureBrake = joystick.textureAccelerate = joystick.textureTurbo = new[] { Tex(), Tex() };
		joystick.enabled = false;

		// The finish sits at (9, 1), the point PlayFirstLevel moves the head to; its circle
		// collider is the trigger the host reports entered.
		GameObject finish = new GameObject("Finish");
		finish.transform.position = new Vector3(9, 1, 0);
		ObjectiveFinish objective1 = finish.AddComponent<ObjectiveFinish>();
		finishTrigger = finish.AddComponent<CircleCollider2D>();
		ObjectiveTime objective2 = new GameObject("TimeLimit").AddComponent<ObjectiveTime>();
		// Objective two is a 30 second limit shown on a clock widget; objective three is a
		// delivery of objects tagged DELIVERY.
		objective2.timeLimit = 30f;
		objective2.clock_gui = Digits<GUI_TextClock>("Clock");
		ObjectiveDelivery objective3 = new GameObject("Delivery").AddComponent<ObjectiveDelivery>();
		objective3.tagDeliveryList.Add(GameTag.DELIVERY);
		objective3.texturePending = objective3.textureDone = new Sprite { texture = Tex() };

		GameObject level = new GameObject("LevelController");
		LevelController controller = level.AddComponent<LevelController>();
		// The three objective backgrounds share one texture, and the disabled joystick is added to
		// joysticksAvaiable.
		controller.textureObjectiveBack_pend = controller.textureObjectiveBack_done = controller.textureObjectiveBack_doneBefore = Tex();
		controller.joysticksAvaiable.Add(joystick);
		// LevelDetails holds the three objectives in order and Player1Details the pilot, all on
		// the controller's object.
		LevelDetails details = level.AddComponent<LevelDetails>();
		details.objective1 = objective1;
		details.objective2 = objective2;
		details.objective3 = objective3;
		level.AddComponent<Player1Details>().pilot = pilot;
		level.AddComponent<WhenObjectMovesNotifier>();

		GameObject menu = Child(level, "GameMenu", Vector3.zero);
		levelMenu = menu.AddComponent<GameMenu>();
		// Both menus start disabled; PlayFirstLevel waits for the GameMenu to be enabled.
		levelMenu.enabled = false;
		GameMenu_Paused paused = menu.AddComponent<GameMenu_Paused>();
		paused.enabled = false;
		paused.gameMenu = levelMenu;
		paused.helperComplementText = Digits<GUI_TextNumber>("HelperText");
		levelMenu.menu_paused = paused;
		levelMenu.cameraController = cameras;
		levelMenu.texturePause = levelMenu.textureResume = levelMenu.textureNextLevel = levelMenu.textureTryAgain = Tex();
		levelMenu.textureTryAgainPaused = levelMenu.textureAudio0 = levelMenu.textureAudio1 = levelMenu.textureExit = Tex();
		levelMenu.textureFinishPlaque = levelMenu.textureBoardInfo = Tex();
		levelMenu.AudioListenerPause = new GameObject("PauseListener").AddComponent<AudioListener>();
		levelMenu.AudioSourcePlaying = menu.AddComponent<AudioSource>();
		levelMenu.AudioSourceFinish = new GameObject("FinishMusic").AddComponent<AudioSource>();
		// The paused menu and the game menu share each of the three fraction widgets.
		paused.obj1_TextNumber_current = levelMenu.obj1_TextNumber_current = Digits<GUI_TextNumberFraction>("Obj1Text");
		paused.obj2_TextNumber_current = levelMenu.obj2_TextNumber_current = Digits<GUI_TextNumberFraction>("Obj2Text");
		paused.obj3_TextNumber_current = levelMenu.obj3_TextNumber_current = Digits<GUI_TextNumberFraction>("Obj3Text");
		// Fills star slots 0 to 2 with one-texture animations driven by external calls.
		for (int i = 0; i < 3; i++)
		{
			GUIAnimated star = new GameObject("Star" + i).AddComponent<GUIAnimated>();
			star.textures.Add(Tex());
			star.usingExternalCall = true;
			levelMenu.guiEstrelasObj[i] = star;
		}
		// Button rects are in pixels; the host clicks only Exit.
		levelMenu.buttonSizeApparent_Pause = new Rect(0, 0, 60, 60);
		levelMenu.buttonSizeApparent_TryAgain = new Rect(100, 0, 60, 60);
		levelMenu.buttonSizeApparent_Exit = new Rect(200, 400, 60, 60);
		levelMenu.buttonSizeApparent_NextLevel = new Rect(700, 400, 60, 60);
	}

	/// <summary>A number or clock widget with its digit textures (and ':').</summary>
	static T Digits<T>(string name) where T : GUI_TextImage
	{
		// The widget gets one texture per character of "0123456789:", eleven in all, added in the
		// same order as the characters; a fraction widget also gets separator and transparent
		// textures.
		T widget = new GameObject(name).AddComponent<T>();
		widget.chars = "0123456789:";
		foreach (char c in widget.chars)
			widget.textures.Add(Tex());
		GUI_TextNumberFraction fraction = widget as GUI_TextNumberFraction;
		if (fraction != null)
			fraction.textureSeparator = fraction.textureTransparent = Tex();
		return widget;
	}
}
