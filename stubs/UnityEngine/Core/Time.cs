// Stand-in for the Unity engine (UnityEngine): Time, following the frames the host runs (never the
// wall clock), so every run is repeatable.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		static float unscaledDelta;
		static float scaledTime;
		static float realTime;
		static int frames;
		/// <summary>Inside FixedUpdate deltaTime answers fixedDeltaTime, as in the engine.</summary>
		internal static bool inFixedStep;

		/// <summary>The last frame's length times timeScale.</summary>
		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time
		{
			get { return scaledTime; }
		}

		/// <summary>Unscaled seconds since the start (the sum of the frames' lengths).</summary>
		public static float realtimeSinceStartup
		{
			get { return realTime; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		internal static void BeginFrame(float dt)
		{
			frames++;
			unscaledDelta = dt;
			frameDelta = dt * timeScale;
			realTime += dt;
			scaledTime += frameDelta;
		}

		internal static void Reset()
		{
			frameDelta = unscaledDelta = scaledTime = realTime = 0f;
			frames = 0;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
