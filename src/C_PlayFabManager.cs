using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The game's wrapper over the PlayFab client: login, player name and data, cloud scripts and the
/// leaderboard. In testMode the game keeps its data in PlayerPrefs and makes no server calls.
/// Every answer comes from the server on a later frame, never inside the call.
/// </summary>
public class C_PlayFabManager : MonoBehaviour
{
    const string DeviceIdKey = "PlayFabDeviceId";
    const string TrophyStatistic = "Trophy";
    const string HighestTrophyStatistic = "HighestTrophy";

    public static C_PlayFabManager Instance { get; private set; }

    /// <summary>
    /// Raised after a login, once the player's saved data is loaded; the argument tells whether the
    /// player still has to be set up (a new account, or one that never picked a name).
    /// </summary>
    public static Action<bool> LoginCompleted;
    public static Action<string> LoginFailed;

    public bool testMode;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    #region Login

    /// <summary>
    /// Logs in with an id made once for this device and kept in PlayerPrefs.
    /// </summary>
    public void GuestLogin()
    {
        if (!PlayerPrefs.HasKey(DeviceIdKey))
        {
            PlayerPrefs.SetString(DeviceIdKey, Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }

        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            CustomId = PlayerPrefs.GetString(DeviceIdKey),
            CreateAccount = true,
            InfoRequestParameters = PlayerInfoRequest()
        }, OnLoginSuccess, OnLoginError);
    }

    /// <summary>
    /// Signs in to Google Play first; the game services manager hands the auth code to GooglePlayLogin.
    /// </summary>
    public void PlayFabSocialLogin()
    {
        C_GameServicesManager.Instance.LoginGameServices();
    }

    public void GooglePlayLogin(string authToken)
    {
        PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest
        {
            ServerAuthCode = authToken,
            CreateAccount = true,
            InfoRequestParameters = PlayerInfoRequest()
        }, OnLoginSuccess, OnLoginError);
    }

    GetPlayerCombinedInfoRequestParams PlayerInfoRequest()
    {
        return new GetPlayerCombinedInfoRequestParams
        {
            GetPlayerProfile = true,
            GetUserData = true,
            GetPlayerStatistics = true,
            GetUserInventory = true
        };
    }

    void OnLoginSuccess(LoginResult result)
    {
        var info = result.InfoResultPayload;
        string displayName = info.PlayerProfile != null ? info.PlayerProfile.DisplayName : null;
        bool isNew = result.NewlyCreated || string.IsNullOrEmpty(displayName);

        C_PlayerManager.Instance.InitPlayer();
        var missing = LoadPlayerData(C_PlayerManager.Instance.playerData, info);
        if (!isNew)
        {
            C_PlayerManager.Instance.playerData.PlayerName = displayName;
        }

        Debug.Log("Logged in " + result.PlayFabId + (isNew ? " (new player)" : ""));

        if (missing.Count == 0)
        {
            if (LoginCompleted != null) LoginCompleted(isNew);
            return;
        }

        UpdatePlayerData(missing, () =>
        {
            if (LoginCompleted != null) LoginCompleted(isNew);
        }, () =>
        {
            if (LoginFailed != null) LoginFailed("The new player's data could not be saved.");
        });
    }

    void OnLoginError(PlayFabError error)
    {
        Debug.LogWarning("Login failed: " + error.GenerateErrorReport());
        if (LoginFailed != null) LoginFailed(error.ErrorMessage);
    }

    /// <summary>
    /// Loads every key the C_PlayerManager.Save* methods store, as LoadPlayerDataLocally does from
    /// PlayerPrefs, and returns the starting values of the keys that are not saved yet (heroes, deck,
    /// chests, crown chest, shop), which LoadPlayerDataLocally also writes back.
    /// </summary>
    Dictionary<string, string> LoadPlayerData(D_PlayerData data, GetPlayerCombinedInfoResultPayload info)
    {
        var saved = info.UserData ?? new Dictionary<string, UserDataRecord>();
        var missing = new Dictionary<string, string>();

        var loaders = new Dictionary<string, Action<string>>
        {
            { "PlayerAllHeroCards", v => data.PlayerHeroes = JsonUtility.FromJson<PD_AllHeroCollections>(v) },
            { "PlayerCurrentDeck", v =>
                {
                    data.CurrentDeck = JsonUtility.FromJson<PD_CurrentDeck>(v);
                    data.CurrentDeckCost = C_PlayerManager.Instance.CurrentDeckCost(data.CurrentDeck.currentDeckHeroes);
                } },
            { "PlayerChestList", v => data.ChestOwned = JsonUtility.FromJson<PD_ChestOwned>(v) },
            { "PlayerCrownChest", v => data.CrownChestData = JsonUtility.FromJson<PD_CrownChest>(v) },
            { "PlayerShopHeroes", v => data.ShopHeroesData = JsonUtility.FromJson<PD_ShopHeroesInfo>(v) },
            { "PlayerExp", v =>
                {
                    data.PlayerExperience = int.Parse(v);
                    data.PlayerLevelOnLogin = D_AllStaticDatas.ExpToLevel(data.PlayerExperience);
                } },
            { "PlayerGold", v => data.PlayerGold = int.Parse(v) },
            { "PlayerGem", v => data.PlayerGems = int.Parse(v) },
            { "PlayerSavedConsume", v => data.PlayerConsumables = JsonUtility.FromJson<PD_Consumables>(v) },
            { "PlayerTutorialProgress", v => data.TutorialProgress = int.Parse(v) },
            { "IsGameFinished", v => data.GameFinished = int.Parse(v) },
            { "PlayersAdditionalInfo", v => data.PlayerAddInfo = JsonUtility.FromJson<PD_AdditionalInfo>(v) },
            { "ShopPromoInfo", v => data.ShopPromoInfo = JsonUtility.FromJson<ShopPromotionsInfo>(v) }
        };

        var startingValues = new Dictionary<string, Func<string>>
        {
            { "PlayerAllHeroCards", () => JsonUtility.ToJson(data.PlayerHeroes) },
            { "PlayerCurrentDeck", () => JsonUtility.ToJson(data.CurrentDeck) },
            { "PlayerChestList", () => JsonUtility.ToJson(data.ChestOwned) },
            { "PlayerCrownChest", () => JsonUtility.ToJson(data.CrownChestData) },
            { "PlayerShopHeroes", () => JsonUtility.ToJson(data.ShopHeroesData) }
        };

        foreach (var loader in loaders)
        {
            UserDataRecord record;
            if (saved.TryGetValue(loader.Key, out record))
            {
                loader.Value(record.Value);
            }
            else if (startingValues.ContainsKey(loader.Key))
            {
                missing.Add(loader.Key, startingValues[loader.Key]());
            }
        }

        // Trophies are statistics, kept by the "UpdateTrophy" cloud script. The highest goes first: the
        // trophy setter raises it when trophies reach it.
        if (info.PlayerStatistics != null)
        {
            var highest = info.PlayerStatistics.Find(s => s.StatisticName == HighestTrophyStatistic);
            var trophies = info.PlayerStatistics.Find(s => s.StatisticName == TrophyStatistic);
            if (highest != null) data.PlayerHighestTrophy = highest.Value;
            if (trophies != null) data.PlayerTrophies = trophies.Value;
        }

        // Leaderboard prizes are items the server grants; each is claimed with GiveLeaderboardRewards.
        data.AllLeaderboardRewards = new List<LeaderboardRewardInfos>();
        if (info.UserInventory != null)
        {
            foreach (var item in info.UserInventory)
            {
                data.AllLeaderboardRewards.Add(new LeaderboardRewardInfos(item.ItemId, item.ItemInstanceId));
            }
        }

        return missing;
    }

    #endregion

    #region Player data

    public void UpdatePlayerName(string displayName, Action onSuccess, Action<string> onFail)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = displayName },
            result =>
            {
                if (onSuccess != null) onSuccess();
            },
            error =>
            {
                Debug.LogWarning("Update name failed: " + error.GenerateErrorReport());
                if (onFail != null) onFail(error.ErrorMessage);
            });
    }

    public void UpdatePlayerData(Dictionary<string, string> data, Action onSuccess, Action onFail)
    {
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data },
            result =>
            {
                if (onSuccess != null) onSuccess();
            },
            error =>
            {
                Debug.LogWarning("Update player data failed: " + error.GenerateErrorReport());
                if (onFail != null) onFail();
            });
    }

    /// <summary>
    /// Runs a cloud-script function; a script that reports an error counts as a failure.
    /// </summary>
    public void ExecuteServerScript(string functionName, object functionParameter, Action onSuccess, Action onFail)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = functionName, FunctionParameter = functionParameter },
            result =>
            {
                if (result.Error != null)
                {
                    Debug.LogWarning("Cloud script " + functionName + " failed: " + result.Error.Error + " " + result.Error.Message);
                    if (onFail != null) onFail();
                    return;
                }
                if (onSuccess != null) onSuccess();
            },
            error =>
            {
                Debug.LogWarning("Cloud script " + functionName + " failed: " + error.GenerateErrorReport());
                if (onFail != null) onFail();
            });
    }

    #endregion

    #region Leaderboard

    public void GetPlayerLeaderboard(Action<GetLeaderboardResult> onSuccess, Action<PlayFabError> onFail)
    {
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = TrophyStatistic, StartPosition = 0, MaxResultsCount = 100 },
            onSuccess, onFail);
    }

    /// <summary>
    /// Claims a leaderboard prize by consuming its item on the server, then gives and saves its gold
    /// or gems.
    /// </summary>
    public void GiveLeaderboardRewards(string itemInstanceId, Action onSuccess, Action onFail)
    {
        PlayFabClientAPI.ConsumeItem(new ConsumeItemRequest { ItemInstanceId = itemInstanceId, ConsumeCount = 1 },
            result =>
            {
                D_PlayerData data = C_PlayerManager.Instance.playerData;
                LeaderboardRewardInfos claimed = data.AllLeaderboardRewards.Find(r => r.rewardInstanceId == itemInstanceId);
                LeaderboardRewardInfo prize = D_AllStaticDatas.GetLeaderboardRewardInfo(claimed.rewardId);
                if (prize.rewardType == RewardType.GOLD) data.PlayerGold += prize.rewardAmount;
                else data.PlayerGems += prize.rewardAmount;
                C_PlayerManager.Instance.SaveGoldAndGem(false);
                if (MainMenuPanel.RefreshPlayerUI != null) MainMenuPanel.RefreshPlayerUI(false);
                data.AllLeaderboardRewards.Remove(claimed);
                if (onSuccess != null) onSuccess();
            },
            error =>
            {
                Debug.LogWarning("Claiming the leaderboard prize failed: " + error.GenerateErrorReport());
                if (onFail != null) onFail();
            });
    }

    #endregion
}
