// Stand-in for Unity's Application: player settings kept as state, Quit through the frame loop, OpenURL logged,
// persistentDataPath from GAME_DATA_DIR (default ~/.local/share/game-data).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Raised by Player.Quit after OnApplicationQuit.</summary>
		public static event Action quitting;

		public static bool runInBackground { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void Quit()
		{
			Player.Quit();
		}

		internal static void RaiseQuitting()
		{
			Player.Raise(quitting);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
