/*
 * Builds the two-player and single-player level scenes in code and drives them through the test
 * engine host to check the two-player race flow. Register hands the host a builder for the level
 * scene plus a Loader scene. Play loads the level and steps frames until the game menu enables.
 * Touch sends stationary touches to each player's accelerate corner. Build and BuildMenus fill
 * ModuleLevel's static fields with the scene's cameras, pilots, joysticks, indicators, menus and
 * finish trigger, and the tests read those fields to check state. A test must therefore call Play
 * before using them, since the fields are set only while the host runs the registered builder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A level scene of the two-player module as the engine would load it ("Level2P-..."): two pilots
/// with a jeep constructor each, two cameras (CameraController Player1/Player2), LevelController2P
/// with Player1Details/Player2Details, two WhenObjectMovesNotifiers and WaitingForPlayers, the
/// Player1 Joystick_1_TwoHands and the Player2 Joystick_1_TwoHands_2P (both holding the brake till
/// the players are ready) and a JoystickUSB for each, GameMenu2P/GameMenu_Paused2P with their ObjectivesOnMenu, a
/// StartRaceIndicator and an ExecuteOnPlayersReady that shows the two (inactive) PlayerIndicators.
/// With one player ("LevelEx-..."), the Extra module's scene: LevelControllerExtra, GameMenu and
/// GameMenu_Paused. Objective 1 is an ObjectiveFinish trigger any pilot's head may reach.
/// </summary>
public static class ModuleLevel
{
	/// <summary>
	/// Holds a LevelController2P for two players and a LevelControllerExtra for one. Tests cast it
	/// to LevelController2P to reach Player 2's details.
	/// </summary>
	public static LevelController Controller;
	/// <summary>
	/// Each of these arrays is indexed by player number minus one, and its length is the player
	/// count passed to Build.
	/// </summary>
	public static Pilot[] Pilots;
	public static CameraController[] Cameras;
	public static IJoystick[] Joysticks;
	public static PlayerIndicator[] Indicators;
	public static GameMenu Menu;
	public static GameMenu_Paused Paused;
	public static ObjectivesOnMenu Objectives;
	/// <summary>
	/// Assigned only in a two-player build. A one-player build leaves whatever an earlier build
	/// stored, and the same holds for Objectives.
	/// </summary>
	public static StartRaceIndicator RaceIndicator;
	/// <summary>
	/// The trigger collider of objective 1. Tests pass it to EngineHost.TriggerEnter to make a
	/// pilot's head reach the finish.
	/// </summary>
	public static Collider2D FinishTrigger;

	/// <summary>Registers the level (and the Loader) with pilots start apart by distance.</summary>
	public static void Register(string name, float distance = 10f, Func<GameObject, ObjectiveGeneric> objective3 = null)
	{
		LevelScene.RegisterPrefabs("1");
		EngineHost.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<LoaderLogic>());
		// The scene name picks the player count: a name starting with "Level2P" builds two
		// players, and any other name builds one. A null objective3 falls back to
		// LevelScene.DeliveryObjective. The lambda captures distance and objective3, so they are
		// applied only when the host loads the scene.
		EngineHost.RegisterScene(name, () => Build(name.StartsWith("Level2P") ? 2 : 1, distance, objective3 ?? LevelScene.DeliveryObjective));
	}

	/// <summary>Registers and loads the level, runs its first frames, then the intro camera tour till
	/// the controls are ready.</summary>
	public static void Play(string name, float distance = 10f, Func<GameObject, ObjectiveGeneric> objective3 = null)
	{
		Register(name, distance, objective3);
		SceneManager.LoadScene(name);
		EngineHost.Frame();
		// The loop is capped at 600 frames, so a scene whose menu never enables fails the
		// assertion below instead of looping forever.
		for (int i = 0; i < 600 && !Menu.enabled; i++)
			EngineHost.Frame();
		Assert.True(Menu.enabled);
		EngineHost.Frame();
	}

	/// <summary>Player 1's accelerate region is the bottom right corner, Player 2's the top left.</summary>
	public static void Touch(params int[] players)
	{
		// Player 1 touches 20 pixels in from the bottom-right corner and any other number touches
		// 20 pixels in from the top-left; touch positions count up from the bottom. On 800x480
		// this gives (780, 20) for player 1 and (20, 460) for player 2. No fingerId is set, so
		// every touch uses finger 0.
		Touch[] touches = new Touch[players.Length];
		for (int i = 0; i < players.Length; i++)
			touches[i] = new Touch { position = players[i] == 1 ? new Vector2(Screen.width - 20, 20) : new Vector2(20, Screen.height - 20), phase = TouchPhase.Stationary };
		EngineHost.SetTouches(touches);
		EngineHost.Frames(2);
	}

	static void Build(int players, float distance, Func<GameObject, ObjectiveGeneric> objective3)
	{
		// All arrays are sized by the player count, so inside the loop index p always belongs to
		// player p + 1.
		Pilots = new Pilot[players];
		Cameras = new CameraController[players];
		Joysticks = new IJoystick[players];
		Indicators = new PlayerIndicator[players];
		// The USB joysticks are kept only in this local array. They reach the scene through the
		// controller's joysticksAvaiable list, after the touch joysticks.
		IJoystick[] usbJoysticks = new IJoystick[players];
		new GameObject("Touches").AddComponent<EVRERA.Touching.UniqueTouchProvider>();
		PointObserve point = new GameObject("Point").AddComponent<PointObserve>();
		point.showImmediately = true;
		point.observeTime = 1f;
		for (int p = 0; p < players; p++)
		{
			GameObject cam = new GameObject("Camera" + (p + 1));
			cam.AddComponent<Camera>();
			cam.AddComponent<Rigidbody2D>();
			// Only player 1's camera gets the MainCamera tag and the AudioListener, so the scene's
			// main camera is player 1's.
			if (p == 0)
			{
				cam.tag = "MainCamera";
				cam.AddComponent<AudioListener>();
			}
			CameraController cameras = Cameras[p] = cam.AddComponent<CameraController>();
			// The cast of p + 1 relies on the PlayerNumber values 1 and 2 standing for the two
			// players; the joystick and the indicator are numbered the same way.
			cameras.playerNumber = (PlayerNumber)(p + 1);
			cameras.cameraPlaying = cam.AddComponent<CameraPlaying>();
			cameras.cameraPlaying.cameraController = cameras;
			cameras.cameraPaused = cam.AddComponent<CameraPaused>();
			CameraFinish onFinish = cam.AddComponent<CameraFinish>();
			onFinish.cameraController = cameras;
			cameras.cameraOnFinish = onFinish;
			cameras.cameraObserver = cam.AddComponent<CameraObserver>();
			cameras.cameraObserver.playerNumber = cameras.playerNumber;
			cameras.cameraShowParts = cam.AddComponent<CameraShowNewParts>();
			cameras.cameraShowParts.oneShotEffect = LevelScene.NewPartEffect();
			// The new-part camera starts disabled. The parts test expects only player 1's one-shot
			// effect to move to the new chassis, while player 2's stays at LevelScene.EffectStart.
			cameras.cameraShowParts.enabled = false;

			GameObject pilotObject = new GameObject("Pilot" + (p + 1));
			Pilot pilot = Pilots[p] = pilotObject.AddComponent<Pilot>();
			pilotObject.AddComponent<AutoPilot>().enabled = false;
			pilot.memberHead = new GameObject("Head" + (p + 1));
			pilot.memberHead.transform.parent = pilotObject.transform;
			pilot.memberHead.AddComponent<Rigidbody2D>();
			pilot.memberHead.AddComponent<SpriteRenderer>().sprite = LevelScene.Spr();
			pilot.memberHead.AddComponent<CircleCollider2D>();
			// Pilot p starts at x = p * distance. With the default of 10, player 2 starts 10 units
			// right of player 1; the indicator test passes 30 to start the pilots far apart.
			pilotObject.transform.position = new Vector3(p * distance, 0f, 0f);

			JeepConstructor jeep = new GameObject("JeepConstructor" + (p + 1)).AddComponent<JeepConstructor>();
			jeep.root_GameObject = "JeepRoot";
			jeep.partVersion_Chassi = "1";
			jeep.partVersion_Support = "0";
			jeep.pilot = pilot;

			GameObject stick = new GameObject("Joystick" + (p + 1));
			// Player 1 gets the base Joystick_1_TwoHands and player 2 the _2P subclass. Both are
			// held as the base type, so the same fields are set below.
			Joystick_1_TwoHands joystick = p == 0 ? stick.AddComponent<Joystick_1_TwoHands>() : stick.AddComponent<Joystick_1_TwoHands_2P>();
			joystick.playerNumber = (PlayerNumber)(p + 1);
			joystick.textureReverse = new[] { LevelScene.Tex(), LevelScene.Tex() };
			joystick.textureBrake = new[] { LevelScene.Tex(), LevelScene.Tex() };
			joystick.textureAccelerate = new[] { LevelScene.Tex(), LevelScene.Tex() };
			joystick.textureTurbo = new[] { LevelScene.Tex(), LevelScene.Tex() };
			// The brake is held until the players are ready only in the two-player scene, and the
			// USB joystick copies this setting. The first test expects player 1's brake on while
			// only player 1 is touching.
			joystick.holdBrakeTillPlayersReady = players == 2;
			// The touch and USB joysticks both start disabled. The USB test expects the controller
			// to give player 2 the JoystickUSB and deactivate the touch joystick's object when the
			// options select USB joysticks.
			joystick.enabled = false;
			Joysticks[p] = joystick;
			JoystickUSB usb = new GameObject("JoystickUSB" + (p + 1)).AddComponent<JoystickUSB>();
			usb.playerNumber = joystick.playerNumber;
			usb.holdBrakeTillPlayersReady = joystick.holdBrakeTillPlayersReady;
			usb.enabled = false;
			usbJoysticks[p] = usb;
			if (p == 1)
			{
				// The top band of the screen: accelerate on the left above 65 %, brake in the middle.
				joystick.horizontalCut1 = 0.65f;
				joystick.horizontalCut2 = 0.8f;
				joystick.horizontalCutBrake = 0.8f;
			}

			GameObject indicator = new GameObject("Indicator" + (p + 1));
			indicator.AddComponent<ChaserSimple>().enabled = false;
			Indicators[p] = indicator.AddComponent<PlayerIndicator>();
			Indicators[p].playerNumber = (PlayerNumber)(p + 1);
			// Indicators start inactive. In two players, the ExecuteOnPlayersReady actions below
			// are what activate them.
			indicator.SetActive(false);
		}

		GameObject finish = new GameObject("Finish");
		ObjectiveFinish objective1 = LevelScene.Textured(finish.AddComponent<ObjectiveFinish>());
		objective1.textureHelperItem = LevelScene.Spr();
		objective1.who = Pilots[0].memberHead;
		// With anyOne set, the head of player 1, or in two players also player 2's head from
		// additionalWho, can complete the objective; the first test finishes with player 2's head.
		objective1.anyOne = true;
		if (players == 2)
			objective1.additionalWho.Add(Pilots[1].memberHead);
		FinishTrigger = finish.AddComponent<CircleCollider2D>();
		FinishTrigger.isTrigger = true;

		GameObject level = new GameObject("LevelController");
		// Both controller types are stored as the base LevelController; the player count alone
		// decides which one is added.
		Controller = players == 2 ? level.AddComponent<LevelController2P>() : level.AddComponent<LevelControllerExtra>();
		// The chained assignment gives all three objective backgrounds the same texture.
		Controller.textureObjectiveBack_pend = Controller.textureObjectiveBack_done = Controller.textureObjectiveBack_doneBefore = LevelScene.Tex();
		// The touch joysticks go into joysticksAvaiable before the USB ones.
		Controller.joysticksAvaiable.AddRange(Joysticks);
		Controller.joysticksAvaiable.AddRange(usbJoysticks);
		LevelDetails details = level.AddComponent<LevelDetails>();
		details.objective1 = objective1;
		details.objective2 = LevelScene.TimeObjective(new GameObject("Objective2"));
		details.objective3 = objective3(new GameObject("Objective3"));
		details.delayAfterPlayersReady = 1f;
		level.AddComponent<Player1Details>().pilot = Pilots[0];
		// Each player gets one WhenObjectMovesNotifier; the second one is added only together with
		// Player2Details.
		level.AddComponent<WhenObjectMovesNotifier>();
		if (players == 2)
		{
			level.AddComponent<Player2Details>().pilot = Pilots[1];
			level.AddComponent<WhenObjectMovesNotifier>();
			level.AddComponent<WaitingForPlayers>();
			((LevelController2P)Controller).player1Indicator = Indicators[0];
			((LevelController2P)Controller).player2Indicator = Indicators[1];

			RaceIndicator = new GameObject("StartRace").AddComponent<StartRaceIndicator>();
			RaceIndicator.animator = RaceIndicator.gameObject.AddComponent<Animator>();
			// The start-race indicator follows player 1's camera.
			RaceIndicator.followCamera = Cameras[0].GetComponent<Camera>();
			ExecuteOnPlayersReady onReady = new GameObject("OnPlayersReady").AddComponent<ExecuteOnPlayersReady>();
			// One ActionActivateGameObject per indicator, so when the players are ready both
			// indicators are asked to show.
			foreach (PlayerIndicator shown in Indicators)
			{
				ActionActivateGameObject show = onReady.gameObject.AddComponent<ActionActivateGameObject>();
				show.who = shown.gameObject;
				onReady.actions.Add(show);
			}
		}
		BuildMenus(level, players);
	}

	static void BuildMenus(GameObject level, int players)
	{
		GameObject menu = new GameObject("GameMenu");
		menu.transform.parent = level.transform;
		// The menu and the paused menu share one GameObject parented under the level object. Two
		// players get the 2P variants, held as the base types.
		Menu = players == 2 ? menu.AddComponent<GameMenu2P>() : menu.AddComponent<GameMenu>();
		Paused = players == 2 ? menu.AddComponent<GameMenu_Paused2P>() : menu.AddComponent<GameMenu_Paused>();
		// Both menus start disabled. Play waits for Menu to enable, and tests treat that as the
		// controls being ready.
		Menu.enabled = Paused.enabled = false;
		// The first test presses Return after finishing and expects the Loader scene, so the menu
		// is set to process keys.
		Menu.processKeys = true;
		Paused.audioListenerUpdater = menu.AddComponent<AudioListenerUpdater>();
		LevelScene.FillMenus(menu, Menu, Paused, Cameras[0]);
		Paused.buttonSizeApparent_Exit = new Rect(500, 200, 60, 60);
		Paused.buttonSizeApparent_Audio = new Rect(600, 200, 60, 60);
		if (players == 2)
		{
			GameObject root = new GameObject("ObjectivesOnMenu");
			Objectives = root.AddComponent<ObjectivesOnMenu>();
			Objectives.scaleUp = root.AddComponent<ScaleUpdater>();
			Objectives.scaleDown = root.AddComponent<ScaleUpdater>();
			Objectives.objectiveButton1 = ObjectiveButton(root);
			Objectives.objectiveButton2 = ObjectiveButton(root);
			Objectives.objectiveButton3 = ObjectiveButton(root);
			((GameMenu2P)Menu).objectivesRoot = ((GameMenu_Paused2P)Paused).objectivesRoot = Objectives;
		}
	}

	/// <summary>
	/// Builds one objective button with five child sprites, assigned in order to back done, back
	/// done before, back pending, front done and front pending. It also gets two text meshes, which
	/// are created at the scene root rather than under the button.
	/// </summary>
	static ObjectiveButton ObjectiveButton(GameObject root)
	{
		GameObject go = new GameObject("ObjectiveButton");
		go.transform.parent = root.transform;
		ObjectiveButton button = go.AddComponent<ObjectiveButton>();
		SpriteRenderer[] sprites = new SpriteRenderer[5];
		for (int i = 0; i < sprites.Length; i++)
		{
			GameObject child = new GameObject("Sprite" + i);
			child.transform.parent = go.transform;
			sprites[i] = child.AddComponent<SpriteRenderer>();
		}
		button.spriteBack_Done = sprites[0];
		button.spriteBack_DoneBefore = sprites[1];
		button.spriteBack_Pending = sprites[2];
		button.spriteFront_Done = sprites[3];
		button.spriteFront_Pending = sprites[4];
		button.textP1 = new GameObject("TextP1").AddComponent<TextMesh>();
		button.textP2 = new GameObject("TextP2").AddComponent<TextMesh>();
		return button;
	}
}

public class TwoPlayersTests : GameTestBase
{
	[Fact]
	public void TheRaceStartsWhenBothPlayersAreReadyAndIsSavedInTheTwoPlayerFiles()
	{
		ModuleLevel.Play("Level2P-1-1-1");
		Assert.Equal(GameModule.TwoPlayers, GameData.lastLevel.lastModule);
		Assert.Equal("1", GameData.lastLevel.levelKey2P.levelID);
		Assert.Null(GameData.lastLevel.levelKey1P);
		// Build sets neither the joystick's Pilot nor the camera's chaseObject, so these checks
		// show the controller linking player 2's joystick and camera to pilot 2.
		Assert.Same(ModuleLevel.Pilots[1], ModuleLevel.Joysticks[1].Pilot);
		Assert.Same(ModuleLevel.Pilots[1].memberHead, ModuleLevel.Cameras[1].chaseObject);

		// Player 1 is ready: the race waits for player 2, player 1's brake is held.
		ModuleLevel.Touch(1);
		Assert.False(ModuleLevel.RaceIndicator.gameObject.activeSelf);
		Assert.True(ModuleLevel.Joysticks[0].command.Accelerator && ModuleLevel.Joysticks[0].command.Brake);
		Assert.False(ModuleLevel.Joysticks[1].command.Accelerator);

		ModuleLevel.Touch(1, 2);
		Assert.True(ModuleLevel.RaceIndicator.gameObject.activeSelf);
		Assert.True(ModuleLevel.Indicators[1].gameObject.activeSelf);
		// After these frames, the test expects both brakes released, player 2 accelerating and
		// player 2's indicator placed on its head.
		EngineHost.Frames(70);
		Assert.True(ModuleLevel.Joysticks[1].command.Accelerator);
		Assert.False(ModuleLevel.Joysticks[0].command.Brake || ModuleLevel.Joysticks[1].command.Brake);
		Assert.Equal(ModuleLevel.Pilots[1].memberHead.transform.position, ModuleLevel.Indicators[1].transform.position);

		// Player 2's head moves (the chronometer starts) and reaches the finish first.
		ModuleLevel.Pilots[1].memberHead.transform.position += new Vector3(5, 0, 0);
		// These 60 frames between the head moving and the trigger are the span that the expected
		// completeTime of 0.9 to 1.1 seconds measures.
		EngineHost.Frames(60);
		EngineHost.TriggerEnter(ModuleLevel.FinishTrigger, ModuleLevel.Pilots[1].memberHead.GetComponent<Collider2D>());
		EngineHost.SetTouches();
		EngineHost.Frame();
		Assert.True(GameFlags.levelFinished);
		Assert.InRange(ModuleLevel.Controller.levelDetails.objective1.completeTime, 0.9f, 1.1f);

		// The next level is registered as a bare object; Return is expected to go through the
		// Loader scene rather than straight to it.
		EngineHost.RegisterScene("Level2P-1-1-2", () => new GameObject("Next"));
		EngineHost.SetKey(KeyCode.Return, true);
		EngineHost.Frame();
		Assert.Equal("Loader", Application.loadedLevelName);
		// Reloading from disk makes the count come from the saved two-player scores. The file
		// wof_playerscore.dat is expected not to exist after a two-player level.
		GameData.LoadData();
		Assert.Equal(2, GameData.playerScoreFor(GameModule.TwoPlayers).getLevelInfo(1, "1", "1").getObjectivesCompletedCount());
		Assert.False(File.Exists(DataFile("wof_playerscore.dat")));
	}

	[Fact]
	public void ANewPartIsShownOnBothCamerasAndKeptInTheTwoPlayerPartsFile()
	{
		LevelKey key = GameRules.Names.GetLevelKey("Level2P-1-1-1");
		// Marks jeep chassis version "2" as newly available for this level in the two-player parts
		// data and saves it before loading, so the constructors pick JeepChassi2.
		GameData.partsAvaiableFor(GameModule.TwoPlayers).SetPartAvailable(key, VehicleModelID.Jeep, new AvailablePartInfo(PartType.Chassi, "2", GameRules.Levels.getNumericUniqueValueFor(key)));
		GameData.SavePartsAvaiable2P();
		LevelScene.RegisterPrefabs("2");

		ModuleLevel.Play("Level2P-1-1-1");
		Assert.Equal("JeepChassi2", ModuleLevel.Pilots[0].vehicle.chassi.name);
		Assert.Equal(ModuleLevel.Pilots[0].vehicle.chassi.transform.position, ModuleLevel.Cameras[0].cameraShowParts.oneShotEffect.transform.position);
		Assert.Equal(LevelScene.EffectStart, ModuleLevel.Cameras[1].cameraShowParts.oneShotEffect.transform.position);
		GameData.LoadData();
		// After the level, the reloaded new-part list is expected to be empty.
		// wof_avaiableParts.dat, which the single-player vehicle test expects to exist, is
		// expected to be absent here.
		Assert.Empty(GameData.partsAvaiableFor(GameModule.TwoPlayers).newPartsAvaiable.prefabNames);
		Assert.False(File.Exists(DataFile("wof_avaiableParts.dat")));
	}

	[Fact]
	public void ThePlayerIndicatorsStayHiddenWhenThePilotsStartFarApart()
	{
		// With the pilots 30 units apart, the race indicator still shows but neither player
		// indicator activates, unlike the 10-unit default where player 2's does.
		ModuleLevel.Play("Level2P-1-1-1", 30f);
		ModuleLevel.Touch(1, 2);
		Assert.True(ModuleLevel.RaceIndicator.gameObject.activeSelf);
		Assert.False(ModuleLevel.Indicators[0].gameObject.activeSelf || ModuleLevel.Indicators[1].gameObject.activeSelf);
		EngineHost.Frames(200);
		Assert.True(ModuleLevel.RaceIndicator == null);
	}

	[Fact]
	public void ThePausedTwoPlayerMenuShowsTheObjectivesTillTheGameResumes()
	{
		ModuleLevel.Play("Level2P-1-1-1");
		// Pausing the application is expected to enable the paused menu and start the objectives
		// panel's scale-up within one frame.
		EngineHost.ApplicationPause(true);
		EngineHost.Frame();
		Assert.True(ModuleLevel.Paused.enabled && GameFlags.IsPaused);
		Assert.True(ModuleLevel.Objectives.gameObject.activeSelf && ModuleLevel.Objectives.scaleUp.enabled);

		// The request the scene's ResumeButton sends when touched.
		GameEvents.instance.Trigger_OnResumeRequired();
		EngineHost.Frame();
		Assert.False(ModuleLevel.Paused.enabled || GameFlags.IsPaused);
		Assert.True(ModuleLevel.Objectives.scaleDown.enabled && !ModuleLevel.Objectives.scaleUp.enabled);
	}

	[Fact]
	public void WithUsbJoysticksEachPlayerDrivesWithItsOwnAxes()
	{
		// Choosing the USB joystick option before Play makes the controller hand out JoystickUSB
		// objects instead of the touch joysticks.
		GameData.PlayerOptions.joystick.SetJoystickID(JoystickID.JOYSTICK_2_JoystickUSB);
		ModuleLevel.Play("Level2P-1-1-1");
		IJoystick player1 = ModuleLevel.Controller.player1Details.joystick;
		IJoystick player2 = ((LevelController2P)ModuleLevel.Controller).player2Details.joystick;
		Assert.IsType<JoystickUSB>(player2);
		Assert.False(ModuleLevel.Joysticks[1].gameObject.activeSelf);

		// Moving P2Axis1X drives only player 2. The race indicator stays hidden until player 1's
		// axis also moves, so using a USB axis counts as that player being ready.
		EngineHost.SetAxis("P2Axis1X", 1f);
		EngineHost.Frames(2);
		Assert.True(player2.flagJoystickUsed && player2.command.Accelerator);
		Assert.False(player1.flagJoystickUsed || player1.command.Accelerator);
		Assert.False(ModuleLevel.RaceIndicator.gameObject.activeSelf);

		EngineHost.SetAxis("P1Axis1X", 1f);
		EngineHost.Frames(2);
		Assert.True(ModuleLevel.RaceIndicator.gameObject.activeSelf);
	}
}
