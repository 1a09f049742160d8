using System.Collections.Generic;
using EVRERA.Touching;
using UnityEngine;
using Xunit;

/// <summary>A touch scene as the menus hold it: an orthographic main camera (5 units high on 800x480,
/// so 48 pixels a unit, world origin at the screen centre), the touch provider and a monitor.</summary>
static class TouchScene
{
	public static Camera Camera(string name = "Main Camera")
	{
		GameObject go = new GameObject(name);
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		return cam;
	}

	public static TOUCH_MONITOR Monitor(TouchableGroup group, Camera cam = null)
	{
		new GameObject("Touches").AddComponent<UniqueTouchProvider>().ignoreInitialFrames = 1;
		TOUCH_MONITOR monitor = new GameObject("Monitor").AddComponent<TOUCH_MONITOR>();
		monitor.group = group;
		monitor.cameraUsed = cam;
		return monitor;
	}

	/// <summary>A touchable with a 2x1 box collider at world (x, y).</summary>
	public static T Button<T>(float x, float y, TouchableGroup group, Transform parent = null) where T : TouchableObject
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<Collider>().size = new Vector3(2f, 1f, 1f);
		T t = go.AddComponent<T>();
		t.group = group;
		return t;
	}

	/// <summary>The host's touch at world (x, y).</summary>
	public static Touch At(float x, float y, TouchPhase phase, int finger = 0)
	{
		return new Touch { fingerId = finger, position = new Vector2(400f + 48f * x, 240f + 48f * y), phase = phase };
	}
}

public class TouchTests : GameTestBase
{
	class Tapped : TouchablePhaseFiltered
	{
		public readonly List<string> got = new List<string>();

		public override void TouchingFiltered(TouchInfo touch)
		{
			got.Add(touch.fingerID + " " + touch.phase + " " + touch.position + " " + touch.raycastHit.Value.collider.gameObject.name);
		}
	}

	class Pressed : Button_Base
	{
		public int count;
		public override void OnTouchUp() { count++; }
	}

	class Worker : IWorker
	{
		public bool working, almostDone;
		public override bool IsWorkingNow() { return working; }
		public override bool IsWorkingNow_AlmostDone() { return almostDone; }
	}

	[Fact]
	public void ATouchOnATouchableReachesItsTouchingAsTouchInfo()
	{
		Tapped button = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.Menu);
			button = TouchScene.Button<Tapped>(2f, 1f, TouchableGroup.Menu);
		});
		EngineHost.SetTouches(TouchScene.At(2.5f, 1f, TouchPhase.Began, 3), TouchScene.At(2f, 1f, TouchPhase.Moved, 4),
			TouchScene.At(-3f, 0f, TouchPhase.Began, 5));

		EngineHost.Frame();
		Assert.Empty(button.got); // the provider's first frame is discarded
		EngineHost.Frame();

		Assert.Equal(new[] { "3 Began (520.0, 288.0) Tapped" }, button.got);
	}

	/// <summary>The monitor's own rules: group, enabled touchable, enabled camera, its phase filter and
	/// its restricted area (GUI rect of an 800x480 screen, top-left origin).</summary>
	[Theory]
	[InlineData("other group", false)]
	[InlineData("button disabled", false)]
	[InlineData("camera disabled", false)]
	[InlineData("monitor takes Ended only", false)]
	[InlineData("area top half", true)]
	[InlineData("area bottom half", false)]
	public void TheMonitorPassesOnlyWhatItsSettingsAllow(string setting, bool touched)
	{
		Tapped button = null;
		Camera cam = null;
		EngineHost.Build(() =>
		{
			cam = TouchScene.Camera();
			TOUCH_MONITOR monitor = TouchScene.Monitor(TouchableGroup.Menu);
			button = TouchScene.Button<Tapped>(2f, 2f, setting == "other group" ? TouchableGroup.MessageBox : TouchableGroup.Menu);
			button.enabled = setting != "button disabled";
			if (setting == "monitor takes Ended only")
				monitor.phaseFilter.Add(TouchPhase.Ended);
			monitor.useRestrictedArea = setting.StartsWith("area");
			monitor.restrictedArea = setting == "area top half" ? new Rect(0, 0, 800, 240) : new Rect(0, 240, 800, 240);
		});
		EngineHost.Frame();
		cam.enabled = setting != "camera disabled";
		EngineHost.SetTouches(TouchScene.At(2f, 2f, TouchPhase.Began));
		EngineHost.Frame();

		Assert.Equal(touched ? 1 : 0, button.got.Count);
	}

	/// <summary>The ray stops at the nearest touchable, and only the monitor of that touchable's group
	/// hands it the touch; a button behind it gets nothing.</summary>
	[Fact]
	public void OnlyTheNearestTouchableOfTheMonitorsGroupOwnsTheTouch()
	{
		Tapped menu = null, dialog = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.Menu);
			new GameObject("Monitor2").AddComponent<TOUCH_MONITOR>().group = TouchableGroup.MessageBox;
			menu = TouchScene.Button<Tapped>(0f, 0f, TouchableGroup.Menu);
			dialog = TouchScene.Button<Tapped>(0f, 0f, TouchableGroup.MessageBox);
			dialog.transform.position = new Vector3(0f, 0f, -1f);
		});
		EngineHost.Frame();
		EngineHost.SetTouches(TouchScene.At(0f, 0f, TouchPhase.Began));
		EngineHost.Frame();

		Assert.Empty(menu.got);
		Assert.Single(dialog.got);
	}

	[Fact]
	public void TheTouchProviderDiscardsItsFirstFramesAndKeepsOneInstance()
	{
		UniqueTouchProvider first = null, second = null;
		EngineHost.Build(() =>
		{
			first = new GameObject("Touches").AddComponent<UniqueTouchProvider>();
			first.ignoreInitialFrames = 3;
			second = new GameObject("Touches2").AddComponent<UniqueTouchProvider>();
		});
		EngineHost.SetTouches(TouchScene.At(0f, 0f, TouchPhase.Began));

		EngineHost.Frames(3);
		Assert.Empty(UniqueTouchProvider.touches);
		EngineHost.Frame();
		Assert.Single(UniqueTouchProvider.touches);
		Assert.True(second == null && first != null && UniqueTouchProvider.HasInstance);

		Object.Destroy(first.gameObject);
		EngineHost.Frame();
		Assert.False(UniqueTouchProvider.HasInstance);
	}

	/// <summary>A released mouse or touch over a ButtonFacade, found by the 3D ray or the 2D point query,
	/// reaches its Button_Base listeners unless the worker the monitor waits for is busy.</summary>
	[Theory]
	[InlineData(false, false, false, 1)]
	[InlineData(true, false, false, 1)]
	[InlineData(false, true, false, 0)]
	[InlineData(true, true, true, 1)]
	public void AReleaseOnAButtonFacadeCallsItsListeners(bool rayCast2D, bool working, bool almostDone, int calls)
	{
		Pressed pressed = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			Worker worker = new GameObject("Worker").AddComponent<Worker>();
			worker.working = working;
			worker.almostDone = almostDone;
			ClickOnButtonMonitor monitor = new GameObject("Clicks").AddComponent<ClickOnButtonMonitor>();
			monitor.userRayCast2D = rayCast2D;
			monitor.waitThisWorker = worker;
			GameObject button = new GameObject("Button");
			button.transform.position = new Vector3(-2f, 1f, 0f);
			if (rayCast2D)
				button.AddComponent<Collider2D>();
			else
				button.AddComponent<Collider>();
			pressed = button.AddComponent<Pressed>();
			button.AddComponent<ButtonFacade>().buttonsListeners.Add(pressed);
		});
		Vector3 point = new Vector3(400f - 96f, 240f + 48f, 0f);
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		EngineHost.SetMouse(point, false);
		EngineHost.Frames(2);

		Assert.Equal(calls, pressed.count);
	}
}
