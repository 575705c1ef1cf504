using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The game's wrapper over the PlayFab client: login, player name and data, cloud scripts and the
/// leaderboard. In testMode the game keeps its data in PlayerPrefs and makes no server calls.
/// Not connected to a server yet: every request answers through its failure callback.
/// </summary>
public class C_PlayFabManager : MonoBehaviour
{
    private const string NotConnected = "not connected";

    public static C_PlayFabManager Instance { get; private set; }

    /// <summary>
    /// Raised after a login; the argument tells whether the account is new.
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

    public void GuestLogin()
    {
        if (LoginFailed != null) LoginFailed(NotConnected);
    }

    public void PlayFabSocialLogin()
    {
        if (LoginFailed != null) LoginFailed(NotConnected);
    }

    public void GooglePlayLogin(string authToken)
    {
        if (LoginFailed != null) LoginFailed(NotConnected);
    }

    public void UpdatePlayerName(string displayName, Action onSuccess, Action<string> onFail)
    {
        if (onFail != null) onFail(NotConnected);
    }

    public void UpdatePlayerData(Dictionary<string, string> data, Action onSuccess, Action onFail)
    {
        if (onFail != null) onFail();
    }

    public void ExecuteServerScript(string functionName, object functionParameter, Action onSuccess, Action onFail)
    {
        if (onFail != null) onFail();
    }

    public void GetPlayerLeaderboard(Action<GetLeaderboardResult> onSuccess, Action<PlayFabError> onFail)
    {
        if (onFail != null) onFail(new PlayFabError());
    }

    public void GiveLeaderboardRewards(string itemInstanceId, Action onSuccess, Action onFail)
    {
        if (onFail != null) onFail();
    }
}
