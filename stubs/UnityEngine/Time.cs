// Stand-in for the Unity engine's Time: the clock the Driver advances frame by frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue, deltaTimeValue, realtimeValue, fixedTimeValue, unscaledDeltaTimeValue;
		internal static int frameCountValue;
		static float scale = 1f;

		public static float time { get { return timeValue; } }
		public static float deltaTime { get { return deltaTimeValue; } }
		/// <summary>
		/// Unsmoothed here, unlike Unity's.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTimeValue; } }
		/// <summary>
		/// Fixed at 0.02, Unity's default; Unity also lets it be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return realtimeValue; } }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Reset()
		{
			timeValue = deltaTimeValue = realtimeValue = fixedTimeValue = unscaledDeltaTimeValue = 0f;
			frameCountValue = 0;
			scale = 1f;
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTimeValue = dt;
			deltaTimeValue = dt * scale;
			timeValue += deltaTimeValue;
			realtimeValue += dt;
			frameCountValue++;
		}
	}
}
