/*
 * Builds small scenes with EngineHost.Build and drives them frame by frame to check the
 * level-scripting components: collision, impact, touch, input, message and game-event triggers,
 * condition checkers, timers, area and random switches, and the actions the triggers run. Counted
 * records how often it was executed, so a test can assert that an action ran exactly once, or not
 * before its event. Observer and Listener record sensor and collision messages as strings in
 * arrival order. Conditions are answered by FileExistsCondition over files the test writes into
 * its own data directory, so creating or deleting a file flips a condition. Timing is counted at
 * 60 frames to a second: 30 frames are half a second, 60 frames one second.
 */
using System.Collections.Generic;
using System.IO;
using Geek.Actions.Exec.OnBehavior;
using Geek.Actions.Exec.OnInput;
using Geek.Keys;
using UnityEngine;
using Xunit;

/// <summary>Level scripting: triggers run the ActionGeneric actions they hold, conditions answer
/// from their inputs, timers and game-event switches turn their objects on and off.</summary>
public class LevelScriptingTests : GameTestBase
{
	/// <summary>
	/// The action used by most tests; it does nothing but count Execute calls in runs.
	/// </summary>
	class Counted : ActionGeneric
	{
		public int runs;
		public override void Execute() { runs++; }
	}

	/// <summary>
	/// Sensor observer that logs each trigger message as "enter", "stay" or "exit" plus the other
	/// collider's name.
	/// </summary>
	class Observer : ISensorObserver
	{
		public readonly List<string> got = new List<string>();
		public override void OnTriggerEnter2D(Collider2D other) { got.Add("enter " + other.name); }
		public override void OnTriggerStay2D(Collider2D other) { got.Add("stay " + other.name); }
		public override void OnTriggerExit2D(Collider2D other) { got.Add("exit " + other.name); }
	}

	/// <summary>
	/// A plain object rather than a component, registered with a Collision2DNotifier; its enter
	/// entry names both the notifier and the object hit, while stay and exit name only the
	/// notifier.
	/// </summary>
	class Listener : IOnCollision2DListener
	{
		public readonly List<string> got = new List<string>();
		public void OnCollisionEnter2D_forThat(Collision2DNotifier n, Collision2D c) { got.Add("enter " + n.name + " " + c.gameObject.name); }
		public void OnCollisionStay2D_forThat(Collision2DNotifier n, Collision2D c) { got.Add("stay " + n.name); }
		public void OnCollisionExit2D_forThat(Collision2DNotifier n, Collision2D c) { got.Add("exit " + n.name); }
	}

	/// <summary>
	/// A named object with a rigidbody of the given mass and a collider; the impact test gives two
	/// bodies different masses and the same relative velocity.
	/// </summary>
	static Collider2D Body(string name, float mass = 1f)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Rigidbody2D>().mass = mass;
		return go.AddComponent<Collider2D>();
	}

	/// <summary>True while the file it asks for is absent.</summary>
	static ICondition Absent(GameObject go)
	{
		FileExistsCondition absent = go.AddComponent<FileExistsCondition>();
		absent.fileName = "absent.dat";
		// InvertLogic turns "file exists" into "file absent"; no test writes absent.dat, so this
		// condition holds.
		absent.InvertLogic = true;
		return absent;
	}

	/// <summary>The chassis hits a trigger stone: its OnCollideTrigger shows the bridge and runs an
	/// ActionOnConditionExecute whose ConditionsChecker asks a FileExistsCondition; that starts an
	/// ActionTimer which, a second later, enables the bridge's motor and plays the sound.</summary>
	[Fact]
	public void ACollisionRunsTheTriggersActionsThroughAConditionAndATimer()
	{
		// The flag file is written before the scene is built, so the ConditionsChecker already
		// answers true when the collision arrives and the timer gets started.
		File.WriteAllText(DataFile("bridge.flag"), "");
		GameObject bridge = null;
		HingeJoint2D motor = null;
		AudioSource sound = null;
		Collider2D chassis = null, stone = null;
		EngineHost.Build(() =>
		{
			chassis = Body("Chassi");
			bridge = new GameObject("Bridge");
			motor = bridge.AddComponent<HingeJoint2D>();
			motor.enabled = false;
			// Bridge and motor both start off, so the test can tell the immediate show action
			// apart from what the timer turns on later.
			bridge.SetActive(false);
			GameObject scripts = new GameObject("Scripts");
			ActionActivateGameObject show = scripts.AddComponent<ActionActivateGameObject>();
			show.who = bridge;
			PlayAudioAction play = scripts.AddComponent<PlayAudioAction>();
			play.selectedAudio = sound = scripts.AddComponent<AudioSource>();
			ActionTimer timer = scripts.AddComponent<ActionTimer>();
			timer.interval = 1f;
			timer.enableBehaviors.Add(motor);
			timer.executeActions.Add(play);
			FileExistsCondition flag = scripts.AddComponent<FileExistsCondition>();
			flag.fileName = "bridge.flag";
			ConditionsChecker checker = scripts.AddComponent<ConditionsChecker>();
			checker.conditions.Add(flag);
			ActionOnConditionExecute onFlag = scripts.AddComponent<ActionOnConditionExecute>();
			onFlag.condition = checker;
			onFlag.actions.Add(timer);
			stone = new GameObject("Stone").AddComponent<Collider2D>();
			OnCollideTrigger trigger = stone.gameObject.AddComponent<OnCollideTrigger>();
			// Only the chassis is listed, so collisions with anything else leave the trigger idle.
			trigger.collideWith.Add(chassis.gameObject);
			trigger.actionList.Add(show);
			// Both actions go in one list: the bridge is shown, then the conditional action starts
			// the timer.
			trigger.actionList.Add(onFlag);
		});
		// Half a second of frames lets every component run its start before the collision.
		EngineHost.Frames(30);

		EngineHost.CollisionEnter(chassis, stone, new Vector2(3f, 0f), Vector2.zero);
		// The bridge is checked straight after the collision call, with no frame in between, so
		// the show action runs during the collision itself.
		Assert.True(bridge.activeSelf);
		EngineHost.Frames(55);
		// 55 frames fall short of the 1 s interval and 65 frames pass it, so motor and sound must
		// both still be off here and both be on below.
		Assert.False(motor.enabled || sound.isPlaying);
		EngineHost.Frames(10);
		Assert.True(motor.enabled && sound.isPlaying);
	}

	/// <summary>Each kind of trigger runs the actions it holds once on its own event (touch, key, input
	/// button, enable, disable, distance, camera-observer and joystick events, a message sent by the
	/// SendMessage and SendMsgOnCondition snippets, a condition on awake), and not before it.</summary>
	[Theory]
	[InlineData("touch")]
	[InlineData("touch filtered")]
	[InlineData("key down")]
	[InlineData("button up")]
	[InlineData("enable")]
	[InlineData("disable")]
	[InlineData("distance")]
	[InlineData("camera observer start")]
	[InlineData("camera observer done")]
	[InlineData("joystick first use")]
	[InlineData("message")]
	[InlineData("message on condition")]
	[InlineData("condition")]
	public void EachTriggerRunsTheActionsItHoldsOnceOnItsEvent(string trigger)
	{
		Counted act = null;
		GameObject host = null, other = null;
		EngineHost.Build(() =>
		{
			act = new GameObject("Action").AddComponent<Counted>();
			// A null entry ahead of the action: each trigger has to step over it and still run the
			// action exactly once.
			List<ActionGeneric> list = new List<ActionGeneric> { null, act };
			host = new GameObject("Trigger");
			// Both touch cases need a camera and a touch monitor for the Menu group before their
			// button is placed at the origin.
			if (trigger.StartsWith("touch"))
			{
				TouchScene.Camera();
				TouchScene.Monitor(TouchableGroup.Menu);
			}
			switch (trigger)
			{
				case "touch": TouchScene.Button<OnTouchActions>(0f, 0f, TouchableGroup.Menu).actions = list; break;
				case "touch filtered": TouchScene.Button<OnTouchExecute>(0f, 0f, TouchableGroup.Menu).actions = list; break;
				case "key down":
					OnKeyExecuteActions key = host.AddComponent<OnKeyExecuteActions>();
					key.eventType = KeyEventType.Down;
					key.actions = list;
					break;
				case "button up":
					OnButtonExecuteActions button = host.AddComponent<OnButtonExecuteActions>();
					button.inputName = "Fire1";
					button.eventType = KeyEventType.Up;
					button.actions = list;
					break;
				case "enable":
					// The host starts inactive, so activating it later is the enable event.
					host.SetActive(false);
					host.AddComponent<OnEnableExecute>().actions = new List<ActionGeneric> { act };
					break;
				// The host stays active here; deactivating it later is the disable event.
				case "disable": host.AddComponent<OnDisableExecute>().actions = new List<ActionGeneric> { act }; break;
				case "distance":
					other = new GameObject("Other");
					ExecuteOnDistance distance = host.AddComponent<ExecuteOnDistance>();
					distance.other = other;
					// Both objects start at the origin, 0 apart, and the action must not run then;
					// moving Other to 2.5 on x puts them past distance 2, and that runs it.
					distance.distance = 2f;
					distance.actions.Add(act);
					break;
				case "camera observer start":
					ExecuteOnCameraObserverStart start = host.AddComponent<ExecuteOnCameraObserverStart>();
					// Listens for Player2 only; the event step raises the event for both players
					// and expects a single run.
					start.cameraPlayer = PlayerNumber.Player2;
					start.actions.Add(act);
					break;
				case "camera observer done":
					ExecuteOnCameraObserverDone done = host.AddComponent<ExecuteOnCameraObserverDone>();
					done.cameraPlayer = PlayerNumber.Player2;
					done.actions.Add(act);
					break;
				case "joystick first use": host.AddComponent<ExecuteOnJoystickFirstUsage>().actions.Add(act); break;
				case "message":
					OnMessageExecute onMessage = host.AddComponent<OnMessageExecute>();
					onMessage.requiredMessage = "open";
					onMessage.actions.Add(act);
					other = new GameObject("Sender");
					// The sender starts inactive with onEnable set, so it sends nothing until the
					// event step activates it.
					other.SetActive(false);
					SendMessage send = other.AddComponent<SendMessage>();
					send.onEnable = true;
					// Two messages are sent and only "open" matches requiredMessage, so they give
					// one run, not two.
					send.messages.AddRange(new[] { "close", "open" });
					break;
				case "message on condition":
					OnMessageExecute onSent = host.AddComponent<OnMessageExecute>();
					onSent.requiredMessage = "open";
					onSent.actions.Add(act);
					other = new GameObject("Sender");
					other.SetActive(false);
					SendMsgOnCondition sendIf = other.AddComponent<SendMsgOnCondition>();
					sendIf.onEnable = true;
					sendIf.sendMessage = "open";
					// The condition holds because absent.dat is never written, so "open" is sent
					// when the sender is enabled.
					sendIf.condition = Absent(other);
					break;
				case "condition":
					// An inactive object gets no Awake, so checkOnAwake first asks the condition
					// when the event step activates the host.
					host.SetActive(false);
					OnConditionExecute onCondition = host.AddComponent<OnConditionExecute>();
					onCondition.checkOnAwake = true;
					onCondition.condition = Absent(host);
					onCondition.actions.Add(act);
					break;
			}
		});
		EngineHost.Frames(2);
		// Two quiet frames: no trigger may fire on its own start.
		Assert.Equal(0, act.runs);

		switch (trigger)
		{
			case "touch":
			case "touch filtered": EngineHost.SetTouches(TouchScene.At(0f, 0f, TouchPhase.Began)); break;
			case "key down": EngineHost.SetKey(KeyCode.Return, true); break;
			// "button up" fires on release: Fire1 is pressed here and let go only after the event
			// frame.
			case "button up": EngineHost.SetButton("Fire1", true); break;
			case "enable": host.SetActive(true); break;
			case "disable": host.SetActive(false); break;
			case "distance": other.transform.position = new Vector3(2.5f, 0f, 0f); break;
			case "camera observer start":
				// Player1's event must be ignored and Player2's counted, so the pair still gives
				// one run.
				GameEvents.instance.Trigger_OnCameraObserverStart(PlayerNumber.Player1);
				GameEvents.instance.Trigger_OnCameraObserverStart(PlayerNumber.Player2);
				break;
			case "camera observer done":
				GameEvents.instance.Trigger_OnCameraObserverDone(PlayerNumber.Player1);
				GameEvents.instance.Trigger_OnCameraObserverDone(PlayerNumber.Player2);
				break;
			case "joystick first use": GameEvents.instance.Trigger_OnJoystickFirstUsage(null); break;
			case "message":
			case "message on condition": other.SetActive(true); break;
			case "condition": host.SetActive(true); break;
		}
		// One frame with the event, then touches lifted and Fire1 released (the release is the up
		// event for "button up"), and three more frames to show no second run.
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.SetButton("Fire1", false);
		EngineHost.Frames(3);

		Assert.Equal(1, act.runs);
	}

	/// <summary>ActionsTrigger through OnImpactTrigger: a hit below the impact force is ignored, a
	/// strong one runs the actions after the delay; onlyOnce keeps later hits from running them again.</summary>
	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 2)]
	public void AnImpactTriggerRunsItsActionsAfterTheDelay(bool onlyOnce, int runs)
	{
		Counted act = null;
		Collider2D rock = null, light = null, heavy = null;
		EngineHost.Build(() =>
		{
			act = new GameObject("Action").AddComponent<Counted>();
			rock = new GameObject("Rock").AddComponent<Collider2D>();
			OnImpactTrigger trigger = rock.gameObject.AddComponent<OnImpactTrigger>();
			trigger.minImpactForce = 5f;
			trigger.delay = 0.5f;
			// The force threshold is 5 and the delay 0.5 s (30 frames); onlyOnce comes from the
			// row.
			trigger.onlyOnce = onlyOnce;
			trigger.actionList.Add(act);
			light = Body("Light", 1f);
			// Both bodies later hit with the same relative velocity of 3; only the mass differs, 1
			// against 2.
			heavy = Body("Heavy", 2f);
		});
		EngineHost.Frame();

		// The light body's hit stays under the threshold and must be ignored even after a full
		// second.
		EngineHost.CollisionEnter(rock, light, new Vector2(3f, 0f), Vector2.zero);
		EngineHost.Frames(60);
		Assert.Equal(0, act.runs);
		EngineHost.CollisionEnter(rock, heavy, new Vector2(3f, 0f), Vector2.zero);
		// The heavy hit passes the threshold, but 25 frames are under the 30-frame delay, while 35
		// frames are past it.
		EngineHost.Frames(25);
		Assert.Equal(0, act.runs);
		EngineHost.Frames(10);
		Assert.Equal(1, act.runs);
		// A second strong hit: with onlyOnce the count stays at 1, without it a second delayed run
		// brings it to 2.
		EngineHost.CollisionEnter(rock, heavy, new Vector2(3f, 0f), Vector2.zero);
		EngineHost.Frames(60);
		Assert.Equal(runs, act.runs);
	}

	/// <summary>OnCollideTrigger runs only for the objects it lists, once unless onlyOnce is off;
	/// Collision2DNotifier hands its contacts to its listeners; Sensor hands its trigger messages to its
	/// observer.</summary>
	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 2)]
	public void ContactTriggersPassOnOnlyWhatTheyAreSetFor(bool onlyOnce, int runs)
	{
		Counted act = null;
		Collider2D stone = null, chassis = null, wheel = null;
		// Registered below through AddCollision2DListener, not added as a component.
		Listener listener = new Listener();
		Observer owl = null;
		EngineHost.Build(() =>
		{
			act = new GameObject("Action").AddComponent<Counted>();
			chassis = Body("Chassi");
			wheel = Body("Wheel");
			stone = new GameObject("Stone").AddComponent<Collider2D>();
			OnCollideTrigger trigger = stone.gameObject.AddComponent<OnCollideTrigger>();
			trigger.onlyOnce = onlyOnce;
			trigger.collideWith.Add(chassis.gameObject);
			trigger.actionList.Add(act);
			stone.gameObject.AddComponent<Collision2DNotifier>().AddCollision2DListener(listener);
			owl = new GameObject("Owl").AddComponent<Observer>();
			stone.gameObject.AddComponent<Sensor>().observer = owl;
		});
		EngineHost.Frame();

		// The wheel is not listed, so only the chassis enter, exit, enter sequence counts: one run
		// with onlyOnce, two without.
		EngineHost.CollisionEnter(stone, wheel, Vector2.right, Vector2.zero);
		EngineHost.CollisionEnter(stone, chassis, Vector2.right, Vector2.zero);
		EngineHost.CollisionExit(stone, chassis, Vector2.right, Vector2.zero);
		EngineHost.CollisionEnter(stone, chassis, Vector2.right, Vector2.zero);
		// The Sensor gets one enter and one exit for the wheel and passes both to its observer.
		EngineHost.TriggerEnter(stone, wheel);
		EngineHost.TriggerExit(stone, wheel);

		Assert.Equal(runs, act.runs);
		// The notifier does not filter: it passes on the unlisted wheel as well, in call order.
		Assert.Equal(new[] { "enter Stone Wheel", "enter Stone Chassi", "exit Stone", "enter Stone Chassi" }, listener.got);
		Assert.Equal(new[] { "enter Wheel", "exit Wheel" }, owl.got);
	}

	/// <summary>ConditionsChecker joins its conditions with AND or OR (none: false), InvertLogic turns
	/// the answer; EnableIf on awake activates or deactivates its objects by that answer.</summary>
	[Theory]
	[InlineData(ConditionsChecker.Logic.AND, "TT", false, true)]
	[InlineData(ConditionsChecker.Logic.AND, "TF", false, false)]
	[InlineData(ConditionsChecker.Logic.OR, "FT", false, true)]
	[InlineData(ConditionsChecker.Logic.OR, "FF", false, false)]
	[InlineData(ConditionsChecker.Logic.OR, "", false, false)]
	[InlineData(ConditionsChecker.Logic.AND, "TF", true, true)]
	public void ConditionsAnswerFromTheirInputsAndEnableIfFollows(ConditionsChecker.Logic logic, string inputs, bool invert, bool active)
	{
		GameObject door = null, lamp = null;
		EngineHost.Build(() =>
		{
			door = new GameObject("Door");
			lamp = new GameObject("Lamp");
			// The lamp starts in the opposite state to the expected one, so the test only passes
			// if EnableIf changes it.
			lamp.SetActive(!active);
			GameObject go = new GameObject("Conditions");
			ConditionsChecker checker = go.AddComponent<ConditionsChecker>();
			// Worked row: AND over "TF" is false, and InvertLogic makes it true, so door and lamp
			// end active.
			checker.logic = logic;
			checker.InvertLogic = invert;
			for (int i = 0; i < inputs.Length; i++)
			{
				FileExistsCondition file = go.AddComponent<FileExistsCondition>();
				// One file per input character, named cond0.dat, cond1.dat and so on; only 'T'
				// inputs get their file written.
				file.fileName = "cond" + i + ".dat";
				if (inputs[i] == 'T')
					File.WriteAllText(DataFile(file.fileName), "");
				checker.conditions.Add(file);
			}
			EnableIf enableIf = go.AddComponent<EnableIf>();
			enableIf.conditionsChecker = checker;
			enableIf.enableWho = door;
			// A null in enableList has to be skipped while the lamp after it is still set.
			enableIf.enableList.Add(null);
			enableIf.enableList.Add(lamp);
		});

		// No frame has run: EnableIf has already acted while the scene was built.
		Assert.Equal(active, door.activeSelf);
		Assert.Equal(active, lamp.activeSelf);
	}

	/// <summary>EnableIf asks again every checkInterval (real seconds) and stops after a true answer
	/// with stopOnTrue; EnableObjectOnCondition sets its own object by its condition each time it is
	/// enabled.</summary>
	[Fact]
	public void ConditionsAreAskedAgainWhenTheirOwnersSaySo()
	{
		GameObject door = null, sign = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Conditions");
			FileExistsCondition file = go.AddComponent<FileExistsCondition>();
			file.fileName = "key.dat";
			ConditionsChecker checker = go.AddComponent<ConditionsChecker>();
			checker.conditions.Add(file);
			door = new GameObject("Door");
			EnableIf enableIf = go.AddComponent<EnableIf>();
			enableIf.conditionsChecker = checker;
			enableIf.enableWho = door;
			enableIf.checkInterval = 1f;
			// The checker is asked again once every second, and stopOnTrue ends the asking after
			// the first true answer.
			enableIf.stopOnTrue = true;
			sign = new GameObject("Sign");
			sign.AddComponent<EnableObjectOnCondition>().condition = file;
		});
		// key.dat does not exist yet, so both the door and the sign are off after the build.
		Assert.False(door.activeSelf || sign.activeSelf);

		File.WriteAllText(DataFile("key.dat"), "");
		// 50 frames are under the 1 s interval, so the door is still off; 20 more frames pass it
		// and the next check turns the door on.
		EngineHost.Frames(50);
		Assert.False(door.activeSelf);
		EngineHost.Frames(20);
		Assert.True(door.activeSelf);
		// Activating the sign makes it check its condition, which now holds, so the sign stays
		// active.
		sign.SetActive(true);
		Assert.True(sign.activeSelf);

		File.Delete(DataFile("key.dat"));
		// 130 frames span more than two intervals with the file gone, yet the door stays on
		// because stopOnTrue ended the checks.
		EngineHost.Frames(130);
		Assert.True(door.activeSelf);
		sign.SetActive(false);
		// Re-enabling the sign makes it check again, and with the file gone it switches itself
		// off.
		sign.SetActive(true);
		Assert.False(sign.activeSelf);
	}

	/// <summary>The game-event switches: each shows, hides or destroys its object (or enables its
	/// behaviours) on the GameEvents event it listens to; "on"/"off"/"gone" after Start and after each
	/// event.</summary>
	[Theory]
	[InlineData(typeof(EnableOnPause), "pause resume", "off on off")]
	[InlineData(typeof(DisableOnPause), "pause resume", "on off on")]
	[InlineData(typeof(DestroyOnPause), "resume pause", "on on gone")]
	[InlineData(typeof(EnableOnFinish), "finish", "off on")]
	[InlineData(typeof(DisableOnFinish), "pause finish", "on on off")]
	[InlineData(typeof(DestroyOnFinish), "finish", "on gone")]
	[InlineData(typeof(DisableOnPlay), "pause play", "on on off")]
	[InlineData(typeof(ActiveOnPlay), "controls play", "off off on")]
	[InlineData(typeof(EnableOnControlsReady), "play controls", "off off on")]
	[InlineData(typeof(DisableOnControlsReady), "controls", "on off")]
	[InlineData(typeof(EnableBehavOnControlsReady), "play controls", "off off on")]
	public void GameEventSwitchesFollowTheirEvent(System.Type type, string events, string states)
	{
		GameObject go = null;
		Collider2D part = null;
		Rigidbody2D body = null;
		EngineHost.Build(() =>
		{
			go = new GameObject(type.Name);
			part = go.AddComponent<Collider2D>();
			body = go.AddComponent<Rigidbody2D>();
			Component component = go.AddComponent(type);
			if (component is ActiveOnPlay)
				((ActiveOnPlay)component).EnableGameObject = true;
			if (component is EnableBehavOnControlsReady)
			{
				// The collider starts disabled, so EnableBehavOnControlsReady's effect shows in
				// the state string.
				part.enabled = false;
				((EnableBehavOnControlsReady)component).behaviors.Add(part);
			}
		});
		List<string> got = new List<string>();
		// A destroyed object compares equal to null, which gives "gone"; "on" needs both an active
		// object and an enabled collider.
		System.Func<string> state = () => go == null ? "gone" : go.activeSelf && part.enabled ? "on" : "off";
		EngineHost.Frame();
		got.Add(state());
		// ActiveOnPlay has made the body kinematic by the end of the first frame; its play event
		// must undo that before the final check.
		if (type == typeof(ActiveOnPlay))
			Assert.True(body.isKinematic);

		foreach (string e in events.Split(' '))
		{
			switch (e)
			{
				case "pause": GameEvents.instance.Trigger_OnPause(); break;
				case "resume": GameEvents.instance.Trigger_OnResume(); break;
				// The finish event carries a time of 12 s; the switches only react to the event
				// itself.
				case "finish": GameEvents.instance.Trigger_OnFinishLevel(12f); break;
				case "play": GameEvents.instance.Trigger_OnStartPlay(); break;
				case "controls": GameEvents.instance.Trigger_OnControlsReady(); break;
			}
			// Two frames after each event before the state is read. For example, DisableOnFinish
			// with "pause finish" reads on, on, off: the pause leaves it alone, the finish turns
			// it off.
			EngineHost.Frames(2);
			got.Add(state());
		}

		Assert.Equal(states, string.Join(" ", got));
		Assert.False(body.isKinematic);
	}

	/// <summary>The timers count real seconds from their enable (or Execute) and switch their target
	/// once the interval is past: state of the target at 0.5 s and at 1.5 s with an interval of 1 s.</summary>
	[Theory]
	[InlineData("DeactiveInTime", "on off")]
	[InlineData("DeactiveInTime physics", "on off")]
	[InlineData("DisableInTime", "on off")]
	[InlineData("EnableTime", "on off")]
	[InlineData("EnableAfterTime", "off on")]
	[InlineData("EnableDisableTimer", "off on")]
	[InlineData("DynamicInTime", "off on")]
	[InlineData("ActionTimer", "off on")]
	public void TimersSwitchTheirTargetWhenTheIntervalIsPast(string timer, string states)
	{
		GameObject go = null, target = null;
		Collider2D part = null;
		Rigidbody2D body = null;
		EngineHost.Build(() =>
		{
			target = new GameObject("Target");
			part = target.AddComponent<Collider2D>();
			body = target.AddComponent<Rigidbody2D>();
			go = new GameObject(timer);
			switch (timer)
			{
				case "DeactiveInTime": target.AddComponent<DeactiveInTime>(); break;
				// DeactiveInTime, EnableAfterTime, EnableDisableTimer and DynamicInTime get no
				// time here, so their rows depend on the component's own interval falling between
				// the two reads.
				case "DeactiveInTime physics": target.AddComponent<DeactiveInTime>().timingMode = DeactiveInTime.TimingMode.Physics; break;
				case "DisableInTime":
					DisableInTime disable = go.AddComponent<DisableInTime>();
					disable.time = 1f;
					disable.disableColliders.Add(part);
					break;
				case "EnableTime": target.AddComponent<EnableTime>().time = 1f; break;
				case "EnableAfterTime": go.AddComponent<EnableAfterTime>().objects.Add(target); break;
				case "EnableDisableTimer": go.AddComponent<EnableDisableTimer>().behaviorReference = part; break;
				case "DynamicInTime":
					// The body starts kinematic so that DynamicInTime's switch to a dynamic body
					// changes the state.
					body.isKinematic = true;
					target.AddComponent<DynamicInTime>();
					break;
				case "ActionTimer":
					// ActionTimer starts counting only when it is executed, so the collider starts
					// off and Execute is called right after the build.
					part.enabled = false;
					ActionTimer action = go.AddComponent<ActionTimer>();
					action.interval = 1f;
					action.enableBehaviors.Add(part);
					break;
			}
		});
		if (timer == "ActionTimer")
			go.GetComponent<ActionTimer>().Execute();
		// "on" requires all three: target active, collider enabled and body not kinematic.
		System.Func<string> state = () => target.activeSelf && part.enabled && !body.isKinematic ? "on" : "off";
		// The first read comes after 30 frames (0.5 s), the second after 60 more (1.5 s), on
		// either side of the interval.
		EngineHost.Frames(30);
		string got = state();
		EngineHost.Frames(60);

		Assert.Equal(states, got + " " + state());
	}

	/// <summary>WhenGetInArea switches its lists while the target is inside and swaps them back on exit;
	/// with justOnce the first exit closes the cycle and destroys destroyOnExit, and a later visit
	/// changes nothing even when the area itself is kept (destroyAfterComplete off).</summary>
	[Fact]
	public void AnAreaSwitchesObjectsWhileTheTargetIsInsideAndClosesAfterOneVisit()
	{
		GameObject light = null, wall = null, smoke = null;
		Collider2D area = null, car = null, bird = null;
		EngineHost.Build(() =>
		{
			car = Body("Car");
			bird = Body("Bird");
			light = new GameObject("Light");
			light.SetActive(false);
			wall = new GameObject("Wall");
			smoke = new GameObject("Smoke");
			area = new GameObject("Area").AddComponent<Collider2D>();
			area.isTrigger = true;
			WhenGetInArea when = area.gameObject.AddComponent<WhenGetInArea>();
			when.target = car.gameObject;
			when.enableObjects.Add(light);
			when.disableObjects.Add(wall);
			when.destroyOnExit.Add(smoke);
			// The area object is kept after the cycle, so the later visit checks the closed cycle
			// and not a missing area.
			when.destroyAfterComplete = false;
		});
		EngineHost.Frame();

		// The bird is not the target, so its entry changes nothing.
		EngineHost.TriggerEnter(area, bird);
		Assert.False(light.activeSelf);
		EngineHost.TriggerEnter(area, car);
		Assert.True(light.activeSelf);
		Assert.False(wall.activeSelf);
		EngineHost.TriggerExit(area, car);
		// Destroy takes effect at the end of a frame, so one frame runs before smoke is checked
		// for null.
		EngineHost.Frame();
		Assert.False(light.activeSelf);
		Assert.True(wall.activeSelf);
		Assert.True(smoke == null && area != null);

		// The car's second entry leaves light and wall as they are, because the cycle closed on
		// the first exit.
		EngineHost.TriggerEnter(area, car);
		Assert.False(light.activeSelf);
		Assert.True(wall.activeSelf);
	}

	/// <summary>RandomObjects shows one of its objects, never the index the previous one showed; after
	/// index 0 any other object, the last one too, can be the one shown.</summary>
	[Fact]
	public void RandomObjectsShowsOneObjectAndCanPickEachOfTheOthers()
	{
		HashSet<int> picked = new HashSet<int>();
		for (int trial = 0; trial < 20; trial++)
		{
			List<GameObject> objects = new List<GameObject>();
			EngineHost.Build(() =>
			{
				// This single-object RandomObjects is created first and can only show index 0, so
				// the three-object one built next must avoid 0.
				new GameObject("Single").AddComponent<RandomObjects>().objectsRandom.Add(new GameObject("Only"));
				RandomObjects random = new GameObject("Random").AddComponent<RandomObjects>();
				for (int i = 0; i < 3; i++)
					objects.Add(new GameObject("Object" + i));
				random.objectsRandom.AddRange(objects);
			});
			EngineHost.Frame();
			int shown = objects.FindIndex(o => o.activeSelf);
			// Exactly one object is active: the first and last active indexes agree, and a case
			// with no active object adds -1, which the final set check fails.
			Assert.Equal(shown, objects.FindLastIndex(o => o.activeSelf));
			picked.Add(shown);
		}

		// Over 20 fresh builds both allowed indexes must show up, and index 0 never does.
		Assert.Equal(new HashSet<int> { 1, 2 }, picked);
	}

	/// <summary>The actions a trigger runs through ActionGeneric.ExecuteAll (null entries skipped): layer
	/// by name on itself, animator started, behaviours enabled, object activated, a named instance at the
	/// reference's place.</summary>
	[Fact]
	public void ActionsDoTheirOneChangeWhenRun()
	{
		GameObject self = null, door = null, prefab = null, spot = null;
		Animator animator = null;
		Collider2D part = null;
		List<ActionGeneric> actions = new List<ActionGeneric>();
		EngineHost.Build(() =>
		{
			self = new GameObject("Self");
			SetLayerAction layer = self.AddComponent<SetLayerAction>();
			layer.toLayerName = "Water";
			animator = self.AddComponent<Animator>();
			self.AddComponent<PlayAnimationAction>().animator = animator;
			part = self.AddComponent<Collider2D>();
			part.enabled = false;
			self.AddComponent<ActionEnableBehavior>().behaviors.Add(part);
			door = new GameObject("Door");
			door.SetActive(false);
			self.AddComponent<ActivationAction>().who = door;
			prefab = new GameObject("Crate");
			spot = new GameObject("Spot");
			spot.transform.position = new Vector3(4f, 2f, 0f);
			AlnoRo.Actions.InstanciateAction create = self.AddComponent<AlnoRo.Actions.InstanciateAction>();
			create.whoInstantiate = prefab;
			create.initialPositionRef = spot;
			create.setNameTo = "NewCrate";
			actions.AddRange(self.GetComponents<ActionGeneric>());
			// A null goes in at position 1, between real actions, so ExecuteAll has to skip it and
			// go on.
			actions.Insert(1, null);
		});
		// The animator is off before the actions run, so the later check shows PlayAnimationAction
		// turned it on.
		Assert.False(animator.enabled);

		ActionGeneric.ExecuteAll(actions);

		// "Water" is a built-in Unity layer with index 4.
		Assert.Equal(4, self.layer);
		Assert.True(animator.enabled && part.enabled && door.activeSelf);
		// The new instance is found by the name setNameTo gave it and sits at the reference's
		// position (4, 2, 0).
		Assert.Equal(new Vector3(4f, 2f, 0f), GameObject.Find("NewCrate").transform.position);
	}

	/// <summary>OnTouchDestroySomeOne: a touch whose ray hits the object's own 3D collider plays its
	/// sound and destroys the listed objects; a touch elsewhere does nothing.</summary>
	[Fact]
	public void ATouchOnTheObjectDestroysItsList()
	{
		GameObject rock = null;
		AudioSource sound = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			// ignoreInitialFrames is 0, so touches count from the first frame.
			new GameObject("Touches").AddComponent<EVRERA.Touching.UniqueTouchProvider>().ignoreInitialFrames = 0;
			GameObject button = new GameObject("Button");
			button.transform.position = new Vector3(2f, 1f, 0f);
			// A 3D collider at (2, 1); OnTouchDestroySomeOne reacts to a touch ray hitting it.
			button.AddComponent<Collider>();
			sound = button.AddComponent<AudioSource>();
			rock = new GameObject("Rock");
			button.AddComponent<OnTouchDestroySomeOne>().destroyList.Add(rock);
		});
		EngineHost.Frame();

		// The first touch is at (-2, 1) and misses the collider, so the rock survives; the second,
		// at (2, 1), hits it.
		EngineHost.SetTouches(TouchScene.At(-2f, 1f, TouchPhase.Began));
		EngineHost.Frames(2);
		Assert.True(rock != null);
		EngineHost.SetTouches(TouchScene.At(2f, 1f, TouchPhase.Began));
		EngineHost.Frames(2);
		Assert.True(rock == null && sound.isPlaying);
	}

	/// <summary>WhenObjectMovesNotifier, once LevelController hands it the head to watch: first
	/// movements once past 0.5, then the moved event past 2.5, after which it removes itself.</summary>
	[Fact]
	public void TheMovesNotifierRaisesFirstMovementsThenMovedOnce()
	{
		List<string> events = new List<string>();
		// Both handlers are subscribed before the build and log each event in the order it is
		// raised.
		GameEvents.instance.OnFirstMovements += () => events.Add("first");
		GameEvents.instance.OnObjectMoves += who => events.Add("moved " + who.name);
		GameObject head = null;
		WhenObjectMovesNotifier notifier = null;
		EngineHost.Build(() =>
		{
			head = new GameObject("Head");
			head.transform.position = new Vector3(10f, 0f, 0f);
			notifier = new GameObject("Notifier").AddComponent<WhenObjectMovesNotifier>();
		});
		// SetMonitoring is called directly here, in place of LevelController handing over the
		// head.
		notifier.SetMonitoring(head);
		EngineHost.Frames(2);

		// The first move goes 0.6 along x, past 0.5; the second puts the head 3 from its start
		// along y, past 2.5.
		head.transform.position = new Vector3(10.6f, 0f, 5f);
		EngineHost.Frames(2);
		head.transform.position = new Vector3(10f, 3f, 0f);
		EngineHost.Frames(3);

		Assert.Equal(new[] { "first", "moved Head" }, events);
		// The notifier has destroyed itself, so it compares equal to null and raises nothing
		// further.
		Assert.True(notifier == null);
	}
}
