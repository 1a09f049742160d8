/*
 * Tests of the menus that pick chapters and levels: the chapters menu's level buttons, saved
 * stars, the continue and play buttons, the chapters camera and arrows, the menu GUIs and the back
 * key. Each test registers scenes with EngineHost as factories that build their objects on load.
 * It writes saved score or the last level played through GameData before loading a scene with Go.
 * It then drives input through MenuInput or EngineHost and asserts on Application.loadedLevelName
 * or on the objects' state. The constructor registers the loader and main menu scenes that every
 * test shares.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Counts OnEnable calls of its object.</summary>
public class EnableCounter : MonoBehaviour
{
	/// <summary>
	/// Starts at 0 on a new component; the chapters camera test expects exactly 1 once the scene
	/// has started.
	/// </summary>
	public int enables;

	void OnEnable()
	{
		enables++;
	}
}

public class LevelSelectionTests : GameTestBase
{
	public LevelSelectionTests()
	{
		MenuInput.NextStart();
		// GameGlobalValues.LastMenu.Chapters is a nested type and is not in the base class's list
		// of reset types, so its static initializer is handled here.
		typeof(GameGlobalValues.LastMenu.Chapters).TypeInitializer.Invoke(null, null);
		MenuInput.RegisterLoader();
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("Main"));
	}

	/// <summary>
	/// Each scene only builds an empty object named after the scene, which is enough for tests that
	/// check loadedLevelName; each lambda captures its own name because a foreach variable is fresh
	/// on every pass.
	/// </summary>
	static void Register(params string[] scenes)
	{
		foreach (string name in scenes)
		{
			EngineHost.RegisterScene(name, () => new GameObject(name));
		}
	}

	/// <summary>
	/// Fails the test at once if the load call returns false, then runs three frames before the
	/// test looks at the new scene.
	/// </summary>
	static void Go(string scene)
	{
		Assert.True(SceneManager.LoadScene(scene));
		EngineHost.Frames(3);
	}

	/// <summary>Saved stars of chapter 1's levels, read back as at the next start.</summary>
	static void SavedStars(params (string group, string level, int stars)[] levels)
	{
		// For each tuple, objectives 0 to stars-1 of that level are marked completed; for example
		// ("1", "4", 3) completes objectives 0, 1 and 2, and a count of 0 leaves the level info
		// untouched.
		foreach (var l in levels)
		{
			LevelInfo info = GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, l.group, l.level);
			for (int i = 0; i < l.stars; i++)
				info.UpdateObjectiveInfo(new ObjectiveInfo(i) { completed = true });
		}
		GameData.SavePlayerScore();
		MenuInput.NextStart();
	}

	static void LastLevelPlayed(int chapter, string group, string level)
	{
		// Replaces the whole single-player key, so any earlier chapter, group or level is dropped
		// before saving.
		GameData.lastLevel.levelKey1P = new LevelKey(GameModule.SinglePlayer) { chapterID = chapter, groupID = group, levelID = level };
		GameData.SaveLastLevel();
		MenuInput.NextStart();
	}

	/// <summary>The "ChaptersMenu" scene: chapter 1, group "1" with level buttons at x = 0, 1.5, 3 ...,
	/// its level camera (the worker the buttons wait for), the coming-soon advise and the score refresh.</summary>
	static void RegisterChaptersMenu(params string[] levelIDs)
	{
		EngineHost.RegisterScene(GameRules.ChaptersMenuScene, () =>
		{
			MenuInput.TouchRig(TouchableGroup.Menu);
			ChapterLevels chapter = new GameObject("Chapter1").AddComponent<ChapterLevels>();
			chapter.chapterID = 1;
			chapter.module = GameModule.SinglePlayer;
			GameObject advise = new GameObject("ComingSoon");
			advise.AddComponent<SpriteRenderer>();
			chapter.comingSoonAdvise = advise.AddComponent<ShowAdvise>();
			MenuLevels group = new GameObject("Group1").AddComponent<MenuLevels>();
			group.transform.parent = chapter.transform;
			group.groupID = "1";
			group.chapter = chapter;
			chapter.levelGroups.Add(group);
			for (int i = 0; i < levelIDs.Length; i++)
			{
				// Buttons sit 1.5 apart on x, so a tap at 1.5 hits the second button in levelIDs
				// and a tap at 0 hits the first.
				LevelButton button = MenuInput.Touchable<LevelButton>(1.5f * i, 0, group.transform);
				button.name = "Level" + levelIDs[i];
				button.levelID = levelIDs[i];
				button.gameObject.AddComponent<SpriteRenderer>();
				button.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
				button.levelDependentFirst = 1;
				button.levelDependentLast = 4;
				// Only the button with ID "S2" is always liberated; the others depend on levels 1
				// to 4 of the group.
				button.alwaysLiberated = levelIDs[i] == "S2";
				group.buttonsRow1.Add(button);
			}
			CameraMenuChapter1 levelCamera = new GameObject("LevelCamera").AddComponent<CameraMenuChapter1>();
			levelCamera.gameObject.AddComponent<Rigidbody2D>();
			levelCamera.followObjects.Add(group.gameObject);
			levelCamera.levels = chapter;
			levelCamera.focusOnButton = new GameObject("Focus");
			chapter.waitThisWorker = levelCamera;
			new GameObject("Refresh").AddComponent<PlayerScoreRefresh>().Groups = new List<MenuLevels> { group };
		});
	}

	/// <summary>
	/// Returns the index of the sprite shown by the level's button within its five sprites, or -1
	/// if none of them is shown.
	/// </summary>
	static int State(string levelID)
	{
		LevelButton button = GameObject.Find("Level" + levelID).GetComponent<LevelButton>();
		return Array.IndexOf(button.sprites, button.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void FirstLevelTapOpensItsSceneThroughTheLoader()
	{
		RegisterChaptersMenu("1", "2");
		Register("Level-1-1-1", "Level-1-1-2");
		Go(GameRules.ChaptersMenuScene);

		// Level 2 has no saved stars here, so this tap is expected to leave the chapters menu
		// loaded.
		MenuInput.Tap(1.5f);
		EngineHost.Frames(30);
		Assert.Equal(GameRules.ChaptersMenuScene, Application.loadedLevelName);

		CameraMenuChapter1 levelCamera = GameObject.Find("LevelCamera").GetComponent<CameraMenuChapter1>();
		MenuInput.Tap(0);
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-1", 1f));

		// The camera reference is kept from the chapters menu, and the assertion reads it after
		// the level scene has loaded.
		PresentationEvents.Trigger_OnMenusEnable(false);
		Assert.True(levelCamera.menuEnable);
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(3, 1)]
	public void LevelsAreOpenOrLockedWithTheirStarsFromTheSavedScore(int starsOfLevel4, int expectedS1)
	{
		RegisterChaptersMenu("1", "2", "3", "4", "5", "6", "S1", "S2");
		SavedStars(("1", "1", 3), ("1", "2", 3), ("1", "3", 3), ("1", "4", starsOfLevel4), ("2", "1", 2));
		Go(GameRules.ChaptersMenuScene);

		// Levels 1 to 3, with three stars each, expect index 4 and level 4 its stars plus one;
		// level 5 expects 1 and level 6 expects 0; S2, always liberated, expects 1; S1 expects the
		// row's value, 1 only when level 4 has 3 stars. The stars of group "2" belong to no button
		// of this menu.
		Assert.Equal(new[] { 4, 4, 4, starsOfLevel4 + 1, 1, 0, expectedS1, 1 },
			new[] { State("1"), State("2"), State("3"), State("4"), State("5"), State("6"), State("S1"), State("S2") });
	}

	[Fact]
	public void OpenLevelWithoutSceneShowsComingSoonAndNoTapCountsWhileMenusAreOff()
	{
		RegisterChaptersMenu("1", "2");
		// One star on level 1 is set so that level 2 counts as open, but only level 1's scene is
		// registered, so tapping level 2 brings up the coming-soon advise.
		SavedStars(("1", "1", 1));
		Register("Level-1-1-1");
		Go(GameRules.ChaptersMenuScene);
		Renderer advise = GameObject.Find("ComingSoon").GetComponent<Renderer>();
		Assert.False(advise.enabled);

		MenuInput.Tap(1.5f);
		Assert.True(advise.enabled);
		Assert.Equal(GameRules.ChaptersMenuScene, Application.loadedLevelName);

		// With menus switched off, a tap on level 1, whose scene does exist, must still not change
		// scenes.
		PresentationEvents.Trigger_OnMenusEnable(false);
		MenuInput.Tap(0);
		EngineHost.Frames(30);
		Assert.Equal(GameRules.ChaptersMenuScene, Application.loadedLevelName);
	}

	[Fact]
	public void LevelCameraFocusesTheLastLevelPlayedAndOpensTheSelectionOnOk()
	{
		RegisterChaptersMenu("1", "2", "3");
		SavedStars(("1", "1", 1), ("1", "2", 1));
		LastLevelPlayed(1, "1", "2");
		Register("Level-1-1-3");
		Go(GameRules.ChaptersMenuScene);
		// Level 2 was saved as the last level played, so the focus object starts on its button.
		Assert.Equal(GameObject.Find("Level2").transform.position, GameObject.Find("Focus").transform.position);

		EngineHost.Frames(30);
		// The axis is held for a single frame and then cleared, which moves the focus exactly one
		// button to the right.
		EngineHost.SetAxis("navegateH", 1);
		EngineHost.Frame();
		EngineHost.SetAxis("navegateH", 0);
		Assert.Equal(GameObject.Find("Level3").transform.position, GameObject.Find("Focus").transform.position);

		EngineHost.SetButton("ok", true);
		EngineHost.Frame();
		EngineHost.SetButton("ok", false);
		EngineHost.Frame();
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-3", 1f));
	}

	[Fact]
	public void LevelClickMonitorOpensAnOpenLevelOnMouseRelease()
	{
		RegisterChaptersMenu("1", "2", "3");
		SavedStars(("1", "1", 1));
		Register("Level-1-1-1");
		Go(GameRules.ChaptersMenuScene);
		LevelClickMonitor monitor = new GameObject("Clicks").AddComponent<LevelClickMonitor>();
		ChapterLevels chapter = UnityEngine.Object.FindObjectOfType<ChapterLevels>();
		monitor.waitThisWorker = chapter.waitThisWorker;
		monitor.commingSoonAdvise = chapter.comingSoonAdvise;
		GUI_GROUPSMENU groupsGui = new GameObject("GroupsGui").AddComponent<GUI_GROUPSMENU>();
		groupsGui.textureExit = new Texture2D(1, 1);
		monitor.DisableOnLoadLevel = groupsGui;
		foreach (LevelButton button in UnityEngine.Object.FindObjectsOfType<LevelButton>())
			button.gameObject.AddComponent<CircleCollider2D>();
		EngineHost.Frames(2);

		// Level 3 has neither a star of its own nor a starred level before it, so this click
		// leaves the groups GUI enabled.
		MenuInput.MouseClick(3);
		Assert.True(groupsGui.enabled);
		MenuInput.MouseClick(1.5f);
		Assert.True(chapter.comingSoonAdvise.GetComponent<Renderer>().enabled);
		Assert.True(groupsGui.enabled);

		MenuInput.MouseClick(0);
		Assert.False(groupsGui.enabled);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-1", 1f));
	}

	[Theory]
	[InlineData(ChapterButton.ShowRecordStyleEnum.Style1Total, "3/3")]
	[InlineData(ChapterButton.ShowRecordStyleEnum.Style2Percent, "100%")]
	public void ChapterButtonShowsTheChapterShareOfStarsAndOpensTheChapterOnATap(ChapterButton.ShowRecordStyleEnum style, string expected)
	{
		SavedStars(("1", "1", 3));
		// The scene name comes from GetChapterSceneName, and the final assertion expects it to be
		// "Chapter1".
		Register("Chapter1");
		EngineHost.RegisterScene(GameRules.ChaptersMenuScene, () =>
		{
			MenuInput.TouchRig();
			ChapterButton button = MenuInput.Touchable<ChapterButton>(0);
			button.chapterID = 1;
			button.customMaxPoints = 3;
			button.showRecordStyle = style;
			button.textPoints = button.gameObject.AddComponent<TextMesh>();
			ActionOpenScene open = button.gameObject.AddComponent<ActionOpenScene>();
			open.levelName = button.GetChapterSceneName();
			button.actions.Add(open);
		});
		Go(GameRules.ChaptersMenuScene);
		// With customMaxPoints 3 and three saved stars, the total style shows "3/3" and the
		// percent style shows "100%".
		Assert.Equal(expected, UnityEngine.Object.FindObjectOfType<TextMesh>().text);

		MenuInput.Tap(0);
		Assert.Equal("Chapter1", Application.loadedLevelName);
	}

	[Fact]
	public void ChaptersCameraStartsOnTheLastChapterPlayedAndArrowsMoveIt()
	{
		LastLevelPlayed(2, "1", "1");
		EngineHost.RegisterScene(GameRules.ChaptersMenuScene, () =>
		{
			ChaptersMenuCamera camera = new GameObject("ChaptersCamera").AddComponent<ChaptersMenuCamera>();
			camera.gameObject.AddComponent<Rigidbody2D>();
			for (int id = 1; id <= 2; id++)
			{
				camera.chapterIDs.Add(id);
				camera.followObjects.Add(new GameObject("Chapter" + id));
				camera.activateOnChange.Add(new GameObject("Show" + id));
				camera.activateOnChange[id - 1].AddComponent<EnableCounter>();
			}
			NextPreviousControl arrows = new GameObject("Arrows").AddComponent<NextPreviousControl>();
			arrows.menuCamera = camera;
			arrows.textureNext = new Texture2D(1, 1);
			arrows.texturePrevious = new Texture2D(1, 1);
			arrows.rectPreviousApparent = new Rect(0, 200, 50, 80);
			arrows.rectNextApparent = new Rect(750, 200, 50, 80);
		});
		Go(GameRules.ChaptersMenuScene);
		EngineHost.Frames(10);
		GameObject show2 = GameObject.Find("Show2");
		// GameObject.Find skips inactive objects, so a null result means chapter 1's object is not
		// active while chapter 2 is shown.
		Assert.Null(GameObject.Find("Show1"));
		Assert.Equal(1, show2.GetComponent<EnableCounter>().enables);

		// (775, 240) falls in the next arrow's rect (750..800, 200..280); chapter 2 is already the
		// last one, so chapter 2's object stays active.
		MenuInput.Click(775, 240);
		EngineHost.Frame();
		Assert.True(show2.activeSelf);
		MenuInput.Click(25, 240);
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("Show1"));
		Assert.False(show2.activeSelf);

		// After leaving for the main menu and coming back, chapter 1 is still the one shown rather
		// than the last chapter played.
		Go(GameRules.MainMenuScene);
		Go(GameRules.ChaptersMenuScene);
		Assert.NotNull(GameObject.Find("Show1"));
	}

	[Theory]
	[InlineData("2", 1, "Level-1-1-2", "2")]
	[InlineData("4", 3, "Level-1-1-S1", "I")]
	[InlineData("S3", 3, "Level-1-2-1", "13")]
	[InlineData("5", 1, null, null)]
	[InlineData(null, 0, null, null)]
	public void ContinueTakesThePlayerOnFromTheLastLevelPlayed(string lastLevel, int stars, string expectedScene, string shownLevel)
	{
		if (lastLevel != null)
		{
			SavedStars(("1", lastLevel, stars));
			LastLevelPlayed(1, "1", lastLevel);
		}
		if (expectedScene != null)
			Register(expectedScene);
		EngineHost.RegisterScene(GameRules.MainMenuScene, () =>
		{
			MenuInput.TouchRig();
			OnTouchActions button = MenuInput.Touchable<OnTouchActions>(0);
			ContinuePlayingAction action = button.gameObject.AddComponent<ContinuePlayingAction>();
			action.textShowChapter = new GameObject("Chapter").AddComponent<TextMesh>();
			action.textShowLevel = new GameObject("Level").AddComponent<TextMesh>();
			button.actions.Add(action);
		});
		Go(GameRules.MainMenuScene);

		GameObject shown = GameObject.Find("OnTouchActions");
		// GameObject.Find returns only active objects, so the button must be visible exactly when
		// the row expects a scene to open.
		Assert.Equal(expectedScene != null, shown != null);
		if (expectedScene == null)
			return;
		Assert.Equal(("1", shownLevel), (GameObject.Find("Chapter").GetComponent<TextMesh>().text, GameObject.Find("Level").GetComponent<TextMesh>().text));
		EngineHost.Frames(30);
		MenuInput.Tap(0);
		Assert.True(RunUntil(() => Application.loadedLevelName == expectedScene, 1f));
	}

	[Fact]
	public void PlayButtonPicksTheNextLevelOnTheFirstTouchAndOpensItOnTheSecond()
	{
		SavedStars(("1", "1", 3));
		LastLevelPlayed(1, "1", "1");
		Register("Level-1-1-2");
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("Play").AddComponent<PlayButton>());
		Go(GameRules.MainMenuScene);
		PlayButton play = UnityEngine.Object.FindObjectOfType<PlayButton>();
		EngineHost.Frames(30);

		// The first Execute followed by 40 frames must leave the main menu loaded; only the second
		// Execute opens the level.
		play.Execute();
		EngineHost.Frames(40);
		Assert.Equal(GameRules.MainMenuScene, Application.loadedLevelName);
		play.Execute();
		Assert.True(RunUntil(() => Application.loadedLevelName == "Level-1-1-2", 1f));
	}

	/// <summary>
	/// Both GUIs get an exit action that opens the main menu; only the groups GUI gets the story
	/// scene name, and the "Story" scene is registered for it.
	/// </summary>
	static void MenuGuiScene(bool chapters)
	{
		EngineHost.RegisterScene("Menu", () =>
		{
			if (chapters)
			{
				GUI_CHAPTERSMENU gui = new GameObject("Gui").AddComponent<GUI_CHAPTERSMENU>();
				gui.textureExit = gui.textureOptions = new Texture2D(1, 1);
				gui.onExitActions.Add(gui.gameObject.AddComponent<ActionOpenScene>());
				((ActionOpenScene)gui.onExitActions[0]).levelName = GameRules.MainMenuScene;
			}
			else
			{
				GUI_GROUPSMENU gui = new GameObject("Gui").AddComponent<GUI_GROUPSMENU>();
				gui.textureExit = new Texture2D(1, 1);
				gui.storyLevelName = "Story";
				gui.onExitActions.Add(gui.gameObject.AddComponent<ActionOpenScene>());
				((ActionOpenScene)gui.onExitActions[0]).levelName = GameRules.MainMenuScene;
			}
		});
		Register("Story");
	}

	[Theory]
	[InlineData(true, 45, 435, "MainMenus")]
	[InlineData(true, 755, 435, "OptionsMenu")]
	[InlineData(false, 45, 435, "MainMenus")]
	[InlineData(false, 755, 435, "OptionsMenu")]
	[InlineData(false, 45, 45, "Story")]
	public void MenuButtonsOpenTheirScenes(bool chapters, float x, float y, string expected)
	{
		MenuGuiScene(chapters);
		Register(GameRules.OptionsScene);
		// The options button is expected to be shown only when this flag is set, so it is set
		// before the scene loads.
		GameFlags.MenuOptionsVisible = true;
		Go("Menu");

		MenuInput.Click(x, y);
		Assert.Equal(expected, Application.loadedLevelName);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BackKeyHeldLeavesOnlyOneScene(bool chapters)
	{
		MenuGuiScene(chapters);
		EngineHost.RegisterScene("Level-1-1-1", () =>
		{
			BackButtonReturnScene back = new GameObject("Back").AddComponent<BackButtonReturnScene>();
			back.onlyDefault = true;
			back.BackLevelNameDefault = "Menu";
		});
		Go("Level-1-1-1");

		// Escape held for four frames must step back only one scene, to "Menu"; a separate press
		// is needed to reach the main menu.
		MenuInput.Press(KeyCode.Escape, 4);
		Assert.Equal("Menu", Application.loadedLevelName);
		MenuInput.Press(KeyCode.Escape);
		Assert.Equal(GameRules.MainMenuScene, Application.loadedLevelName);
	}
}
