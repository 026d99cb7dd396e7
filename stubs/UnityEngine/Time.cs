// Stand-in for Unity's UnityEngine.Time (the engine is not available here): simulated game time advanced by Runtime.Frame, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double frameTime, fixedTimeNow, realtime;
		internal static float frameDelta, unscaledDelta;
		internal static bool inFixedStep;
		static float scale = 1f;

		/// <summary>Game time at this frame's start; inside FixedUpdate the fixed step's time.</summary>
		public static float time { get { return (float)(inFixedStep ? fixedTimeNow : frameTime); } }
		/// <summary>Scaled seconds of this frame; inside FixedUpdate the fixed step.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>Sum of the unscaled frame times run so far (the simulation's real time).</summary>
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			frameTime = fixedTimeNow = realtime = 0;
			frameDelta = unscaledDelta = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
