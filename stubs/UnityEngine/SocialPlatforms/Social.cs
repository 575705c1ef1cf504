// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local user that
// signs in on a later frame; its id comes from the environment variable GAME_SOCIAL_USER
// (default "local-user").
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	class LocalUser : ILocalUser
	{
		public string userName { get; private set; }
		public string id { get; private set; }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Later.Run(0f, () =>
			{
				id = Environment.GetEnvironmentVariable("GAME_SOCIAL_USER");
				if (string.IsNullOrEmpty(id)) id = "local-user";
				userName = id;
				authenticated = true;
				if (callback != null) callback(true);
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
