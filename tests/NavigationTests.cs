/*
 * MenuInput builds the input side of a menu scene and replays a player's taps, clicks and key
 * presses as frames of the simulated engine. NavigationTests uses it to check how scenes are
 * opened through SceneManager and the Loader scene, left by back, exit and quit, and remembered in
 * the data files. Each step is judged by the scene name the engine reports, and level-name parsing
 * is checked on its own.
 */
using System;
using System.IO;
using EVRERA.Touching;
using UnityEngine;
using Xunit;

/// <summary>What the menu scenes hold for input: camera, touch provider and touch monitor; taps and
/// presses as a player makes them.</summary>
public static class MenuInput
{
	/// <summary>Orthographic camera at the origin: 800x480 screen, 48 pixels per world unit.</summary>
	public static Camera TouchRig(TouchableGroup group = TouchableGroup.NoFiltering)
	{
		GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		new GameObject("Touches").AddComponent<UniqueTouchProvider>().ignoreInitialFrames = 0;
		TOUCH_MONITOR monitor = new GameObject("TouchMonitor").AddComponent<TOUCH_MONITOR>();
		monitor.cameraUsed = camera;
		monitor.group = group;
		return camera;
	}

	/// <summary>A one-unit object with a collider at world (x, y), holding T.</summary>
	public static T Touchable<T>(float x, float y = 0, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// The parent is set before the position, and assigning transform.position sets the world
		// position, so (x, y) stays the world point whatever the parent.
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Collider>();
		return go.AddComponent<T>();
	}

	public static Vector2 ScreenOf(float x, float y = 0)
	{
		// Converts world units to pixels around the screen centre (400, 240); for example, world
		// (2, 0) gives (496, 240) and world (-3, 0) gives (256, 240).
		return new Vector2(400 + 48 * x, 240 + 48 * y);
	}

	public static void Tap(float x, float y = 0)
	{
		Vector2 at = ScreenOf(x, y);
		// A tap spans two frames, began then ended, and the touch list is emptied afterwards so
		// later frames see no finger still down.
		EngineHost.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		EngineHost.Frame();
		EngineHost.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
		EngineHost.Frame();
		EngineHost.SetTouches();
	}

	/// <summary>Mouse button released over world (x, y) (what OPTIONS_CONTAINER and the click monitors read).</summary>
	public static void MouseClick(float x, float y = 0)
	{
		Vector2 at = ScreenOf(x, y);
		EngineHost.SetMouse(at, true);
		EngineHost.Frame();
		EngineHost.SetMouse(at, false);
		EngineHost.Frame();
	}

	public static void Press(KeyCode key, int heldFrames = 1)
	{
		// The key stays down for heldFrames frames and one more frame runs after release; the back
		// test holds Escape four frames and still moves back only one scene.
		EngineHost.SetKey(key, true);
		EngineHost.Frames(heldFrames);
		EngineHost.SetKey(key, false);
		EngineHost.Frame();
	}

	public static void Click(float x, float y)
	{
		// Unlike Tap and MouseClick, this point is in screen pixels, not world units.
		EngineHost.Click(new Vector2(x, y));
		EngineHost.Frame();
	}

	/// <summary>The "Loader" scene as the game holds it.</summary>
	public static void RegisterLoader()
	{
		EngineHost.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<LoaderLogic>());
	}

	/// <summary>GameData read from the files, as the game's start does (the base's re-initialization
	/// leaves GameData's loaded data in place).</summary>
	public static void NextStart()
	{
		GameData.LoadData();
	}
}

public class NavigationTests : GameTestBase
{
	public NavigationTests()
	{
		MenuInput.NextStart();
	}

	static void Go(string scene)
	{
		Assert.True(SceneManager.LoadScene(scene));
		EngineHost.Frame();
	}

	[Fact]
	public void OpenSceneButtonTapGoesThroughTheLoaderToItsSceneAndBackReturns()
	{
		EngineHost.RegisterScene("Menu", () =>
		{
			MenuInput.TouchRig();
			OpenSceneButton button = MenuInput.Touchable<OpenSceneButton>(2);
			button.useLoaderScene = true;
			button.sceneName = "Level-1-1-1";
			new GameObject("Back").AddComponent<BackButtonReturnScene>();
		});
		MenuInput.RegisterLoader();
		EngineHost.RegisterScene("Level-1-1-1", () => new GameObject("Back").AddComponent<BackButtonReturnScene>());
		Go("Menu");
		EngineHost.Frames(3);

		MenuInput.Tap(2);
		// The tap opens the Loader first, which stays 0.2 to 0.3 seconds of real time before the
		// level appears.
		Assert.Equal("Loader", Application.loadedLevelName);
		float loaderSince = Time.realtimeSinceStartup;

		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-1", 1f));
		Assert.InRange(Time.realtimeSinceStartup - loaderSince, 0.2f, 0.3f);

		// Escape in the level returns to Menu, skipping the Loader; Escape in Menu keeps it
		// loaded, as nothing was opened before it.
		MenuInput.Press(KeyCode.Escape);
		EngineHost.Frames(30);
		Assert.Equal("Menu", Application.loadedLevelName);
		MenuInput.Press(KeyCode.Escape);
		EngineHost.Frames(30);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void BackGoesOneSceneDownTheHistoryPerPress()
	{
		foreach (string name in new[] { "A", "B", "C", "D" })
		{
			EngineHost.RegisterScene(name, () => new GameObject("Back").AddComponent<BackButtonReturnScene>());
		}
		Go("A");
		Go("B");
		Go("C");
		Go("D");

		MenuInput.Press(KeyCode.Escape, 4);
		Assert.Equal("C", Application.loadedLevelName);

		// A click at screen (45, 435) also moves back one scene, from C to B.
		MenuInput.Click(45, 435);
		EngineHost.Frame();
		Assert.Equal("B", Application.loadedLevelName);

		// With DontCloseCurrentScene set, Escape leaves B loaded; ResetFlags clears it and the
		// next Escape reaches A.
		GameMenuFlags.DontCloseCurrentScene = true;
		MenuInput.Press(KeyCode.Escape);
		Assert.Equal("B", Application.loadedLevelName);

		GameMenuFlags.ResetFlags();
		MenuInput.Press(KeyCode.Escape);
		Assert.Equal("A", Application.loadedLevelName);
	}

	[Fact]
	public void PreSceneIsShownOnceAndRememberedInTheSceneLoadedFile()
	{
		foreach (string name in new[] { "Chapter1Pre", "Chapter1", "Chapter2" })
		{
			EngineHost.RegisterScene(name, () => new GameObject(name));
		}

		// The first request shows the pre scene and records it in wof_data_sceneloaded.xml;
		// LoadPosScene then opens the scene it was shown before.
		SceneManager.LoadPreSceneAutomatic("Chapter1", "Chapter1Pre", true);
		EngineHost.Frame();
		Assert.Equal("Chapter1Pre", Application.loadedLevelName);
		Assert.Contains("Chapter1Pre", File.ReadAllText(DataFile("wof_data_sceneloaded.xml")));
		Assert.True(SceneManager.LoadPosScene());
		EngineHost.Frame();
		Assert.Equal("Chapter1", Application.loadedLevelName);

		// After the files are reread, the same request goes straight to Chapter1 because the pre
		// scene is recorded; Chapter2Pre is never registered, and its request still ends in
		// Chapter2.
		MenuInput.NextStart();
		Go("Chapter2");
		SceneManager.LoadPreSceneAutomatic("Chapter1", "Chapter1Pre", true);
		EngineHost.Frame();
		Assert.Equal("Chapter1", Application.loadedLevelName);

		SceneManager.LoadPreSceneAutomatic("Chapter2", "Chapter2Pre", true);
		EngineHost.Frame();
		Assert.Equal("Chapter2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Level-1-1-1", null, "MainMenus")]
	[InlineData("Level2P-1-1-1", "Chapter1-2P", "Chapter1-2P")]
	[InlineData("Level2P-1-1-1", null, "MainMenus")]
	public void ExitButtonLeavesTheLevelThroughTheLoader(string level, string backScene, string expected)
	{
		EngineHost.RegisterScene(level, () =>
		{
			MenuInput.TouchRig();
			MenuInput.Touchable<ExitButton>(0);
		});
		// MainMenuScene is always registered and the back scene only when the case has one: a
		// single-player level exits to the main menu, a two-player level to its back scene, or to
		// the main menu without one.
		foreach (string name in new[] { GameRules.MainMenuScene, backScene })
		{
			if (name != null)
				EngineHost.RegisterScene(name, () => new GameObject(name));
		}
		MenuInput.RegisterLoader();
		Go(level);
		EngineHost.Frames(3);

		MenuInput.Tap(0);
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == expected, 1f));
	}

	[Fact]
	public void ASceneThatCannotBeLoadedLeavesTheCurrentOne()
	{
		// builds counts how often the Menu builder runs, so a reload can be told apart from a
		// scene left alone.
		int builds = 0;
		EngineHost.RegisterScene("Menu", () =>
		{
			builds++;
			MenuInput.TouchRig();
			MenuInput.Touchable<OpenSceneButton>(0);
			new GameObject("Open").AddComponent<ActionOpenScene>().levelName = "Nowhere";
		});
		MenuInput.RegisterLoader();
		Go("Menu");
		EngineHost.Frames(3);

		// "Nowhere" is tried directly (which reports false), through the loader, through
		// ActionOpenScene and by tapping an OpenSceneButton with no scene name; after 30 frames
		// Menu is still loaded and built once.
		Assert.False(SceneManager.LoadScene("Nowhere"));
		SceneManager.LoadSceneUsingLoader("Nowhere");
		UnityEngine.Object.FindObjectOfType<ActionOpenScene>().Execute();
		MenuInput.Tap(0);
		EngineHost.Frames(30);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, builds);

		// A reload of the current scene does run the builder again, and IsTheSameScene then
		// reports true.
		SceneManager.ReloadCurrentScene();
		EngineHost.Frame();
		Assert.Equal(2, builds);
		Assert.True(SceneManager.IsTheSameScene());
	}

	[Fact]
	public void QuitButtonQuitsOnTheSecondPressAndSavesTheOptions()
	{
		EngineHost.RegisterScene("MainMenus", () =>
		{
			MenuInput.TouchRig();
			MenuInput.Touchable<QuitButton>(0);
		});
		Go("MainMenus");
		EngineHost.Frames(3);

		// Escape alone does not quit; the following tap on the quit button does, and the options
		// file exists by then.
		MenuInput.Press(KeyCode.Escape);
		Assert.False(EngineHost.QuitRequested);
		MenuInput.Tap(0);
		Assert.True(EngineHost.QuitRequested);
		Assert.True(File.Exists(DataFile("wof_data_options.xml")));
	}

	[Fact]
	public void ActionOpenSceneWithSkipOpensOnlyOnAQuickSecondCall()
	{
		EngineHost.RegisterScene("Story", () => new GameObject("Skip").AddComponent<ActionOpenSceneWithSkip>().levelName = "Chapter1");
		EngineHost.RegisterScene("Chapter1", () => new GameObject("Open").AddComponent<ActionOpenScene>().levelName = "Story");
		Go("Story");
		EngineHost.Frames(60);
		ActionOpenSceneWithSkip skip = UnityEngine.Object.FindObjectOfType<ActionOpenSceneWithSkip>();

		// Two calls 40 frames apart do not open the scene, but a third call one frame after the
		// second does.
		skip.Execute();
		EngineHost.Frames(40);
		skip.Execute();
		EngineHost.Frame();
		Assert.Equal("Story", Application.loadedLevelName);

		skip.Execute();
		EngineHost.Frame();
		Assert.Equal("Chapter1", Application.loadedLevelName);

		UnityEngine.Object.FindObjectOfType<ActionOpenScene>().Execute();
		EngineHost.Frame();
		Assert.Equal("Story", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Level-1-2-3", GameModule.SinglePlayer, 1, "2", "3")]
	[InlineData("Level2P-1-3-7", GameModule.TwoPlayers, 1, "3", "7")]
	[InlineData("LevelEx-2-1-S2", GameModule.Extra, 2, "1", "S2")]
	public void LevelNamesAndKeysFollowTheModule(string name, GameModule module, int chapter, string group, string level)
	{
		// The prefix gives the module and the rest the chapter, group and level: "Level2P-1-3-7"
		// is TwoPlayers, chapter 1, group "3", level "7"; group and level stay strings, as "S2"
		// shows.
		LevelKey key = GameRules.Names.GetLevelKey(name);
		Assert.Equal((module, chapter, group, level), (key.module, key.chapterID, key.groupID, key.levelID));
		Assert.Equal(name, GameRules.Names.GetLevelName(key));
		Assert.Equal(module, SceneManager.GetModuleFromLevelName(name));
		// A scene name that is not a level name, such as the main menu's, makes GetLevelKey throw
		// UnityException.
		Assert.Throws<UnityException>(() => GameRules.Names.GetLevelKey(GameRules.MainMenuScene));
	}
}
