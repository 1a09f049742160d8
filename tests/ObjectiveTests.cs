/*
 * Tests for how each objective completes. Each test builds a level with LevelScene.Load, whose
 * callbacks add the objective, finish areas, menus or reminders and fill the test's locals. It
 * then starts play with LevelScene.RunIntro and drives it through EngineHost triggers, frames or
 * LevelScene driving. Finally it checks each objective's completed flag, counts, star index or HUD
 * state. Load's first callback supplies objective 2 and the objective3 callback supplies objective
 * 3.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Objectives in the level scene of LevelPlayTests (LevelScene): each completes under its own rule.</summary>
public class ObjectiveTests : GameTestBase
{
	/// <summary>
	/// Makes a named object with only a circle collider and no rigidbody. The tag lets a test pass
	/// it off as a Delivery box, while the default Untagged stands for an unrelated object.
	/// </summary>
	static Collider2D Body(string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go.AddComponent<CircleCollider2D>();
	}

	/// <summary>
	/// Builds a second Pilot whose head carries a collider, a textured CharacterHead and a
	/// CharacterMember pointing back at this pilot. A trigger touched by that head therefore
	/// belongs to the rival, not to the player's pilot.
	/// </summary>
	static Pilot Rival()
	{
		Pilot rival = new GameObject("Rival").AddComponent<Pilot>();
		rival.memberHead = Body("RivalHead").gameObject;
		rival.memberHead.AddComponent<CharacterHead>().mainHeadTexture = LevelScene.Spr();
		rival.memberHead.AddComponent<CharacterMember>().pilot = rival;
		return rival;
	}

	[Fact]
	public void TheFinishWaitsForTheObjectOfEveryFinishArea()
	{
		// Set by the extra callback during Load and used once Load returns.
		Collider2D area = null, cargo = null;
		LevelScene.Load(extra: () =>
		{
			cargo = Body("Cargo");
			FinishArea finishArea = new GameObject("FinishArea").AddComponent<FinishArea>();
			finishArea.expectedObject = cargo.gameObject;
			area = finishArea.gameObject.AddComponent<CircleCollider2D>();
		});
		Assert.True(LevelScene.RunIntro());

		// The cargo enters and then leaves before the drive to the finish, so being in the area
		// once is not enough and the level must stay unfinished.
		EngineHost.TriggerEnter(area, cargo);
		EngineHost.TriggerExit(area, cargo);
		LevelScene.DriveToFinish(2f);
		Assert.False(GameFlags.levelFinished);

		// With the cargo back inside, the level finishes at once and objective 1 records star
		// index 1.
		EngineHost.TriggerEnter(area, cargo);
		Assert.True(GameFlags.levelFinished);
		Assert.Equal(1, LevelScene.Controller.levelDetails.objective1.CurrentStatus.completedIdxStar);
	}

	/// <summary>
	/// Each row gives seconds driven, one stalled frame of that length, whether objective 2's time
	/// star is won, and the time scale while driving. The 3 s run wins and the 40 s run loses. The
	/// 25 s run still wins with a 10 s stall on top.
	/// </summary>
	[Theory]
	[InlineData(3f, 0f, true)]
	[InlineData(40f, 0f, false)]
	[InlineData(25f, 10f, true)] // a stall (app in background) is not counted
	[InlineData(70f, 0f, false, 0.5f)] // in slow motion the clock runs at the game's speed
	public void TheTimeStarNeedsTheFinishWithinTheLimit(float driving, float stall, bool star, float timeScale = 1f)
	{
		LevelScene.Load();
		Assert.True(LevelScene.RunIntro());
		// A throttle press and a 5-unit move of the head make the car start before the optional
		// stall frame.
		LevelScene.Throttle(true);
		EngineHost.Frames(2);
		LevelScene.Head.transform.position += new Vector3(5, 0, 0);
		EngineHost.Frames(2);
		// The stall is a single long frame, as when the app returns from the background.
		if (stall > 0)
			EngineHost.Frame(stall);
		// Set after the stall, so the changed scale applies only to the drive to the finish.
		Time.timeScale = timeScale;
		LevelScene.DriveToFinish(driving);

		Assert.True(GameFlags.levelFinished);
		Assert.Equal(star, LevelScene.Objective2.objectiveInfo.completed);
		Assert.Equal(star ? 1 : 0, LevelScene.Objective2.CurrentStatus.completedIdxStar);
	}

	[Fact]
	public void ItemsTakenCountOnceKeepEarlierFindsAndCompleteAtTheQuantity()
	{
		List<Collider2D> items = new List<Collider2D>();
		ObjectiveButton[] buttons = new ObjectiveButton[3];
		// Saved progress for this level lists findable item 1 under objective info 1. After Load,
		// the test expects item 1 hidden and the count already at 1.
		ObjectiveInfo before = new ObjectiveInfo(1);
		before.FindableItems.Add(new FindableItem { id = 1 });
		GameData.playerScoreFor(GameModule.SinglePlayer).getLevelInfo(1, "1", "1").UpdateObjectiveInfo(before);
		LevelScene.Load(go =>
		{
			ObjectiveTakeMany many = LevelScene.Textured(go.AddComponent<ObjectiveTakeMany>());
			many.quantityDesired = 3;
			for (int i = 1; i <= 3; i++)
			{
				TakeManyItem item = new GameObject("Item" + i).AddComponent<TakeManyItem>();
				item.itemNumber = i;
				item.masterObjective = many;
				many.sceneItems.Add(item);
				items.Add(item.gameObject.AddComponent<CircleCollider2D>());
			}
			return many;
		}, extra: () => ObjectivesMenu(buttons));
		// The head is tagged PilotMember so its touches count as pickups; the Stone body keeps
		// Untagged and must be ignored.
		LevelScene.Head.tag = "PilotMember";
		ObjectiveGeneric objective = LevelScene.Objective2;
		Assert.False(items[0].gameObject.activeSelf);
		Assert.Equal(1, objective.CurrentStatus.numericValueConquered);
		Assert.True(LevelScene.RunIntro());

		// The second enter of the same item must not count again.
		EngineHost.TriggerEnter(items[1], LevelScene.Head);
		EngineHost.TriggerEnter(items[1], LevelScene.Head);
		EngineHost.TriggerEnter(items[2], Body("Stone"));
		// 1 saved find plus item 2 gives "2/3" on button 1, which shows objective 2.
		Assert.Equal("2/3", buttons[1].textP1.text);
		Assert.False(objective.objectiveInfo.completed);
		// Reloading the saved data proves the new find was stored at once, before the objective
		// completes: two findable items.
		GameData.LoadData();
		Assert.Equal(2, GameData.LevelScoreTemp.levelInfo.getObjectiveInfo(1).FindableItems.Count);

		// Item 3 brings the count to quantityDesired 3.
		EngineHost.TriggerEnter(items[2], LevelScene.Head);
		Assert.True(objective.objectiveInfo.completed);
	}

	/// <summary>
	/// Whoever touches the object first decides. The head completes objective 3, while a rival head
	/// or an ObjetiveTakeItDestroyer arriving first leaves it incomplete even after the head's own
	/// later touch.
	/// </summary>
	[Theory]
	[InlineData("Head", true)]
	[InlineData("Rival", false)]
	[InlineData("Destroyer", false)]
	public void TheObjectCountsForThePilotOnlyIfNoRivalOrDestroyerGotItFirst(string first, bool completed)
	{
		Collider2D trigger = null, rival = null, destroyer = null;
		LevelScene.Load(objective3: go =>
		{
			ObjectiveTakeObject take = LevelScene.Textured(go.AddComponent<ObjectiveTakeObject>());
			take.particleEmitter = go.AddComponent<ParticleEmitter>();
			trigger = go.AddComponent<CircleCollider2D>();
			rival = Rival().memberHead.GetComponent<Collider2D>();
			destroyer = Body("Destroyer");
			destroyer.gameObject.AddComponent<ObjetiveTakeItDestroyer>();
			return take;
		});
		Assert.True(LevelScene.RunIntro());

		EngineHost.TriggerEnter(trigger, first == "Head" ? LevelScene.Head : first == "Rival" ? rival : destroyer);
		// The head always enters second, so in the Head row it simply enters twice.
		EngineHost.TriggerEnter(trigger, LevelScene.Head);
		Assert.Equal(completed, LevelScene.Objective3.objectiveInfo.completed);
	}

	/// <summary>
	/// race.who is the player's head and beforeWho the rival's head. Only the pilot arriving first
	/// completes objective 3, whatever the order of the second arrival.
	/// </summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheRaceIsWonOnlyByArrivingFirst(bool pilotFirst)
	{
		Collider2D trigger = null;
		Pilot rival = null;
		LevelScene.Load(objective3: go =>
		{
			ObjectiveRace race = LevelScene.Textured(go.AddComponent<ObjectiveRace>());
			trigger = go.AddComponent<CircleCollider2D>();
			rival = Rival();
			race.who = LevelScene.Head.gameObject;
			race.beforeWho = rival.memberHead;
			return race;
		});
		Assert.True(LevelScene.RunIntro());
		Collider2D rivalHead = rival.memberHead.GetComponent<Collider2D>();

		EngineHost.TriggerEnter(trigger, pilotFirst ? LevelScene.Head : rivalHead);
		EngineHost.TriggerEnter(trigger, pilotFirst ? rivalHead : LevelScene.Head);
		Assert.Equal(pilotFirst, LevelScene.Objective3.objectiveInfo.completed);
	}

	[Fact]
	public void TogetherCompletesWhenTheOtherCharacterArrives()
	{
		Collider2D trigger = null;
		Pilot friend = null;
		LevelScene.Load(objective3: go =>
		{
			ObjectiveTogether together = go.AddComponent<ObjectiveTogether>();
			trigger = go.AddComponent<CircleCollider2D>();
			together.who = friend = Rival();
			return together;
		});
		Assert.True(LevelScene.RunIntro());

		// The head alone does not complete it; it is still inside when the friend's head arrives,
		// and that completes the objective.
		EngineHost.TriggerEnter(trigger, LevelScene.Head);
		Assert.False(LevelScene.Objective3.objectiveInfo.completed);
		EngineHost.TriggerEnter(trigger, friend.memberHead.GetComponent<Collider2D>());
		Assert.True(LevelScene.Objective3.objectiveInfo.completed);
	}

	/// <summary>
	/// Only Delivery-tagged bodies count, each once. The fireworks action runs only on completion,
	/// and efficiency is read after the drive to the finish.
	/// </summary>
	[Fact]
	public void DeliveriesCountOnceRunTheCompleteActionsAndGiveTheEfficiency()
	{
		ParticleEmitter fireworks = null;
		LevelScene.Load(objective3: go =>
		{
			// Cast from the ObjectiveGeneric that DeliveryObjective returns, to set
			// quantityDesired.
			ObjectiveDelivery delivery = (ObjectiveDelivery)LevelScene.DeliveryObjective(go);
			delivery.quantityDesired = 2;
			FireworksAction action = go.AddComponent<FireworksAction>();
			fireworks = action.particleEmitter = go.AddComponent<ParticleEmitter>();
			// Starts with emit false, so a later true emit shows the on-complete action ran.
			fireworks.emit = false;
			action.particleAnimator = go.AddComponent<ParticleAnimator>();
			delivery.onCompleteActions.Add(action);
			return delivery;
		});
		Assert.True(LevelScene.RunIntro());
		Collider2D box1 = Body("Box1", "Delivery"), box2 = Body("Box2", "Delivery");
		Collider2D trigger = LevelScene.Objective3.GetComponent<Collider2D>();
		ObjectiveGeneric delivery = LevelScene.Objective3;

		// Box1 twice and an Untagged stone leave the count at 1.
		EngineHost.TriggerEnter(trigger, box1);
		EngineHost.TriggerEnter(trigger, box1);
		EngineHost.TriggerEnter(trigger, Body("Stone"));
		Assert.Equal(1, delivery.CurrentStatus.numericValueConquered);
		Assert.False(fireworks.emit);
		EngineHost.TriggerEnter(trigger, box2);
		Assert.True(delivery.objectiveInfo.completed);
		Assert.Equal(2, delivery.objectiveInfo.quantity);
		Assert.True(fireworks.emit);

		// After 30 s of driving, the expected efficiency is about 4.
		LevelScene.DriveToFinish(30f);
		Assert.InRange(delivery.objectiveInfo.efficiency, 3.9f, 4.1f);
	}

	/// <summary>
	/// With finishLevelOnComplete set, one delivery to objective 3 finishes the level without
	/// reaching the finish.
	/// </summary>
	[Fact]
	public void AnExtraObjectiveCanFinishTheLevel()
	{
		LevelScene.Load(objective3: go =>
		{
			ObjectiveGeneric delivery = LevelScene.DeliveryObjective(go);
			delivery.finishLevelOnComplete = true;
			return delivery;
		});
		Assert.True(LevelScene.RunIntro());

		EngineHost.TriggerEnter(LevelScene.Objective3.GetComponent<Collider2D>(), Body("Box", "Delivery"));
		Assert.True(GameFlags.levelFinished);
		Assert.True(LevelScene.Controller.isFinished());
	}

	/// <summary>
	/// No RunIntro here. The clock must start at the head's first move, so the 120 waiting frames
	/// before the 2-unit move are not counted. At 60 frames a second, 3 s stays within timeLimit 5
	/// and 7 s does not.
	/// </summary>
	[Theory]
	[InlineData(3f, true)]
	[InlineData(7f, false)]
	public void TheOldTimeObjectiveCountsFromTheFirstMoveToItsTrigger(float seconds, bool completed)
	{
		Collider2D trigger = null;
		LevelScene.Load(go =>
		{
			ObjectiveTime_backup time = go.AddComponent<ObjectiveTime_backup>();
			time.who = LevelScene.Head.gameObject;
			time.timeLimit = 5f;
			time.clock_gui = LevelScene.Digits<GUI_TextClock>(new GameObject("Clock"));
			trigger = go.AddComponent<CircleCollider2D>();
			return time;
		});
		EngineHost.Frames(120);
		LevelScene.Head.transform.position += new Vector3(2, 0, 0);
		EngineHost.Frames((int)(seconds * 60));

		EngineHost.TriggerEnter(trigger, LevelScene.Head);
		Assert.Equal(completed, LevelScene.Objective2.objectiveInfo.completed);
	}

	/// <summary>
	/// Stars for objectives 2 and 3 carry EnableOnFinish, so they stay hidden until the finish.
	/// After a 3 s drive, star 2 shows completedStar with particles emitting and star 3 keeps
	/// pendingStar.
	/// </summary>
	[Fact]
	public void FinishStarsShowEachObjectivesResult()
	{
		FinishStar[] stars = new FinishStar[2];
		LevelScene.Load(extra: () =>
		{
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Star" + (i + 2));
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<EnableOnFinish>();
				stars[i] = go.AddComponent<FinishStar>();
				stars[i].objectiveID = i + 2;
				stars[i].pendingStar = LevelScene.Spr();
				stars[i].completedStar = LevelScene.Spr();
				stars[i].particles = go.AddComponent<ParticleEmitter>();
			}
		});
		Assert.True(LevelScene.RunIntro());
		Assert.False(stars[0].gameObject.activeSelf);

		LevelScene.DriveToFinish(3f);
		Assert.Same(stars[0].completedStar, stars[0].GetComponent<SpriteRenderer>().sprite);
		Assert.True(stars[0].particles.emit);
		Assert.Same(stars[1].pendingStar, stars[1].GetComponent<SpriteRenderer>().sprite);
		Assert.False(stars[1].particles.emit);
	}

	/// <summary>The HUD's objectives menu with its three buttons, as a level scene holds it.</summary>
	static ObjectivesOnMenu ObjectivesMenu(ObjectiveButton[] buttons)
	{
		ObjectivesOnMenu menu = new GameObject("ObjectivesOnMenu").AddComponent<ObjectivesOnMenu>();
		menu.scaleUp = menu.gameObject.AddComponent<ScaleUpdater>();
		menu.scaleDown = menu.gameObject.AddComponent<ScaleUpdater>();
		// Every sprite renderer and text mesh a button references is created, so none is left
		// null. textP1 carries the count text, such as "1/2".
		for (int i = 0; i < 3; i++)
		{
			ObjectiveButton b = buttons[i] = new GameObject("Button" + i).AddComponent<ObjectiveButton>();
			b.spriteBack_Done = new GameObject().AddComponent<SpriteRenderer>();
			b.spriteBack_DoneBefore = new GameObject().AddComponent<SpriteRenderer>();
			b.spriteBack_Pending = new GameObject().AddComponent<SpriteRenderer>();
			b.spriteFront_Done = new GameObject().AddComponent<SpriteRenderer>();
			b.spriteFront_Pending = new GameObject().AddComponent<SpriteRenderer>();
			b.textP1 = b.gameObject.AddComponent<TextMesh>();
			b.textP2 = new GameObject().AddComponent<TextMesh>();
		}
		// Buttons 1 to 3 line up with objectives 1 to 3, so buttons[2] follows objective 3.
		menu.objectiveButton1 = buttons[0];
		menu.objectiveButton2 = buttons[1];
		menu.objectiveButton3 = buttons[2];
		return menu;
	}

	[Fact]
	public void ObjectiveButtonsFollowTheObjectives()
	{
		ObjectiveButton[] buttons = new ObjectiveButton[3];
		ObjectivesOnMenu menu = null;
		LevelScene.Load(objective3: go =>
		{
			ObjectiveDelivery delivery = (ObjectiveDelivery)LevelScene.DeliveryObjective(go);
			delivery.quantityDesired = 2;
			menu = ObjectivesMenu(buttons);
			return delivery;
		});
		Assert.True(LevelScene.RunIntro());
		// Before any delivery: "0/2", the pending background, and the menu hidden.
		Assert.Equal("0/2", buttons[2].textP1.text);
		Assert.True(buttons[2].spriteBack_Pending.enabled);
		Assert.False(menu.gameObject.activeSelf);

		// The first delivery updates the text and shows the menu; the second switches button 3 to
		// its done sprites.
		Collider2D trigger = LevelScene.Objective3.GetComponent<Collider2D>();
		EngineHost.TriggerEnter(trigger, Body("Box1", "Delivery"));
		Assert.Equal("1/2", buttons[2].textP1.text);
		Assert.True(menu.gameObject.activeSelf);
		EngineHost.TriggerEnter(trigger, Body("Box2", "Delivery"));
		Assert.True(buttons[2].spriteBack_Done.enabled);
		Assert.True(buttons[2].spriteFront_Done.enabled);
		Assert.False(buttons[2].spriteBack_Pending.enabled);
	}

	/// <summary>
	/// Objectives 2 and 3 are marked NewToPlayer, and each SeeObjective component is a reminder for
	/// one objective.
	/// </summary>
	[Fact]
	public void AReminderGoesOnceItsObjectiveIsSeenInThePauseMenu()
	{
		GameObject[] reminders = new GameObject[3];
		LevelScene.Load(go =>
		{
			ObjectiveGeneric time = LevelScene.TimeObjective(go);
			time.NewToPlayer = true;
			return time;
		}, go =>
		{
			ObjectiveGeneric delivery = LevelScene.DeliveryObjective(go);
			delivery.NewToPlayer = true;
			return delivery;
		}, () =>
		{
			reminders[0] = new GameObject("See1");
			reminders[0].AddComponent<SeeObjective1>();
			reminders[1] = new GameObject("See2");
			reminders[1].AddComponent<SeeObjective2>();
			reminders[2] = new GameObject("See3");
			reminders[2].AddComponent<SeeObjective3>();
		});
		// A destroyed Unity object compares equal to null, so this checks that See1 was removed
		// during Load.
		Assert.True(reminders[0] == null);
		Assert.True(LevelScene.RunIntro());
		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		EngineHost.Frame();

		// Viewing objective 2 in the pause menu removes only its reminder; See3 remains.
		LevelScene.Click(LevelScene.Paused.objective2_Apparent);
		EngineHost.Frame();
		Assert.True(reminders[1] == null);
		Assert.False(reminders[2] == null);
	}
}
