// Stand-in for the PlayFab SDK's client models the game reads: a leaderboard page and its entries.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetLeaderboardResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class PlayerLeaderboardEntry
	{
		public string DisplayName;
		public string PlayFabId;
		public int Position;
		public int StatValue;
	}
}
