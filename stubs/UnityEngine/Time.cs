// Stand-in for UnityEngine.Time: scaled game time advanced by the engine's fixed 1/60 s frames.
namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta, levelLoadTime;
		internal static bool inFixed;
		internal static double exactTime, exactFixedTime;
		public static float time { get { return (float)exactTime; } }
		public static float fixedTime { get { return (float)exactFixedTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		/// <summary>
		/// This is derived from the frame count at 60 per second, not from wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return frameCount / 60f; } }

		internal static void Reset()
		{
			frameDelta = levelLoadTime = 0; exactTime = exactFixedTime = 0; frameCount = 0; inFixed = false;
			timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
