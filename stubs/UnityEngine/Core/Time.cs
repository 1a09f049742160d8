// Stand-in for the Unity engine (UnityEngine): Time, following the frames the host runs (never the
// wall clock), so every run is repeatable.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		static float unscaledDelta;
		static float realTime;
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

		/// <summary>Unscaled seconds since the start (the sum of the frames' lengths).</summary>
		public static float realtimeSinceStartup
		{
			get { return realTime; }
		}

		internal static void BeginFrame(float dt)
		{
			unscaledDelta = dt;
			frameDelta = dt * timeScale;
			realTime += dt;
		}

		internal static void Reset()
		{
			frameDelta = unscaledDelta = realTime = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
