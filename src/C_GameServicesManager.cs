/*
 * Signs the player in to Google Play Games and passes the server auth result to C_PlayFabManager
 * for the backend login. LoginGameServices starts a 15-second timeout coroutine and activates the
 * Play Games platform. It then either requests the auth code at once or authenticates first, and a
 * successful code request stops the timer. If the timer runs out, or authentication fails and
 * zeroes it, the player is sent back to the login screen with a message and the saved login
 * session key is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class C_GameServicesManager : MonoBehaviour
{
    private static C_GameServicesManager _instance;
    public static C_GameServicesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<C_GameServicesManager>();

                if (_instance)
                    DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // Awake replaces any instance found earlier by the getter, so the most recently awakened
        // object becomes the singleton.
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Seconds left before TimeoutTimer gives up; a failed authentication also writes it to end the
    /// wait early.
    /// </summary>
    private float timeoutTime;

    /// <summary>
    /// Reused on each tick so no new wait object is allocated every second.
    /// </summary>
    private WaitForSeconds wait1Sec = new WaitForSeconds(1f);

    private Coroutine thisSessionRoutine;

    private void Start()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
            }
        });
    }

    public void LoginGameServices()
    {
        thisSessionRoutine = StartCoroutine(TimeoutTimer());

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
            .Builder()
            .AddOauthScope("profile")
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.GetServerAuthCode((code, authToken) =>
            {
                StopTimeoutRoutine();

                C_PlayFabManager.Instance.GooglePlayLogin(authToken);
            });
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.GetServerAuthCode((code, authToken) =>
                    {
                        StopTimeoutRoutine();

                        C_PlayFabManager.Instance.GooglePlayLogin(authToken);
                    }); ;
                }
                else
                {
                    Debug.Log("Error: ");
                    // Zeroing the countdown makes TimeoutTimer leave its loop at the next
                    // one-second tick and run the timeout path.
                    timeoutTime = 0f;
                }
            });
        }
    }

    IEnumerator TimeoutTimer()
    {
        timeoutTime = 15f;

        // Counts down in whole seconds: from 15 the loop runs 15 times, so the timeout fires about
        // 15 seconds after the call.
        while(timeoutTime > 0f)
        {
            yield return wait1Sec;
            timeoutTime -= 1;
        }

        Debug.LogWarning("Timeout...");

        StartCoroutine(C_GameManager.Instance.SwitchScene(
        "LoginScreen",
        new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
        C_GameManager.Instance.FakeLoad(0f, 0.5f, 1f)));

        C_GameManager.Instance.ShowPopupMessage("Unable to connect to Google Play Services. Please make sure you are logged in to Play Services", null);

        PlayerPrefs.DeleteKey("CurrentLoginSession");
    }

    private void StopTimeoutRoutine()
    {
        Debug.LogWarning("Stop timeout Routine...");

        // Null until LoginGameServices has run once.
        if (thisSessionRoutine != null)
            StopCoroutine(thisSessionRoutine);
    }
}
