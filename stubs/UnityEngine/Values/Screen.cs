// Stand-in for Unity's Screen and Handheld: a fixed portrait phone screen; vibration is only counted.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Handheld
	{
		/// <summary>How often the game asked the phone to vibrate (for tests).</summary>
		public static int vibrations { get; private set; }

		public static void Vibrate()
		{
			vibrations++;
		}
	}
}
