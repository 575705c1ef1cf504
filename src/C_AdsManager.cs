/*
 * Wraps Unity Ads for rewarded videos. Start initializes the SDK and launches a retry coroutine
 * that keeps reinitializing until the rewarded placement reports ready. ShowRewardedAd adds the
 * caller's reward to finishAds, mutes audio and shows the ad. HandleShowResult pays the reward
 * only on a finished view, then restores volume, clears the queued reward and restarts
 * initialization and retrying for the next ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class C_AdsManager : MonoBehaviour
{
    private static C_AdsManager _instance;
    public static C_AdsManager Instance
    {
        get
        {
            // Resolved lazily; the first object found is kept and marked to survive scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType<C_AdsManager>();

                if (_instance)
                    DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    public bool enableTestMode;

    public string gameId = "YOUR_UNITY_ADS_GAME_ID";

    public string rewardedAds = "rewardedVideo";

    /// <summary>
    /// Seconds between readiness checks in RetryInitAds, and also the delay before the first check.
    /// </summary>
    public int retryInitAdsTime = 100;

    public System.Action finishAds;

    private Coroutine _refreshAds;

    private void Start()
    {
        InitAds();
        RefreshAds();
    }

    public void InitAds()
    {
        if (Advertisement.isSupported)
        {
            // Initialize is skipped when the default placement already reports ready.
            if (!Advertisement.IsReady())
            {
                Advertisement.Initialize(gameId, enableTestMode);
            }
        }
    }

    public void ShowRewardedAd(System.Action rewardFunction)
    {
        // When the placement isn't ready nothing happens, so rewardFunction is never called.
        if (Advertisement.IsReady(rewardedAds))
        {
            Debug.Log("Ads ready and show...");

            // Added with +=, so rewards from several calls made before a result arrives would all
            // run together.
            finishAds += rewardFunction;

            AudioListener.volume = 0f;

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(rewardedAds, options);
        }
    }

    public bool RewardedAdsReady()
    {
        if (Advertisement.IsReady(rewardedAds))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                //GET REWARD HERE!!!
                if (finishAds != null)
                {
                    finishAds();
                }
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        AudioListener.volume = 1f;

        // Cleared on every result, so a skipped or failed view discards the queued reward rather
        // than holding it for the next ad.
        finishAds = null;

        InitAds();
        RefreshAds();
    }

    IEnumerator RetryInitAds()
    {
        yield return new WaitForSeconds(retryInitAdsTime);

        while (!RewardedAdsReady())
        {
            InitAds();

            yield return new WaitForSeconds(retryInitAdsTime);
        }
    }

    void RefreshAds()
    {
        // Stopping the old coroutine first keeps only one retry loop running.
        if (_refreshAds != null)
            StopCoroutine(_refreshAds);

        _refreshAds = StartCoroutine(RetryInitAds());
    }
}
