/*
 * Tests for pause, resume, retry, exit and next level in the level scene, through the GUI rects of
 * the menus or touch buttons over a TOUCH_MONITOR. They check the time scale, the chronometer,
 * which of the Menu and Paused screens is enabled, and the loaded scene. They also check the stars
 * saved for level 1-1-1. RunUntil waits for scene changes before the scene name is read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Pause, results and HUD in the level scene of LevelPlayTests (LevelScene).</summary>
public class PauseResultsTests : GameTestBase
{
	/// <summary>
	/// Runs the intro, then throttles for 2 frames with a 5-unit head move and 60 more frames. This
	/// gives about a second of play before the throttle is released.
	/// </summary>
	static void StartDriving()
	{
		Assert.True(LevelScene.RunIntro());
		LevelScene.Throttle(true);
		EngineHost.Frames(2);
		LevelScene.Head.transform.position += new Vector3(5, 0, 0);
		EngineHost.Frames(60);
		LevelScene.Throttle(false);
	}

	[Fact]
	public void ThePauseButtonPausesAndThePauseMenuResumes()
	{
		LevelScene.Load(extra: () =>
		{
			GameObject button = new GameObject("PauseButton");
			// A 1000×1000 collider, so the touch at screen point (400, 240) lands on it.
			button.AddComponent<Collider>().size = new Vector3(1000, 1000, 1);
			button.AddComponent<PauseButton>().phaseFiltered = TouchPhase.Began;
			new GameObject("TouchMonitor").AddComponent<TOUCH_MONITOR>();
		});
		StartDriving();

		// The touch begins for one frame and is then cleared; three seconds then pass while
		// paused.
		EngineHost.SetTouches(new Touch { position = new Vector2(400, 240), phase = TouchPhase.Began });
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.Frames(3 * 60);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(LevelScene.Controller.chronometer.IsPaused());
		Assert.True(LevelScene.Paused.enabled);
		Assert.False(LevelScene.Menu.enabled);

		LevelScene.Click(LevelScene.Paused.buttonSizeApparent_Resume);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(LevelScene.Controller.chronometer.IsRunning());
		Assert.False(LevelScene.Paused.enabled);
		Assert.True(LevelScene.Menu.enabled);

		LevelScene.DriveToFinish(1f);
		// About a second before the pause plus the 1 s drive gives roughly 2 s. The three paused
		// seconds are not counted.
		Assert.InRange(LevelScene.Controller.levelDetails.objective1.completeTime, 1.9f, 2.2f);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ThePauseMenuTriesAgainOrGoesBack(bool tryAgain)
	{
		LevelScene.Load();
		StartDriving();
		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		Assert.Equal(0f, Time.timeScale);
		EngineHost.Frames(30);

		// Try Again reloads this level with the HUD menu on and time running, while Exit ends in
		// the main menu scene.
		LevelScene.Click(tryAgain ? LevelScene.Paused.buttonSizeApparent_TryAgain : LevelScene.Paused.buttonSizeApparent_Exit);
		if (tryAgain)
		{
			EngineHost.Frames(3);
			Assert.Equal(LevelScene.Name, Application.loadedLevelName);
			Assert.True(LevelScene.Menu.enabled);
			Assert.Equal(1f, Time.timeScale);
		}
		else
		{
			Assert.True(RunUntil(() => Application.loadedLevelName == GameRules.MainMenuScene, 1f));
		}
	}

	/// <summary>
	/// Rows give the results button, whether Level-1-1-2 is registered, and the expected scene.
	/// Next Level with no next level stays here and saves no stars. Every other row saves the
	/// level's 2 completed objectives.
	/// </summary>
	[Theory]
	[InlineData("TryAgain", false, LevelScene.Name)]
	[InlineData("Exit", false, "MainMenus")]
	[InlineData("NextLevel", true, "Level-1-1-2")]
	[InlineData("NextLevel", false, LevelScene.Name)]
	public void TheResultsMenuSavesAndLeaves(string button, bool nextLevelExists, string scene)
	{
		if (nextLevelExists)
			LevelScene.Register("Level-1-1-2");
		LevelScene.Load();
		Assert.True(LevelScene.RunIntro());
		LevelScene.DriveToFinish(2f);
		Rect rect = button == "TryAgain" ? LevelScene.Menu.buttonSizeApparent_TryAgain
			: button == "Exit" ? LevelScene.Menu.buttonSizeApparent_Exit : LevelScene.Menu.buttonSizeApparent_NextLevel;
		// A click right at the finish leaves the level finished. The same rect clicked again after
		// 5 seconds of frames changes the scene.
		LevelScene.Click(rect);
		Assert.True(GameFlags.levelFinished);

		EngineHost.Frames(5 * 60);
		LevelScene.Click(rect);
		// Waits until the target scene is loaded and the old LevelController is gone.
		RunUntil(() => Application.loadedLevelName == scene && GameFlags.LevelController == null, 1f);
		EngineHost.Frames(2);
		Assert.Equal(scene, Application.loadedLevelName);
		GameData.LoadData();
		int stars = GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, "1", "1").getObjectivesCompletedCount();
		Assert.Equal(button == "NextLevel" && !nextLevelExists ? 0 : 2, stars);
	}

	/// <summary>
	/// Either flag stops time on impact; only eventPause also opens the pause menu.
	/// </summary>
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void ThePauseActionRequestsThePauseOrStopsTime(bool eventPause, bool manipulateTimeScale)
	{
		Collider2D wall = null;
		LevelScene.Load(extra: () =>
		{
			wall = new GameObject("Wall").AddComponent<CircleCollider2D>();
			PauseGameAction action = wall.gameObject.AddComponent<PauseGameAction>();
			action.eventPause = eventPause;
			action.manipulateTimeScale = manipulateTimeScale;
			wall.gameObject.AddComponent<OnImpactTrigger>().actionList.Add(action);
		});
		StartDriving();

		// A hit of the head on the wall runs the OnImpactTrigger's PauseGameAction.
		EngineHost.CollisionEnter(wall, LevelScene.Head, new Vector2(5, 0), Vector2.zero);
		EngineHost.Frames(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(eventPause, LevelScene.Paused.enabled);
	}

	[Fact]
	public void AnimatedWidgetsRunInRealTimeWhilePaused()
	{
		GUIAnimated star = null;
		GUI_PiscaPiscaEffect blink = null;
		EngineHost.Build(() =>
		{
			star = new GameObject("Star").AddComponent<GUIAnimated>();
			for (int i = 0; i < 3; i++)
				star.textures.Add(LevelScene.Tex());
			star.interval = 0.1f;
			star.looping = true;
			// Three textures at 0.1 s with loopingMaxCount 1 are expected to play twice through
			// while paused, then switch off.
			star.loopingMaxCount = 1;
			blink = new GameObject("Blink").AddComponent<GUI_PiscaPiscaEffect>();
			blink.texture = LevelScene.Tex();
			blink.interval = 0.5f;
		});
		EngineHost.Frame();
		Assert.False(star.enabled);
		star.Animate();
		GameFlags.PauseGame();

		List<int> shown = new List<int>();
		// Records each change of texture index over 60 frames, so a repeat shows only at a change.
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame();
			if (star.enabled && (shown.Count == 0 || shown[shown.Count - 1] != star.DEBUG_textureIndex))
				shown.Add(star.DEBUG_textureIndex);
		}
		Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, shown);
		Assert.False(star.enabled);
		Assert.False(blink.isVisibleNow);
	}

	/// <summary>
	/// Resume is tested from the pause menu. Try Again and Next Level are tested from the results
	/// after a 1 s drive.
	/// </summary>
	[Theory]
	[InlineData("Resume", LevelScene.Name)]
	[InlineData("TryAgain", LevelScene.Name)]
	[InlineData("NextLevel", "Level-1-1-2")]
	public void TouchButtonsResumeRetryOrGoOn(string kind, string scene)
	{
		LevelScene.Register("Level-1-1-2");
		LevelScene.Load(extra: () =>
		{
			GameObject go = new GameObject(kind + "Button");
			go.AddComponent<Collider>().size = new Vector3(1000, 1000, 1);
			TouchablePhaseFiltered button = kind == "Resume" ? go.AddComponent<ResumeButton>()
				: kind == "TryAgain" ? (TouchablePhaseFiltered)go.AddComponent<TryAgainButton>() : go.AddComponent<NextLevelButton>();
			button.phaseFiltered = TouchPhase.Began;
			new GameObject("TouchMonitor").AddComponent<TOUCH_MONITOR>();
		});
		StartDriving();
		if (kind == "Resume")
			LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		else
			LevelScene.DriveToFinish(1f);
		Assert.Equal(kind == "Resume", LevelScene.Paused.enabled);

		EngineHost.SetTouches(new Touch { position = new Vector2(400, 240), phase = TouchPhase.Began });
		EngineHost.Frame();
		EngineHost.SetTouches();
		// Waits for the scene with a live LevelController, since a resume or retry stays in or
		// reloads this scene.
		RunUntil(() => Application.loadedLevelName == scene && GameFlags.LevelController != null, 1f);
		EngineHost.Frames(2);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		GameData.LoadData();
		int stars = GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, "1", "1").getObjectivesCompletedCount();
		// Resuming saves nothing, while finishing before a retry or next level saves 2 stars.
		Assert.Equal(kind == "Resume" ? 0 : 2, stars);
		if (kind == "Resume")
			Assert.False(LevelScene.Paused.enabled);
	}
}
