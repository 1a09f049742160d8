// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI (GUI, GUIStyle, GUIUtility,
// ScaleMode) and GUIElement/GUITexture. Nothing is drawn; a button answers true when the host's click of
// this frame (EngineHost.Click, GUI coordinates, origin top-left) lies in its Rect, seen through
// GUI.matrix. The first button that takes the click uses it up.
namespace UnityEngine
{
	public static class GUI
	{
		internal static Vector2? click;

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Clicked(position);
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(position);
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
		}

		static bool Clicked(Rect position)
		{
			if (click == null)
				return false;
			if (!position.Contains(Unmatrixed(click.Value)))
				return false;
			click = null;
			return true;
		}

		// The GUI point that GUI.matrix maps onto the screen point (the matrix scales/rotates in the xy plane).
		static Vector2 Unmatrixed(Vector2 point)
		{
			Matrix4x4 m = matrix;
			float x = point.x - m.m03, y = point.y - m.m13;
			float det = m.m00 * m.m11 - m.m01 * m.m10;
			return new Vector2((m.m11 * x - m.m01 * y) / det, (m.m00 * y - m.m10 * x) / det);
		}

		internal static void Reset()
		{
			click = null;
			color = Color.white;
			matrix = Matrix4x4.identity;
		}
	}

	public class GUIStyle
	{
	}

	public static class GUIUtility
	{
		/// <summary>Rotates the GUI about a point: GUI.matrix = T(pivot) R(angle) T(-pivot) GUI.matrix.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			Matrix4x4 rotation = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one);
			GUI.matrix = rotation * GUI.matrix;
		}
	}

	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleToFit = 2
	}

	public class GUIElement : Behaviour
	{
		/// <summary>True when the screen point (pixels, origin bottom-left) lies on the element.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return ScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y));
		}

		internal virtual Rect ScreenRect()
		{
			return new Rect();
		}
	}

	public class GUITexture : GUIElement
	{
		/// <summary>Pixel offset and size added to the transform's place (viewport) and scale (parts of the screen).</summary>
		public Rect pixelInset { get; set; }

		internal override Rect ScreenRect()
		{
			Vector3 position = transform.position;
			Vector3 scale = transform.localScale;
			Rect inset = pixelInset;
			float w = scale.x * Screen.width + inset.width;
			float h = scale.y * Screen.height + inset.height;
			return new Rect(position.x * Screen.width - scale.x * Screen.width * 0.5f + inset.x,
				position.y * Screen.height - scale.y * Screen.height * 0.5f + inset.y, w, h);
		}
	}
}
