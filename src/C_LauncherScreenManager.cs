/*
 * Decides where the app goes after launch. When the screen is ready it either resumes a saved
 * login session or goes straight to the login screen with a fade transition. Resuming fetches
 * server time, logs in through the PlayFab manager, and waits for the completion event before
 * moving to the main menu. The static login events are subscribed only while the component is
 * enabled, and the _loggingIn flag links LoginComplete to the waiting LoggingIn coroutine. A
 * failed login shows a popup whose button reloads the launcher scene.
 */
using UnityEngine;
using System.Collections;

public class C_LauncherScreenManager : C_ScreenManager
{
    Coroutine sessionLogin;
    string _sceneName;

    [SerializeField]
    string localizeLanguage;

    void OnEnable()
    {
        C_PlayFabManager.LoginCompleted += LoginComplete;
        C_PlayFabManager.LoginFailed += LoginFail;
    }

    void OnDisable()
    {
        C_PlayFabManager.LoginCompleted -= LoginComplete;
        C_PlayFabManager.LoginFailed -= LoginFail;
    }

    /// <summary>
    /// A stored session skips the login screen only when the PlayFab manager exists and is not in
    /// test mode; in every other case, including a missing manager, the target is LoginScreen.
    /// </summary>
    public override void OnScreenReady()
    {       
        _sceneName = "LoginScreen";
        if (C_PlayFabManager.Instance != null)
        {
            if (HaveSession() && !C_PlayFabManager.Instance.testMode)
            {
                _sceneName = "01_MainMenuScene";

                // Stops an earlier session attempt so that at most one runs.
                if (sessionLogin != null)
                    StopCoroutine(sessionLogin);
                sessionLogin = StartCoroutine(SessionLogin());
                return;
            }

            if (C_PlayFabManager.Instance.testMode)
                _sceneName = "LoginScreen";
        }

        // FakeLoad and GetServerTime are built here but run only inside SwitchScene, after the
        // fade has started, in that order.
        StartCoroutine(C_GameManager.Instance.SwitchScene(_sceneName,
            new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
            C_GameManager.Instance.FakeLoad(0, 0.5f, 1f), GetServerTime()));
    }

    public IEnumerator SessionLogin()
    {
        yield return StartCoroutine(ServerTimeGetter.singleton.IEnGetServerTime());
        yield return StartCoroutine(LoginWithSession());
    }

    public IEnumerator GetServerTime()
    {
        yield return StartCoroutine(ServerTimeGetter.singleton.IEnGetServerTime());
    }

    bool HaveSession()
    {
        if (PlayerPrefs.HasKey("CurrentLoginSession"))
            return true;
        else
            return false;
    }

    IEnumerator LoginWithSession()
    {
        // The stored session value is cast to LoginType. After a guest or social login is started,
        // the method waits in LoggingIn until the LoginCompleted handler clears _loggingIn.
        switch((LoginType)C_PlayerManager.Instance.CurrentLoginSession)
        {
            case LoginType.GUEST_LOGIN:
                C_PlayFabManager.Instance.GuestLogin();
                break;
            case LoginType.SOCIAL_LOGIN:
                C_PlayFabManager.Instance.PlayFabSocialLogin();
                break;
            default:
                Debug.LogWarning("No login session of this type found....");
                _sceneName = "LoginScreen";

                // An unknown session type goes straight to the login screen without waiting on
                // the login flag.
                StartCoroutine(C_GameManager.Instance.SwitchScene(_sceneName,
                    new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
                    C_GameManager.Instance.FakeLoad(0, 0.5f, 1f), GetServerTime()));
                yield break;
        }

        yield return StartCoroutine(LoggingIn());
    }

    /// <summary>
    /// Prepares player consumables and hero stats before releasing LoggingIn, so the main menu
    /// loads with them in place.
    /// </summary>
    private void LoginComplete(bool isNew)
    {
        C_PlayerManager.Instance.InitConsumables();
        C_PlayerManager.Instance.InitAllHeroesStats();

        _loggingIn = false;
    }

    /// <summary>
    /// Leaves _loggingIn set, so LoggingIn keeps waiting until the reload replaces this scene.
    /// </summary>
    private void LoginFail(string error)
    {
        C_GameManager.Instance.ShowPopupMessage("Login Fail. Please check your internet connection and try again.", () => ReloadThisScene());

    }

    /// <summary>
    /// Destroys any existing transition first so the reload, which passes no transition info, does
    /// not reuse it; the launcher scene then starts the whole flow again.
    /// </summary>
    private void ReloadThisScene()
    {
        _sceneName = "00_Launcher";

        if (C_GameManager.Instance.loadingTransition != null)
        {
            Destroy(C_GameManager.Instance.loadingTransition.gameObject);
        }
        StartCoroutine(C_GameManager.Instance.SwitchScene(_sceneName));
    }

    #region Loading
    /// <summary>
    /// Starts true for each scene instance and is cleared only by LoginComplete.
    /// </summary>
    bool _loggingIn = true;

    private IEnumerator LoggingIn()
    {
        while (_loggingIn)
        {            
            yield return null;
        }        

        // Server time was already fetched in SessionLogin, so only FakeLoad runs before the
        // switch.
        StartCoroutine(C_GameManager.Instance.SwitchScene(_sceneName,
            new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
            C_GameManager.Instance.FakeLoad(0,0.5f,1f)));
    }
    #endregion
}
