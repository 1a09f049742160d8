// Stand-in for the Unity engine (UnityEngine): Input, KeyCode, Touch, TouchPhase. The host sets the
// state (EngineHost.SetAxis/SetButton/SetKey/SetTouches/SetMouse); the "Down"/"Up" answers are true
// during the one frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Presses<string> buttons = new Presses<string>();
		internal static readonly Presses<KeyCode> keys = new Presses<KeyCode>();
		internal static readonly Presses<int> mouseButtons = new Presses<int>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;

		public static bool anyKey { get { return keys.AnyHeld || buttons.AnyHeld || mouseButtons.AnyHeld; } }
		public static bool anyKeyDown { get { return keys.AnyDown || buttons.AnyDown || mouseButtons.AnyDown; } }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		/// <summary>
		/// A name the host never set answers 0 here, whereas Unity throws an ArgumentException for
		/// an axis that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// An unknown button name answers false here, whereas Unity throws an ArgumentException for
		/// a button that is not set up in its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.Held(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttons.Down(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttons.Up(buttonName); }

		public static bool GetKey(KeyCode key) { return keys.Held(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Down(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.Up(key); }

		public static bool GetMouseButton(int button) { return mouseButtons.Held(button); }
		public static bool GetMouseButtonDown(int button) { return mouseButtons.Down(button); }
		public static bool GetMouseButtonUp(int button) { return mouseButtons.Up(button); }

		internal static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		internal static void SetTouches(Touch[] value)
		{
			touchList = value == null ? new Touch[0] : (Touch[])value.Clone();
		}

		/// <summary>Start of a frame: what changed since the last frame becomes this frame's Down/Up.</summary>
		internal static void BeginFrame()
		{
			buttons.Roll();
			keys.Roll();
			mouseButtons.Roll();
		}

		internal static void Reset()
		{
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			mouseButtons.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
			simulateMouseWithTouches = true;
		}

		/// <summary>Held keys as set by the host, and the frame's went-down/went-up sets.</summary>
		internal sealed class Presses<T>
		{
			readonly HashSet<T> held = new HashSet<T>();
			readonly HashSet<T> before = new HashSet<T>();
			readonly HashSet<T> down = new HashSet<T>();
			readonly HashSet<T> up = new HashSet<T>();

			public bool AnyHeld { get { return held.Count > 0; } }
			public bool AnyDown { get { return down.Count > 0; } }

			public bool Held(T key) { return held.Contains(key); }
			public bool Down(T key) { return down.Contains(key); }
			public bool Up(T key) { return up.Contains(key); }

			public void Set(T key, bool pressed)
			{
				if (pressed)
					held.Add(key);
				else
					held.Remove(key);
			}

			public void Roll()
			{
				down.Clear();
				up.Clear();
				foreach (T key in held)
					if (!before.Contains(key))
						down.Add(key);
				foreach (T key in before)
					if (!held.Contains(key))
						up.Add(key);
				before.Clear();
				before.UnionWith(held);
			}

			public void Clear()
			{
				held.Clear();
				before.Clear();
				down.Clear();
				up.Clear();
			}
		}
	}

	/// <summary>The keys the game reads, with the engine's numbers.</summary>
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Alpha1 = 49,
		A = 97,
		F1 = 282
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
