// Stand-in for the Unity engine (UnityEngine): the host's handle on the screen, input and GUI clicks
// (the MEDIA part of EngineHost).
namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Screen.width/height (default 800x480).</summary>
		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Input.GetAxis(name) answers value until changed.</summary>
		public static void SetAxis(string name, float value)
		{
			Input.SetAxis(name, value);
		}

		/// <summary>Input.GetButton(name); GetButtonDown/Up are true in the next frame after a change.</summary>
		public static void SetButton(string name, bool down)
		{
			Input.buttons.Set(name, down);
		}

		/// <summary>Input.GetKey(key); GetKeyDown/Up are true in the next frame after a change.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			Input.keys.Set(key, down);
		}

		/// <summary>Input.touches/touchCount/GetTouch answer these until the next call.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		/// <summary>A click at a GUI point (origin top-left) for the next frame's GUI.Button calls.</summary>
		public static void Click(Vector2 guiPoint)
		{
			GUI.click = guiPoint;
		}

		/// <summary>Input.mousePosition (pixels, origin bottom-left) and the left button (0);
		/// GetMouseButtonDown/Up are true in the next frame after a change.</summary>
		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			Input.mousePosition = position;
			Input.mouseButtons.Set(0, buttonDown);
		}

		static partial void MediaBeginFrame()
		{
			Input.BeginFrame();
			GUI.matrix = Matrix4x4.identity;
		}

		static partial void MediaEndFrame()
		{
			GUI.click = null;
		}

		static partial void MediaReset()
		{
			Screen.Reset();
			Input.Reset();
			GUI.Reset();
			RenderSettings.Reset();
			QualitySettings.Reset();
			AudioListener.volume = 1f;
		}
	}
}
