// Stand-in for the PlayFab game server: accounts, unique display names of 3 to 25 characters, user
// data, statistics and the leaderboard ranked from them, inventory, and the game's cloud-script
// functions "UpdateTrophy" and "UpdatePlayerPenalty"; kept in playfab-server.json under
// Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	internal static class PlayFabServer
	{
		/// <summary>The statistic the cloud scripts keep the trophies in; the leaderboard ranks it.</summary>
		const string TrophyStatistic = "Trophy", HighestTrophyStatistic = "HighestTrophy";

		internal class Refusal : Exception
		{
			public readonly PlayFabError Error;

			public Refusal(int httpCode, string error, string message) : base(message)
			{
				Error = new PlayFabError { HttpCode = httpCode, Error = error, ErrorMessage = message };
			}
		}

		class Account
		{
			public string PlayFabId;
			public string DisplayName;
			public Dictionary<string, string> Data = new Dictionary<string, string>();
			public Dictionary<string, int> Statistics = new Dictionary<string, int>();
			public List<ItemInstance> Inventory = new List<ItemInstance>();
		}

		// Accounts by their login: "custom:<id>" or "google:<auth code>"; the session is the signed-in login.
		static Dictionary<string, Account> accounts;
		static string session;

		static PlayFabServer()
		{
			Player.Resetting += () =>
			{
				accounts = null;
				session = null;
			};
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playfab-server.json"); } }

		static Dictionary<string, Account> Accounts
		{
			get
			{
				if (accounts == null)
					accounts = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(FilePath))
						: new Dictionary<string, Account>();
				return accounts;
			}
		}

		static Account SignedIn()
		{
			Account account;
			if (session == null || !Accounts.TryGetValue(session, out account))
				throw new Refusal(401, "NotAuthenticated", "Must be logged in to call this method");
			return account;
		}

		/// <summary>Applies a change and writes the file; a change that cannot be written is undone and refused.</summary>
		static void Store(Action change)
		{
			string before = JsonConvert.SerializeObject(Accounts);
			change();
			try
			{
				File.WriteAllText(FilePath, JsonConvert.SerializeObject(accounts, Formatting.Indented));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				accounts = JsonConvert.DeserializeObject<Dictionary<string, Account>>(before);
				throw new Refusal(503, "ServiceUnavailable", "The data could not be stored: " + e.Message);
			}
		}

		public static LoginResult Login(string login, bool createAccount, GetPlayerCombinedInfoRequestParams info)
		{
			bool created = !Accounts.ContainsKey(login);
			if (created && !createAccount) throw new Refusal(400, "AccountNotFound", "User not found");
			if (created) Store(() => accounts[login] = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() });
			session = login;
			var account = SignedIn();
			var payload = new GetPlayerCombinedInfoResultPayload();
			if (info != null && info.GetPlayerProfile) payload.PlayerProfile = new PlayerProfileModel { DisplayName = account.DisplayName };
			if (info != null && info.GetUserData) payload.UserData = account.Data.ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value });
			if (info != null && info.GetPlayerStatistics) payload.PlayerStatistics = account.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
			if (info != null && info.GetUserInventory) payload.UserInventory = account.Inventory.Select(i => new ItemInstance { ItemId = i.ItemId, ItemInstanceId = i.ItemInstanceId }).ToList();
			return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created, InfoResultPayload = payload };
		}

		public static UpdateUserTitleDisplayNameResult UpdateDisplayName(string name)
		{
			var account = SignedIn();
			if (name.Length < 3 || name.Length > 25)
				throw new Refusal(400, "InvalidParams", "The display name must be 3 to 25 characters long");
			if (Accounts.Values.Any(a => a != account && string.Equals(a.DisplayName, name, StringComparison.OrdinalIgnoreCase)))
				throw new Refusal(400, "NameNotAvailable", "Name not available");
			Store(() => account.DisplayName = name);
			return new UpdateUserTitleDisplayNameResult { DisplayName = name };
		}

		public static UpdateUserDataResult UpdateUserData(Dictionary<string, string> data)
		{
			var account = SignedIn();
			Store(() =>
			{
				foreach (var pair in data) account.Data[pair.Key] = pair.Value;
			});
			return new UpdateUserDataResult();
		}

		/// <summary>The functions store what their arguments say: trophies as statistics, the game's end as user data.</summary>
		public static ExecuteCloudScriptResult ExecuteCloudScript(string functionName, object parameter)
		{
			var account = SignedIn();
			var args = parameter == null ? new JObject() : JObject.FromObject(parameter);
			switch (functionName)
			{
				case "UpdateTrophy":
					Store(() =>
					{
						account.Statistics[TrophyStatistic] = (int)args["newTrophyProgress"];
						account.Statistics[HighestTrophyStatistic] = (int)args["newHighestProgress"];
					});
					break;
				case "UpdatePlayerPenalty":
					Store(() =>
					{
						account.Data["IsGameFinished"] = ((int)args["gameFinished"]).ToString();
						account.Statistics[TrophyStatistic] = (int)args["playerTrophies"];
					});
					break;
				default:
					return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + functionName } };
			}
			return new ExecuteCloudScriptResult();
		}

		public static GetLeaderboardResult GetLeaderboard(string statistic, int start, int count)
		{
			SignedIn();
			var ranked = Accounts.Values.Where(a => a.Statistics.ContainsKey(statistic))
				.OrderByDescending(a => a.Statistics[statistic]).Skip(start).Take(count).ToList();
			return new GetLeaderboardResult
			{
				Leaderboard = ranked.Select((a, i) => new PlayerLeaderboardEntry
				{
					PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, Position = start + i, StatValue = a.Statistics[statistic]
				}).ToList()
			};
		}

		public static ConsumeItemResult ConsumeItem(string itemInstanceId)
		{
			var account = SignedIn();
			if (!account.Inventory.Any(i => i.ItemInstanceId == itemInstanceId))
				throw new Refusal(400, "ItemNotFound", "No item " + itemInstanceId + " in the inventory");
			// The whole item instance is removed, whatever ConsumeCount the request asked for; the
			// service subtracts that count from the item's remaining uses and removes the instance
			// only once none are left.
			Store(() => account.Inventory.RemoveAll(i => i.ItemInstanceId == itemInstanceId));
			return new ConsumeItemResult { ItemInstanceId = itemInstanceId };
		}
	}
}
