/*
 * Plays Extra-module levels through ModuleLevel and checks what the game saves: the last-level
 * record, the Extra score after finishing and exiting, and a part won in one Extra level arriving
 * in the next. Finish moves the first pilot's head, reports it entering the finish trigger and
 * runs the results time before a results button is clicked. GameData.LoadData then rereads the
 * saved files as a new start of the game would.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The Extra module's levels ("LevelEx-..."), built by ModuleLevel with LevelControllerExtra.</summary>
public class ExtraModuleTests : GameTestBase
{
	static void Finish()
	{
		ModuleLevel.Touch(1);
		ModuleLevel.Pilots[0].memberHead.transform.position += new Vector3(5, 0, 0);
		EngineHost.Frame();
		EngineHost.TriggerEnter(ModuleLevel.FinishTrigger, ModuleLevel.Pilots[0].memberHead.GetComponent<Collider2D>());
		EngineHost.SetTouches();
		// 360 frames are six seconds at the 60 frames a second RunUntil counts, and they pass
		// before any results button is clicked.
		EngineHost.Frames(6 * 60);
	}

	[Fact]
	public void AnExtraLevelIsSavedInTheExtraScoreAndLastLevel()
	{
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("MainMenu"));
		ModuleLevel.Play("LevelEx-1-1-1");
		Assert.Equal(GameModule.Extra, GameData.lastLevel.lastModule);
		Assert.Equal("1", GameData.lastLevel.levelKeyExtra.levelID);
		// An Extra level records only its Extra key; the single-player key stays null.
		Assert.Null(GameData.lastLevel.levelKey1P);

		Finish();
		LevelScene.Click(ModuleLevel.Menu.buttonSizeApparent_Exit);
		Assert.Equal("Loader", Application.loadedLevelName);
		GameData.LoadData();
		Assert.Equal(2, GameData.playerScoreFor(GameModule.Extra).getLevelInfo(1, "1", "1").getObjectivesCompletedCount());
		// The Extra score goes to its own file, and the single-player score file is not written
		// here.
		Assert.False(File.Exists(DataFile("wof_playerscore.dat")));
	}

	[Fact]
	public void APartWonInAnExtraLevelIsSavedInTheExtraPartsFileForTheNextExtraLevel()
	{
		Collider2D partTrigger = null;
		ModuleLevel.Register("LevelEx-1-1-2");
		LevelScene.RegisterPrefabs("2");
		ModuleLevel.Play("LevelEx-1-1-1", 0f, go =>
		{
			ObjectiveNewPart part = go.AddComponent<ObjectiveNewPart>();
			part.vehicleModelID = VehicleModelID.Jeep;
			part.partType = PartType.Chassi;
			part.PartVersion = "2";
			part.whoMustArrives = ModuleLevel.Pilots[0].memberHead;
			partTrigger = go.AddComponent<CircleCollider2D>();
			return part;
		});
		EngineHost.TriggerEnter(partTrigger, ModuleLevel.Pilots[0].memberHead.GetComponent<Collider2D>());
		Finish();
		LevelScene.Click(ModuleLevel.Menu.buttonSizeApparent_NextLevel);
		Assert.Equal("Loader", Application.loadedLevelName);

		// The next start of the game reads the files.
		GameData.LoadData();
		Assert.True(RunUntil(() => Application.loadedLevelName == "LevelEx-1-1-2", 1f));
		EngineHost.Frame();
		Assert.Equal("JeepChassi2", ModuleLevel.Pilots[0].vehicle.chassi.name);
		Assert.False(File.Exists(DataFile("wof_avaiableParts.dat")));
	}
}
