// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local user that
// signs in on a later frame, or is refused when the environment variable GAME_SOCIAL_USER is set to an
// empty value (no account signed in on the device).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Later.Run(0f, () =>
			{
				authenticated = Environment.GetEnvironmentVariable("GAME_SOCIAL_USER") != "";
				if (callback != null) callback(authenticated);
			});
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// The namespace is imported by src/C_GameServicesManager.cs; nothing in it is used.
	internal static class GameCenterPlatform { }
}

namespace UnityEngine
{
	public static class Social
	{
		static ILocalUser user = new LocalUser();

		static Social()
		{
			Player.Resetting += () => user = new LocalUser();
		}

		public static ILocalUser localUser { get { return user; } }
	}
}
