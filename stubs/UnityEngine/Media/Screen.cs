// Stand-in for the Unity engine (UnityEngine): Screen, Resolution, ScreenOrientation. The size is set
// by the host (EngineHost.SetScreen); the rest only holds values.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 480;
		/// <summary>
		/// This stub always answers true and has no setter, unlike Unity, where Screen.fullScreen
		/// can be set and reports the window's actual state.
		/// </summary>
		public static bool fullScreen { get { return true; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
		public static int sleepTimeout { get; set; } = -2;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		internal static void Reset()
		{
			width = 800;
			height = 480;
			orientation = ScreenOrientation.Landscape;
			sleepTimeout = -2;
			autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
			autorotateToPortrait = autorotateToPortraitUpsideDown = true;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum ScreenOrientation
	{
		Landscape = 3,
		AutoRotation = 5
	}
}
