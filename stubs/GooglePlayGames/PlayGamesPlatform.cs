// Stand-in for Google Play Games' PlayGamesPlatform: a local sign-in whose server auth code comes from
// the setting GAME_GOOGLE_AUTH_CODE (default "local-auth-code"), answered on the next frame.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		readonly PlayGamesClientConfiguration configuration;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
				return instance;
			}
		}

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			this.configuration = configuration;
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
		{
			string code = Environment.GetEnvironmentVariable("GAME_GOOGLE_AUTH_CODE");
			if (string.IsNullOrEmpty(code))
				code = "local-auth-code";
			Later.Run(0f, () => callback(CommonStatusCodes.Success, code));
		}
	}
}
