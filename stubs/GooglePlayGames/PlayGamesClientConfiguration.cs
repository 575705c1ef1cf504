// Stand-in for Google Play Games' PlayGamesClientConfiguration (0.9.x API) and its Builder: keeps the
// requested OAuth scopes.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		readonly string[] scopes;

		PlayGamesClientConfiguration(Builder builder)
		{
			scopes = builder.Scopes.ToArray();
		}

		public class Builder
		{
			internal readonly List<string> Scopes = new List<string>();

			public Builder AddOauthScope(string scope)
			{
				Scopes.Add(scope);
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration(this);
			}
		}
	}

	public enum CommonStatusCodes
	{
		SuccessCached = -1,
		Success = 0,
		ServiceMissing = 1,
		SignInRequired = 4,
		NetworkError = 7,
		InternalError = 8,
		Timeout = 15,
		Canceled = 16,
	}
}
