/*
 * Builds each debug and test component inside EngineHost.Build, advances frames so its start and
 * update logic runs, then checks what it shows or does. The checks cover the frame-rate text and
 * its single instance across a scene load, the resolution and file-found texts, TestCalc in play
 * and edit mode, a one-shot impulse, a joystick-driven test ship, the camera key switch and the
 * test button. Several tests read private fields through reflection.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The debug and test components, built as a test scene holds them.</summary>
public class DebugComponentTests : GameTestBase
{
	/// <summary>
	/// Creates a named object at (x, y, 0) and adds T to it; the tests use it for cameras and text
	/// meshes as well as for the components under test.
	/// </summary>
	static T Add<T>(string name, float x = 0f, float y = 0f) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		return go.AddComponent<T>();
	}

	[Fact]
	public void FpsDisplayShowsTheFrameRateAndItsRangeAndStaysSingleAcrossScenes()
	{
		// Resets the private static firstInstance so that an FPSDisplay left by an earlier test
		// does not count as the first one here.
		typeof(FPSDisplay).GetField("firstInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		FieldInfo text = typeof(FPSDisplay).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance);
		FPSDisplay first = null, second = null;
		EngineHost.RegisterScene("A", () => first = Add<FPSDisplay>("FPS"));
		EngineHost.RegisterScene("B", () => second = Add<FPSDisplay>("FPS"));
		EngineHost.LoadScene("A");
		// Five frames of 1/50 s give 50 fps, and with only those samples the range reads [50-50].
		// Five more at 1/25 s bring the current value to 25 while 50 is still in the range. After
		// 250 more, the 50 has left the range.
		EngineHost.Frames(5, 1f / 50f);
		Assert.Equal("50 fps   [50-50]", text.GetValue(first));
		EngineHost.Frames(5, 1f / 25f);
		Assert.Equal("25 fps   [25-50]", text.GetValue(first));
		EngineHost.Frames(250, 1f / 25f);
		Assert.Equal("25 fps   [25-25]", text.GetValue(first));

		EngineHost.LoadScene("B");
		EngineHost.Frame();
		// Unity's overloaded equality reports the destroyed display as null: the one from scene A
		// survives the load and the new one removes itself.
		Assert.True(first != null && second == null);
	}

	[Fact]
	public void TextDisplaysShowTheScreenAndWhetherTheFileIsThere()
	{
		EngineHost.SetScreen(1280, 720);
		File.WriteAllText(DataFile("save.dat"), "x");
		ShowFileFound found = null, missing = null;
		TextMesh resolution = null;
		EngineHost.Build(() =>
		{
			Camera cam = Add<Camera>("Main Camera", 3f, 4f);
			cam.tag = "MainCamera";
			resolution = Add<TextMesh>("Resolution");
			resolution.gameObject.AddComponent<ShowResolution>();
			found = Add<TextMesh>("Found").gameObject.AddComponent<ShowFileFound>();
			found.textMesh = found.GetComponent<TextMesh>();
			found.fileName = DataFile("save.dat");
			missing = Add<TextMesh>("Missing").gameObject.AddComponent<ShowFileFound>();
			missing.textMesh = missing.GetComponent<TextMesh>();
			missing.fileName = DataFile("none.dat");
		});
		EngineHost.Frame();
		Assert.Equal("w(1280),h(720),Language(words_en)", resolution.text);
		// The camera sits at (3, 4), so the text is expected 5 below it and at z 10.
		Assert.Equal(new Vector3(3f, -1f, 10f), resolution.transform.position);
		Assert.Equal("found: " + DataFile("save.dat"), found.textMesh.text);
		Assert.Equal("not found: " + DataFile("none.dat"), missing.textMesh.text);
	}

	[Fact]
	public void TestCalcRemovesItselfAtPlayAndShowsItsResultOnItsMarkerInTheEditor()
	{
		TestCalc calc = null;
		GameObject lerp = null;
		EngineHost.Build(() => calc = Add<TestCalc>("Calc"));
		EngineHost.Frame();
		// In play mode TestCalc destroys itself by the next frame; the edit-mode run below keeps
		// it.
		Assert.True(calc == null);

		EngineHost.EditMode = true;
		EngineHost.Build(() =>
		{
			calc = Add<TestCalc>("Calc");
			calc.alvo = new GameObject("Alvo");
			calc.alvo.transform.position = new Vector3(5f, 0f, 0f);
			calc.showLerpPos = lerp = new GameObject("Lerp");
			calc.showLerpUnclampedPos = new GameObject("Unclamped");
			calc.showTowards = new GameObject("Towards");
			calc.lerpFactor = 0.5f;
		});
		EngineHost.Frame();
		Assert.True(calc != null);
		// Halfway (lerpFactor 0.5) from the origin to the target at (5, 0, 0) puts the lerp marker
		// at (2.5, 0, 0).
		Assert.Equal(new Vector3(2.5f, 0f, 0f), lerp.transform.position);
	}

	[Fact]
	public void ImpulseTestPushesTheBodyOnceAndShowVelocityShowsItsSpeed()
	{
		ImpulseTest impulse = null;
		ShowVelocityOnEditor show = null;
		EngineHost.Build(() =>
		{
			Rigidbody2D body = Add<Rigidbody2D>("Body");
			show = body.gameObject.AddComponent<ShowVelocityOnEditor>();
			impulse = Add<ImpulseTest>("Impulse");
			impulse.who = body;
			impulse.direction = new Vector2(3f, 4f);
			impulse.applyForce = 250f;
			impulse.applyTorque = 10f;
			impulse.executeNow = true;
		});
		EngineHost.Frame();
		// executeNow is cleared after the push, and the unchanged velocity over two more frames
		// shows there is no second push; the (3, 4) direction gives y/x = 4/3.
		Assert.False(impulse.executeNow);
		Vector2 pushed = impulse.who.velocity;
		Assert.Equal(4f / 3f, pushed.y / pushed.x, 4);
		EngineHost.Frames(2);
		Assert.Equal(pushed, impulse.who.velocity);
		Assert.Equal(pushed.magnitude, show.linear);
		Assert.True(show.angular > 0f);
		Assert.Equal(impulse.who.angularVelocity, show.angular);
	}

	[Fact]
	public void PilotNaveTesteTurnsAndFiresItsRocketFromTheJoystick()
	{
		PilotNaveTeste pilot = null;
		JoystickUSB joystick = null;
		EngineHost.Build(() =>
		{
			pilot = Add<PilotNaveTeste>("Nave");
			pilot.bodyMove = pilot.gameObject.AddComponent<Rigidbody2D>();
			// Turned 90° about z, the ship's up axis points along -x, which is where the brake
			// push is expected to show, with no y component.
			pilot.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			joystick = Add<JoystickUSB>("Joystick");
		});
		EngineHost.Frame();
		joystick.ResetFirstUsage();
		joystick.SetPilot(pilot);
		joystick.StandBy();
		Rigidbody2D body = pilot.bodyMove;

		EngineHost.SetAxis("P1Axis1X", 1f);
		EngineHost.Frames(3);
		Assert.True(body.angularVelocity < 0f);
		EngineHost.SetAxis("P1Axis1X", -1f);
		body.angularVelocity = 0f;
		EngineHost.Frame();
		Assert.True(body.angularVelocity > 0f);

		EngineHost.SetAxis("P1Axis1X", 0f);
		EngineHost.SetButton("P1Brake", true);
		EngineHost.Frame();
		Assert.True(body.velocity.x < 0f);
		Assert.Equal(0f, body.velocity.y, 3);
	}

	[Fact]
	public void EnableCameraOnKeyTurnsItsCameraOnAndTheOthersOff()
	{
		Camera own = null, other = null, kept = null;
		EngineHost.Build(() =>
		{
			own = Add<Camera>("Camera1");
			other = Add<Camera>("Camera2");
			kept = Add<Camera>("Hud");
			EnableCameraOnKey onKey = own.gameObject.AddComponent<EnableCameraOnKey>();
			onKey.ignoreThisCamera.Add(kept);
		});
		// Before any frame has run, both cameras outside ignoreThisCamera are already off and the
		// ignored one stays on.
		Assert.False(own.enabled || other.enabled);
		Assert.True(kept.enabled);

		other.enabled = true;
		EngineHost.SetKey(KeyCode.Alpha1, true);
		EngineHost.Frame();
		Assert.True(own.enabled);
		Assert.False(other.enabled);
		Assert.True(kept.enabled);
	}

	[Fact]
	public void TestButtonPastItsValidityDateDestroysItselfAndOpensNothing()
	{
		EngineHost.RegisterScene("Test", () => { });
		TestButton button = null;
		EngineHost.Build(() =>
		{
			button = Add<TestButton>("TestButton");
			button.levelNameTest = "Test";
		});
		// A touch with no argument is expected to destroy the button by the next frame without
		// loading the Test scene.
		button.Touching(null);
		EngineHost.Frame();
		Assert.True(button == null);
		Assert.NotEqual("Test", Application.loadedLevelName);
	}
}
