using System.IO;
using TelleVia.PromptUser;
using TelleVia.Rules.Commercial;
using UnityEngine;
using Xunit;

public class DialogTests : GameTestBase
{
	/// <summary>The yes/no dialog of a menu: the menu camera, the dialog's own camera (its touch monitor
	/// listens there), the MsgBox and its Yes (world -2,0) and No (world 2,0) buttons.</summary>
	MsgBox Dialog(bool savedHidden, out Camera menuCam, out Camera dialogCam)
	{
		MsgBox box = null;
		Camera menu = null, dialog = null;
		EngineHost.Build(() =>
		{
			menu = TouchScene.Camera();
			dialog = TouchScene.Camera("Dialog Camera");
			dialog.enabled = false;
			TouchScene.Monitor(TouchableGroup.MessageBox, dialog);
			box = new GameObject("MsgBox").AddComponent<MsgBox>();
			box.objectToShow = new GameObject("Dialog");
			box.objectToShow.transform.parent = box.transform;
			box.objectToShow.SetActive(!savedHidden);
			box.cameraOnShow = dialog;
			box.cameraOnHide = menu;
			TouchScene.Button<MsgBoxButtonYes>(-2f, 0f, TouchableGroup.MessageBox, box.objectToShow.transform);
			TouchScene.Button<MsgBoxButtonNo>(2f, 0f, TouchableGroup.MessageBox, box.objectToShow.transform);
		});
		menuCam = menu;
		dialogCam = dialog;
		EngineHost.Frames(2);
		return box;
	}

	static void Tap(float x)
	{
		EngineHost.SetTouches(TouchScene.At(x, 0f, TouchPhase.Began));
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.Frame();
	}

	[Fact]
	public void TheMsgBoxButtonsRaiseYesOrNoAndCloseTheDialog()
	{
		Camera menuCam, dialogCam;
		MsgBox box = Dialog(false, out menuCam, out dialogCam);
		string said = "";
		box.OnYes += () => said += "yes ";
		box.OnNo += () => said += "no ";
		box.OnHide += () => said += "hide ";
		Assert.False(box.objectToShow.activeSelf);

		box.Show();
		Assert.True(box.objectToShow.activeSelf && dialogCam.enabled && !menuCam.enabled);
		Tap(-2f);
		Assert.Equal("yes hide ", said);
		Assert.True(!box.objectToShow.activeSelf && !dialogCam.enabled && menuCam.enabled);

		box.Show();
		Tap(2f);
		Assert.Equal("yes hide no hide ", said);
	}

	/// <summary>A dialog whose object was saved hidden in the scene still hands the box to its buttons.</summary>
	[Fact]
	public void TheButtonsOfADialogSavedHiddenStillAnswer()
	{
		Camera menuCam, dialogCam;
		MsgBox box = Dialog(true, out menuCam, out dialogCam);
		bool yes = false;
		box.OnYes += () => yes = true;

		box.Show();
		Tap(-2f);

		Assert.True(yes);
		Assert.False(box.objectToShow.activeSelf);
	}

	/// <summary>A notice of the level: its art on a child, hidden until the level shows it.</summary>
	static SpriteRenderer Notice(string name)
	{
		GameObject notice = new GameObject(name);
		notice.AddComponent<AvisoSimples>();
		GameObject art = new GameObject("Art");
		art.transform.parent = notice.transform;
		return art.AddComponent<SpriteRenderer>();
	}

	/// <summary>After its intro tour the level shows its notices one at a time in name order, each for
	/// its time; the controls come when the last one closes.</summary>
	[Fact]
	public void TheLevelShowsItsNoticesInNameOrderForTheirTimeBeforeTheControls()
	{
		SpriteRenderer first = null, second = null;
		LevelScene.Load(extra: () =>
		{
			second = Notice("Aviso2");
			first = Notice("Aviso1");
		});
		Assert.False(first.enabled);
		Assert.True(RunUntil(() => first.enabled, 10f));
		Assert.False(second.enabled);
		float shownAt = Time.realtimeSinceStartup;

		Assert.True(RunUntil(() => second.enabled, 4f));
		Assert.InRange(Time.realtimeSinceStartup - shownAt, 3f, 3.05f);
		Assert.False(first.enabled);
		Assert.False(LevelScene.Menu.enabled);
		Assert.True(LevelScene.RunIntro());
		Assert.False(second.enabled);
	}

	/// <summary>The "coming soon" advice of the level menus: hidden at start, shown for the time asked.</summary>
	[Fact]
	public void AnAdviceShowsDuringTheTimeAsked()
	{
		SpriteRenderer art = null;
		ShowAdvise advice = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("ComingSoon");
			art = go.AddComponent<SpriteRenderer>();
			advice = go.AddComponent<ShowAdvise>();
		});
		EngineHost.Frame();
		Assert.False(art.enabled);

		advice.ShowDuring(2f);
		EngineHost.Frames(115);
		Assert.True(art.enabled);
		EngineHost.Frames(10);
		Assert.False(art.enabled);
	}

	[Fact]
	public void TheCurrentErrorShowsWhyTheSavedDataFailedToLoad()
	{
		TextMesh text = null;
		EngineHost.Build(() =>
		{
			text = new GameObject("Error").AddComponent<TextMesh>();
			text.gameObject.AddComponent<ShowCurrentError>();
		});
		File.WriteAllBytes(DataFile("wof_playerscore.dat"), TelleVia.Data.GameCryptography.Encrypt("not a score"));

		GameData.LoadData();
		EngineHost.Frame();

		Assert.False(string.IsNullOrEmpty(text.text));
		Assert.Equal(GameFlags.currentError, text.text);
	}

	/// <summary>The pause hint goes once no objective is new to the player, or after its 8 s.</summary>
	[Theory]
	[InlineData(true, 0f)]
	[InlineData(false, 8f)]
	public void ThePauseHintGoesWhenNoObjectiveIsNewOrAfterItsTime(bool allSeen, float after)
	{
		Instruction_Pause hint = null;
		EngineHost.Build(() =>
		{
			GameObject level = new GameObject("Level");
			level.SetActive(false);
			LevelController controller = level.AddComponent<LevelController>();
			controller.levelDetails = level.AddComponent<LevelDetails>();
			controller.levelDetails.objective1 = level.AddComponent<ObjectiveFinish>();
			controller.levelDetails.objective2 = level.AddComponent<ObjectiveFinish>();
			controller.levelDetails.objective3 = level.AddComponent<ObjectiveFinish>();
			controller.levelDetails.objective2.NewToPlayer = !allSeen;
			GameFlags.SetLevelController(controller);
			hint = new GameObject("Instruction_Pause").AddComponent<Instruction_Pause>();
		});

		Assert.True(RunUntil(() => hint == null, 10f));
		Assert.InRange(Time.realtimeSinceStartup, after, after + 0.05f);
	}

	[Fact]
	public void TheReverseHintFollowsTheMainCamera()
	{
		Camera cam = null;
		Instruction_Reverse hint = null;
		EngineHost.Build(() =>
		{
			cam = TouchScene.Camera();
			hint = new GameObject("Instruction_Reverse").AddComponent<Instruction_Reverse>();
			hint.chasingPosition = new Vector3(1f, 2f, 10f);
		});
		EngineHost.Frames(2);
		Assert.Equal(new Vector3(1f, 2f, 0f), hint.transform.position);

		cam.transform.position = new Vector3(5f, 3f, -10f);
		EngineHost.Frame();
		Assert.Equal(new Vector3(6f, 5f, 0f), hint.transform.position);
	}

	/// <summary>The arrow blinks each second until the awaited collider enters it; then it is destroyed
	/// or, without autoDestroy, hidden.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheArrowBlinksUntilTheAwaitedColliderComes(bool autoDestroy)
	{
		Arrow_Indicator arrow = null;
		Collider2D area = null, vehicle = null, rock = null;
		EngineHost.Build(() =>
		{
			arrow = new GameObject("Arrow").AddComponent<Arrow_Indicator>();
			arrow.gameObject.AddComponent<SpriteRenderer>();
			area = arrow.gameObject.AddComponent<Collider2D>();
			area.isTrigger = true;
			arrow.autoDestroy = autoDestroy;
			vehicle = new GameObject("Vehicle").AddComponent<Collider2D>();
			rock = new GameObject("Rock").AddComponent<Collider2D>();
			arrow.waitingFor = vehicle;
		});
		Renderer art = arrow.GetComponent<Renderer>();
		EngineHost.Frames(66);
		Assert.False(art.enabled);
		EngineHost.Frames(60);
		Assert.True(art.enabled);

		EngineHost.TriggerEnter(area, rock);
		EngineHost.Frame();
		Assert.True(arrow != null && arrow.gameObject.activeSelf);

		GameObject go = arrow.gameObject;
		EngineHost.TriggerEnter(area, vehicle);
		EngineHost.Frame();
		Assert.Equal(autoDestroy, go == null);
		Assert.False(go != null && (go.activeSelf || arrow.enabled));
	}

	/// <summary>The commercial prompt (a TelleVia MessageBox): hidden at start, shown when the level
	/// menu asks for the access options (the other menus turned off), closed by its cancel button.</summary>
	[Fact]
	public void TheCommercialPromptShowsOnRequestAndItsCancelButtonClosesIt()
	{
		MsgBoxCommercialLevelAccess prompt = null;
		bool? menus = null;
		PresentationEvents.OnMenusEnable += visible => menus = visible;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.MessageBox);
			prompt = new GameObject("Prompt").AddComponent<MsgBoxCommercialLevelAccess>();
			prompt.hideOnAwake = true;
			TouchScene.Button<ButtonCancelCommercial>(0f, 0f, TouchableGroup.MessageBox, prompt.transform).rootMsgBox = prompt;
		});
		EngineHost.Frames(2);
		Assert.False(prompt.gameObject.activeSelf);
		Assert.Null(menus);

		CommercialDepartment.Trigger_OnShowOptionsToAccessLevel(new LevelKey(), "Level-1-1-5");
		Assert.True(prompt.gameObject.activeSelf);
		Assert.False(menus);

		Tap(0f);
		Assert.False(prompt.gameObject.activeSelf);
		Assert.True(menus);
	}
}
