// Stand-in for Unity's Time: a game clock advanced by Player.Step in fixed frames (repeatable runs, no wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double unscaledD;
		internal static int frame;
		static float delta;
		static float unscaledDelta;
		static float scale = 1f;

		public static float deltaTime { get { return delta; } }

		public static float unscaledDeltaTime { get { return unscaledDelta; } }

		public static float time { get { return (float)timeD; } }

		public static float unscaledTime { get { return (float)unscaledD; } }

		public static int frameCount { get { return frame; } }

		/// <summary>
		/// This is unscaled game time, advanced only by Player frames, unlike Unity, where it is
		/// wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			frame++;
			unscaledDelta = step;
			delta = step * scale;
			unscaledD += step;
			timeD += delta;
		}

		internal static void Reset()
		{
			timeD = unscaledD = 0;
			frame = 0;
			delta = unscaledDelta = 0f;
			scale = 1f;
		}
	}
}
