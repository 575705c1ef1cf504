// Stand-in for the PlayFab SDK's client models (PlayFab.ClientModels): the requests and results of the
// calls the game's C_PlayFabManager makes, with the SDK's member names.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetPlayerProfile;
		public bool GetUserData;
		public bool GetPlayerStatistics;
		public bool GetUserInventory;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public PlayerProfileModel PlayerProfile;
		public Dictionary<string, UserDataRecord> UserData;
		public List<StatisticValue> PlayerStatistics;
		public List<ItemInstance> UserInventory;
	}

	public class PlayerProfileModel
	{
		public string DisplayName;
	}

	public class UserDataRecord
	{
		public string Value;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
	}

	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithGoogleAccountRequest
	{
		public string ServerAuthCode;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	/// <summary>
	/// Empty in this stub; the SDK's result also carries the data version after the update.
	/// </summary>
	public class UpdateUserDataResult
	{
	}

	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
	}

	/// <summary>
	/// Only the error is kept here; the SDK's result also holds the function's return value and its
	/// logs.
	/// </summary>
	public class ExecuteCloudScriptResult
	{
		public ScriptExecutionError Error;
	}

	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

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

	public class ConsumeItemRequest
	{
		public string ItemInstanceId;
		public int ConsumeCount;
	}

	public class ConsumeItemResult
	{
		public string ItemInstanceId;
	}
}
