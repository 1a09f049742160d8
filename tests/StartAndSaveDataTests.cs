/*
 * Tests GameData's save files across simulated program restarts. Each test writes state through
 * GameData's Save methods, reruns GameData's static initializer to drop what is held in memory,
 * and then reads the state back. The first test also drives the splash scene chain, in which a
 * pending level score is merged into the saved score before the main menu opens. The others check
 * that every file round-trips and is not stored as plain XML, and that an unreadable file falls
 * back to defaults and is written again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TelleVia.Data;
using UnityEngine;
using Xunit;

public class StartAndSaveDataTests : GameTestBase
{
	/// <summary>
	/// Builds a level key for the given module; the tests compare its fields one by one, such as
	/// groupID, so each field is set explicitly.
	/// </summary>
	private static LevelKey Key(GameModule module, int chapter, string group, string level)
	{
		return new LevelKey(module) { chapterID = chapter, groupID = group, levelID = level };
	}

	/// <summary>
	/// Each value in found becomes a FindableItem with that id; with no values the objective has no
	/// findable items.
	/// </summary>
	private static ObjectiveInfo Objective(int id, bool completed, float time, params int[] found)
	{
		ObjectiveInfo info = new ObjectiveInfo(id) { completed = completed, time = time };
		info.FindableItems.AddRange(found.Select(f => new FindableItem { id = f }));
		return info;
	}

	/// <summary>A new start of the program: GameData's static state as at process start.</summary>
	private static void Restart()
	{
		// Rerunning the static initializer resets GameData's statics, so the assertions that
		// follow see only what was written to disk.
		RunTypeInitializer(typeof(GameData));
	}

	[Fact]
	public void StartRunsTheTimedStepsMergesThePendingScoreAndOpensTheMainMenu()
	{
		// Saved: objective 0 done in 40 s. Pending, as LevelController.SaveScoreTemp leaves it:
		// objective 0 failed in 30 s, objective 1 done.
		LevelKey key = Key(GameModule.SinglePlayer, 1, "1", "2");
		GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(key).UpdateObjectiveInfo(Objective(0, true, 40f));
		GameData.SavePlayerScore();
		LevelScoreTemp temp = GameData.LevelScoreTemp;
		temp.levelKey = key;
		temp.levelInfo = new LevelInfo(key.levelID);
		// The pending score fails objective 0, which the saved score has completed, so the merge
		// below shows which of the two values wins.
		temp.levelInfo.UpdateObjectiveInfo(Objective(0, false, 30f));
		temp.levelInfo.UpdateObjectiveInfo(Objective(1, true, 35f));
		GameData.SaveLevelScoreTemp();
		// Saved so that SetFPSFromConfig has a non-default value to read back after the restart.
		GameData.PlayerOptions.quality.FPS = 30;
		GameData.SavePlayerOptions();
		Restart();

		GameObject shownAtStep1 = null;
		EngineHost.RegisterScene("Splash1Brief", () => new GameObject("Splash").AddComponent<Splash1Brief>());
		EngineHost.RegisterScene("Splash2Logo", () => new GameObject("Logo").AddComponent<SplashLogo>());
		EngineHost.RegisterScene("SplashGame", () =>
		{
			GameObject splash = new GameObject("SplashLogic");
			splash.AddComponent<SetFPSFromConfig>();
			SplashLogic logic = splash.AddComponent<SplashLogic>();
			// Starts inactive so that its activation marks the moment SplashLogic reaches step 1.
			shownAtStep1 = new GameObject("Loading");
			shownAtStep1.SetActive(false);
			logic.step1ActivateObjects.Add(shownAtStep1);
		});
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("MainMenu"));
		EngineHost.LoadScene("Splash1Brief");

		Assert.True(RunUntil(() => Application.loadedLevelName == "SplashGame"));
		float start = Time.realtimeSinceStartup;
		Assert.Equal(30, Application.targetFrameRate); // SetFPSFromConfig, in Awake
		Assert.Equal("player@mail.example", GameGlobalValues.playerAccount);
		Assert.True(RunUntil(() => shownAtStep1.activeSelf));
		// At step 1 the pending score is still in place; the merge has not happened yet.
		Assert.Equal(key.levelID, GameData.LevelScoreTemp.levelKey.levelID);
		// Within one more second the merge runs and clears the pending key.
		Assert.True(RunUntil(() => GameData.LevelScoreTemp.levelKey == null, 1f));
		Assert.True(RunUntil(() => Application.loadedLevelName == GameRules.MainMenuScene));
		// Measured from the moment SplashGame loaded, so the time spent in the two earlier splash
		// scenes is not counted.
		Assert.InRange(Time.realtimeSinceStartup - start, 3.5f, 3.6f);

		Restart();
		LevelInfo saved = GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(key);
		// Worked merge: objective 0 keeps completed = true from the saved score even though the
		// pending run failed, and takes the pending 30 s over the saved 40 s; objective 1 comes
		// only from the pending score.
		Assert.Equal(new[] { true, true }, saved.objectives.Select(o => o.completed));
		Assert.Equal(new[] { 30f, 35f }, saved.objectives.Select(o => o.time));
		Assert.Null(GameData.LevelScoreTemp.levelKey);
		Assert.Null(GameData.LevelScoreTemp.levelInfo);
	}

	[Fact]
	public void EverySaveFileLoadsBackAndTheEncryptedOnesAreNotPlainText()
	{
		LevelKey key = Key(GameModule.TwoPlayers, 2, "3", "7");
		GameModule[] modules = { GameModule.SinglePlayer, GameModule.TwoPlayers, GameModule.Extra };
		foreach (GameModule module in modules)
		{
			// The objective id is the module's numeric value, so a file read back under the wrong
			// module fails the check at 284.
			GameData.playerScoreFor(module).getLevelInfo(key).UpdateObjectiveInfo(Objective((int)module, true, 12.5f, 4));
			GameData.SavePlayerScore(module);
			// The part version is the module's name, which makes each module's parts file
			// distinguishable.
			GameData.partsAvaiableFor(module).SetPartAvailable(key, VehicleModelID.Pickup, new AvailablePartInfo(PartType.WheelB, module.ToString(), 23070));
			GameData.SavePartsAvaiable(module);
		}
		GameData.LevelScoreTemp.levelKey = key;
		GameData.LevelScoreTemp.levelInfo = new LevelInfo("7");
		GameData.LevelScoreTemp.levelInfo.UpdateObjectiveInfo(Objective(2, true, 8f));
		GameData.SaveLevelScoreTemp();
		GameData.lastLevel.lastModule = GameModule.TwoPlayers;
		GameData.lastLevel.levelKey2P = key;
		GameData.SaveLastLevel();
		GameData.playerItems.Set(new PlayerItems.ItemInfo { itemID = "module2", quantity = 1 });
		GameData.SavePlayerItems();
		// Only the master volume is changed; music is left at its default, which the check at 293
		// expects to be 1.
		GameData.PlayerOptions.volume.Master = 0f;
		GameData.PlayerOptions.quality.FPS = 30;
		GameData.SavePlayerOptions();
		GameData.sceneLoaded.Insert("Help");
		GameData.SaveSceneLoaded();
		GameData.alreadyDone.Set("OPEN_DONATE_SCENE");
		GameData.SaveAlreadyList();

		Restart();
		GameData.LoadData();
		Assert.True(GameData.isLoaded);
		foreach (GameModule module in modules)
		{
			ObjectiveInfo objective = GameData.playerScoreFor(module).getChapterInfo(2).levels.Single().objectives.Single();
			Assert.Equal(((int)module, true, 12.5f, 4), (objective.objectiveID, objective.completed, objective.time, objective.FindableItems.Single().id));
			AvailablePartInfo part = GameData.partsAvaiableFor(module).parts.Single();
			Assert.Equal((VehicleModelID.Pickup, PartType.WheelB, module.ToString(), 23070), (part.modelID, part.partType, part.partVersion, part.numericKey));
			// The new-parts key joins model, part type and version, e.g. "PickupWheelB" + "Extra"
			// gives "PickupWheelBExtra".
			Assert.True(GameData.partsAvaiableFor(module).newPartsAvaiable.HasPart("PickupWheelB" + module));
		}
		Assert.Equal("3", GameData.LevelScoreTemp.levelKey.groupID);
		Assert.True(GameData.LevelScoreTemp.levelInfo.getObjectiveInfo(2).completed);
		Assert.Equal(GameModule.TwoPlayers, GameData.lastLevel.GetLastLevelPlayed().module);
		Assert.Equal(1, GameData.playerItems.Get("module2").quantity);
		Assert.Equal((0f, 1f, 30), (GameData.PlayerOptions.volume.Master, GameData.PlayerOptions.volume.Music, GameData.PlayerOptions.quality.FPS));
		Assert.True(GameData.sceneLoaded.Has("Help"));
		Assert.True(GameData.alreadyDone.Has("OPEN_DONATE_SCENE"));

		string[] datFiles = Directory.GetFiles(DataDir, "*.dat");
		// Exactly nine .dat files are expected in the data folder.
		Assert.Equal(9, datFiles.Length);
		foreach (string file in datFiles)
		{
			// Latin1 maps every byte to one character, so any byte content can be searched without
			// a decoding failure.
			string bytesAsText = Encoding.Latin1.GetString(File.ReadAllBytes(file));
			Assert.DoesNotContain(new[] { "<?xml", "xmlns", "chapters", "levelKey", "parts", "items" }, word => bytesAsText.Contains(word));
		}
	}

	[Fact]
	public void AnUndecryptableFileGivesDefaultsAndIsSavedAgainAndStoreItemsOfAnotherDeviceAreCleared()
	{
		GameData.playerItems.DeviceID = "another-device";
		GameData.playerItems.Set(new PlayerItems.ItemInfo { itemID = "module2", quantity = 1 });
		GameData.SavePlayerItems();
		// The score file is overwritten with plain XML that has one chapter; this content cannot
		// be decrypted.
		File.WriteAllText(DataFile("wof_playerscore.dat"), "<?xml version=\"1.0\"?><PlayerScore><chapters><ChapterInfo><ID>5</ID></ChapterInfo></chapters></PlayerScore>");

		Restart();
		GameData.LoadData();
		Assert.True(GameData.isLoaded);
		// The unreadable file yields a default score with no chapters, not the chapter written in
		// the XML.
		Assert.Empty(GameData.playerScoreFor(GameModule.SinglePlayer).chapters);
		// The items were saved under a different device ID, so on load they are cleared and the ID
		// becomes this device's.
		Assert.Empty(GameData.playerItems.items);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameData.playerItems.DeviceID);

		// Decrypting the file, with the file name as the second argument, gives XML again, so the
		// default score was written back in encrypted form.
		Assert.Contains("<PlayerScore", GameCryptography.Decrypt(File.ReadAllBytes(DataFile("wof_playerscore.dat")), "wof_playerscore.dat"));
		Restart();
		// After a further restart the items are still empty, so the cleared state and the new
		// device ID were saved.
		Assert.Empty(GameData.playerItems.items);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameData.playerItems.DeviceID);
	}
}
