// Stand-in for UnityEngine.Time (Unity engine), for running the game's scripts outside Unity.
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>Game time advances only when the host runs a frame; timeScale scales it.</summary>
	public static class Time
	{
		private static Stopwatch s_clock = Stopwatch.StartNew();

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		/// <summary>Real seconds since the start (or since EngineHost.Reset).</summary>
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		internal static void BeginFrame(float unscaledDeltaTime)
		{
			frameCount++;
			Time.unscaledDeltaTime = unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			frameCount = 0;
			timeScale = 1f;
			s_clock = Stopwatch.StartNew();
		}
	}
}
