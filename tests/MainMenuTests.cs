/*
 * Drives the main menu and options scenes through simulated frames, taps and clicks. It then
 * checks the loaded scene, which objects are active, and what is written to and read back from the
 * data files. Each test registers a builder for its scene, loads it with Go and acts through
 * MenuInput, which turns world positions into screen input. A value only counts as saved once it
 * survives MenuInput.NextStart rereading the files.
 */
using System.Collections.Generic;
using System.IO;
using TelleVia.Store;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTestBase
{
	public MainMenuTests()
	{
		// GameData is reread and the selected menu reset, because the selector test shows that
		// choice outlives a scene reload; the scenes a tap may open are registered as bare objects
		// so that loading them succeeds.
		MenuInput.NextStart();
		MainMenuFlags.menuSelected = MainMenuFlags.MenuIndex.Menu1_MainMenu;
		foreach (string name in new[] { GameRules.ChaptersMenuScene, GameRules.OptionsScene, "ChaptersMenu2P" })
		{
			EngineHost.RegisterScene(name, () => new GameObject(name));
		}
	}

	static void Go(string scene)
	{
		Assert.True(SceneManager.LoadScene(scene));
		EngineHost.Frames(3);
	}

	static GUI_MENUMAIN MenuGui()
	{
		GUI_MENUMAIN gui = new GameObject("GUI").AddComponent<GUI_MENUMAIN>();
		gui.textureExit = new Texture2D(1, 1);
		gui.textureOptions = new Texture2D(1, 1);
		return gui;
	}

	/// <summary>An option at world (x, 0) of the container with that ID.</summary>
	static OptionControl Option(string container, string key, float x)
	{
		OptionControl option = MenuInput.Touchable<OptionControl>(x);
		option.containerID = container;
		option.optionKey = key;
		option.visibleOnSelected = new GameObject(key + "Selected");
		option.visibleOnSelected.transform.parent = option.transform;
		return option;
	}

	static OPTIONS_CONTAINER Container(string id, Camera camera, bool unique)
	{
		OPTIONS_CONTAINER container = new GameObject(id).AddComponent<OPTIONS_CONTAINER>();
		container.containderID = id;
		container.cameraUsed = camera;
		container.isUniqueOption = unique;
		return container;
	}

	static bool Shown(string optionKey)
	{
		// GameObject.Find returns only active objects, so this tells whether the option's selected
		// marker is shown, not whether it exists.
		return GameObject.Find(optionKey + "Selected") != null;
	}

	[Fact]
	public void OnePlayerButtonTapOpensTheChaptersMenu()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			MenuInput.TouchRig();
			MenuGui();
			MenuInput.Touchable<Access1PlayerButton>(-2);
		});
		Go(GameRules.MainMenuScene);

		// World x = -2 maps to screen (304, 240), the middle of the button's one-unit object.
		MenuInput.Tap(-2);
		Assert.Equal(GameRules.ChaptersMenuScene, Application.loadedLevelName);
	}

	[Fact]
	public void OptionsButtonOfTheMenuOpensTheOptionsOnlyWhenShown()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => MenuGui());
		Go(GameRules.MainMenuScene);

		// (755, 435) is a screen point, not a world one; while GameFlags.MenuOptionsVisible is
		// false the click must leave the main menu loaded.
		MenuInput.Click(755, 435);
		EngineHost.Frame();
		Assert.Equal(GameRules.MainMenuScene, Application.loadedLevelName);

		GameFlags.MenuOptionsVisible = true;
		MenuInput.Click(755, 435);
		Assert.Equal(GameRules.OptionsScene, Application.loadedLevelName);
	}

	[Fact]
	public void MenuSelectorSwitchesMenusAndRemembersTheChoice()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			MenuInput.TouchRig();
			MainMenu_MenuSelector selector = new GameObject("Selector").AddComponent<MainMenu_MenuSelector>();
			foreach (MainMenuFlags.MenuIndex id in new[] { MainMenuFlags.MenuIndex.Menu1_MainMenu, MainMenuFlags.MenuIndex.Menu2_ChaptersMenu })
			{
				GameObject root = new GameObject(id.ToString());
				selector.menus.Add(new MainMenu_MenuSelector.MenuProperties { menuID = id, rootObject = root, audioSource = root.AddComponent<AudioSource>() });
			}
			OnTouchActions play = MenuInput.Touchable<OnTouchActions>(0);
			play.transform.parent = selector.menus[0].rootObject.transform;
			MainMenu_SelectAction select = play.gameObject.AddComponent<MainMenu_SelectAction>();
			select.menuSelector = selector;
			select.selectThis = MainMenuFlags.MenuIndex.Menu2_ChaptersMenu;
			play.actions.Add(select);
		});
		Go(GameRules.MainMenuScene);
		AudioSource mainMusic = GameObject.Find("Menu1_MainMenu").GetComponent<AudioSource>();
		Assert.True(mainMusic.isPlaying);

		MenuInput.Tap(0);
		// Find no longer sees the first root, so it is inactive or gone, and only the chosen
		// menu's music plays.
		Assert.Null(GameObject.Find("Menu1_MainMenu"));
		Assert.True(GameObject.Find("Menu2_ChaptersMenu").GetComponent<AudioSource>().isPlaying);
		Assert.False(mainMusic.isPlaying);

		// The reload rebuilds both roots, and the chapters menu is still the one shown, so the
		// choice is kept outside the scene.
		SceneManager.ReloadCurrentScene();
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Menu1_MainMenu"));
		Assert.NotNull(GameObject.Find("Menu2_ChaptersMenu"));
	}

	[Fact]
	public void OneShotFlagsAreKeptInTheAlreadyDoneFile()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			MenuInput.TouchRig();
			Access2PlayersButton button = MenuInput.Touchable<Access2PlayersButton>(2);
			button.itemID = "MODULE_2PLAYERS";
			button.levelName = "ChaptersMenu2P";
		});
		EngineHost.RegisterScene("Donate", () => new GameObject("Donate").AddComponent<DonateSceneLogic>());
		Go(GameRules.MainMenuScene);

		// The two-players tap leaves the main menu loaded rather than opening ChaptersMenu2P, yet
		// the touch is already written in wof_alreadyDone.xml.
		MenuInput.Tap(2);
		Assert.Equal(GameRules.MainMenuScene, Application.loadedLevelName);
		Assert.Contains(PlayerActions.Touch.MODULE_2PLAYERS, File.ReadAllText(DataFile("wof_alreadyDone.xml")));

		// Opening Donate adds its own flag, and after the files are reread both flags are there,
		// so a new entry does not drop earlier ones.
		Go("Donate");
		MenuInput.NextStart();
		Assert.True(GameData.alreadyDone.Has(PlayerActions.OpenScene.DONATE));
		Assert.True(GameData.alreadyDone.Has(PlayerActions.Touch.MODULE_2PLAYERS));
	}

	[Fact]
	public void SoundTurnedOffInTheMainMenuIsSavedAndReadBackAtTheNextStart()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			Camera camera = MenuInput.TouchRig();
			MenuGui();
			AudioButton audio = MenuInput.Touchable<AudioButton>(-3);
			audio.disableSymbol = new GameObject("SoundOff");
			_MAIN_MENU_OPTIONS options = new GameObject("Options").AddComponent<_MAIN_MENU_OPTIONS>();
			options.optionsAudio = Container("MAIN", camera, false);
			options.audioListenerUpdater = options.gameObject.AddComponent<AudioListenerUpdater>();
			Option("MAIN", "AUDIO", 3);
		});
		Go(GameRules.MainMenuScene);
		Assert.Null(GameObject.Find("SoundOff"));

		// Tapping the audio button at world -3 mutes the listener and shows the off symbol, which
		// was inactive at the first start.
		MenuInput.Tap(-3);
		Assert.Equal(0f, AudioListener.volume);
		Assert.NotNull(GameObject.Find("SoundOff"));
		Go(GameRules.ChaptersMenuScene);

		// The volume is forced back to 1 after rereading the files, so the 0 seen on the next
		// main-menu load can only come from the saved options.
		MenuInput.NextStart();
		AudioListener.volume = 1f;
		Go(GameRules.MainMenuScene);
		Assert.Equal(0f, AudioListener.volume);
		Assert.NotNull(GameObject.Find("SoundOff"));
		Assert.True(Shown("AUDIO"));

		// With sound off the AUDIO option is marked; clicking it at world 3 unmutes, and after
		// leaving and rereading, the stored master volume is 1.
		MenuInput.MouseClick(3);
		Assert.Equal(1f, AudioListener.volume);
		Go(GameRules.ChaptersMenuScene);
		MenuInput.NextStart();
		Assert.Equal(1f, GameData.PlayerOptions.volume.Master);
	}

	[Fact]
	public void MenusHideAndShowOnThePresentationEvent()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("Hideable").AddComponent<GeneralMenuDeactivator>());
		Go(GameRules.MainMenuScene);
		GeneralMenuDeactivator menu = Object.FindObjectOfType<GeneralMenuDeactivator>();

		PresentationEvents.Trigger_OnMenusEnable(false);
		Assert.False(menu.gameObject.activeSelf);
		PresentationEvents.Trigger_OnMenusEnable(true);
		Assert.True(menu.gameObject.activeSelf);

		// Once the options scene replaces the main menu, the event no longer changes the old menu
		// object.
		Go(GameRules.OptionsScene);
		PresentationEvents.Trigger_OnMenusEnable(false);
		Assert.True(menu.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsSceneSavesJoystickAndMusicAndReadsThemBack()
	{
		EngineHost.RegisterScene(GameRules.OptionsScene, () =>
		{
			Camera camera = MenuInput.TouchRig();
			_SCENE_OPTIONS_LOGIC logic = new GameObject("Options").AddComponent<_SCENE_OPTIONS_LOGIC>();
			GameObject music = new GameObject("Music");
			music.transform.parent = logic.transform;
			music.AddComponent<AudioSource>();
			music.AddComponent<MusicPlayer>();
			// The joystick container is unique, so choosing one option clears the other; the audio
			// container is not, so its option toggles by itself.
			logic.optionsJoystick = Container("JOY", camera, true);
			logic.optionsAudio = Container("AUD", camera, false);
			// Option keys are the enum values as integers, which Shown checks as "1" and "2".
			Option("JOY", ((int)JoystickID.JOYSTICK_1_TouchScreen_TwoHands).ToString(), -3);
			Option("JOY", ((int)JoystickID.JOYSTICK_2_JoystickUSB).ToString(), 0);
			Option("AUD", "MUSIC", 3);
		});
		Go(GameRules.OptionsScene);
		Assert.True(Shown("1") && !Shown("2") && Shown("MUSIC"));

		MenuInput.MouseClick(0);
		MenuInput.MouseClick(3);
		Assert.True(!Shown("1") && Shown("2") && !Shown("MUSIC"));
		Go(GameRules.ChaptersMenuScene);
		// The file names the joystick by its enum name and stores the music volume as
		// <Music>0</Music>.
		string saved = File.ReadAllText(DataFile("wof_data_options.xml"));
		Assert.Contains(JoystickID.JOYSTICK_2_JoystickUSB.ToString(), saved);
		Assert.Contains("<Music>0</Music>", saved);

		MenuInput.NextStart();
		Go(GameRules.OptionsScene);
		Assert.Equal(0f, GameData.PlayerOptions.volume.Music);
		Assert.False(Shown("MUSIC"));
		// On a mobile platform the game sets the touch joystick whatever the file says.
		Assert.Equal(JoystickID.JOYSTICK_1_TouchScreen_TwoHands, GameData.PlayerOptions.joystick.GetJoystickID());
	}
}
