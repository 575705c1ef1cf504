/*
 * Drives the login screen. The Google Play or guest button calls LoginFunction, which shows a
 * loading popup and then either starts a C_PlayFabManager login or, in PlayFab test mode, builds
 * the player from local data and finishes at once. Results arrive through PlayFab's static
 * LoginCompleted and LoginFailed events, which are subscribed while the screen is enabled. A new
 * account goes to the name input, where OnSetName saves the name before moving on, and a returning
 * player goes straight to the main menu scene with the chosen login type recorded as the session.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class C_LoginController : C_ScreenManager
{
    /// <summary>
    /// Set only on the non-test path of LoginFunction, and read by SaveLoginSession after login
    /// succeeds.
    /// </summary>
    private LoginType currentLoginType;

    public Text socialLoginTxt;
    public Image socialLoginIcon;
    public Image guestLoginIcon;
    public Button socialLoginBtn;
    public Button guestLoginBtn;
    public GameObject inputNameObj;
    public Button changeNameBtn;

    [Header("Sprites ref")]
    public Sprite googlePlayIcon;
    public Sprite gameCenterIcon;
    public Sprite guestGPIcon;
    public Sprite guestGCIcon;

    /// <summary>
    /// Read from the game manager when this component is created; InitializeScreen passes its
    /// slider's current value as the first FakeLoad argument.
    /// </summary>
    S_LoadingTransition _loadingTransition = C_GameManager.Instance.loadingTransition;

    public override IEnumerator InitializeScreen()
    {
        yield return StartCoroutine(C_GameManager.Instance.FakeLoad(_loadingTransition.loadingSlider.value, 1f, 1f));
    }

    public override void OnScreenReady()
    {
    }

    private void Awake()
    {
        // The screen always starts with the Google Play sprites and label.
        socialLoginIcon.sprite = googlePlayIcon;
        guestLoginIcon.sprite = guestGPIcon;
        socialLoginTxt.text = "Google Play";
    }

    private void Start()
    {
        socialLoginBtn.onClick.AddListener(() =>
        {
            LoginFunction(LoginType.SOCIAL_LOGIN);
        });

        guestLoginBtn.onClick.AddListener(() =>
        {
            LoginFunction(LoginType.GUEST_LOGIN);
        });
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static events from
        // calling this screen while it is inactive, and from adding the handler twice.
        C_PlayFabManager.LoginCompleted += LoginComplete;
        C_PlayFabManager.LoginFailed += OnLoginFail;
    }

    private void OnDisable()
    {
        C_PlayFabManager.LoginCompleted -= LoginComplete;
        C_PlayFabManager.LoginFailed -= OnLoginFail;
    }

    void OnLoginFail(string error)
    {
        C_GameManager.Instance.SetActiveLoadingPopUp(false);

        C_GameManager.Instance.ShowPopupMessage("Login Fail. Please check your internet connection and try again.", null);
    }

    private void LoginFunction(LoginType loginType)
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button);
        }

        C_GameManager.Instance.SetActiveLoadingPopUp(true);

        if (C_PlayFabManager.Instance.testMode)
        {
            Debug.Log("swtich scene...load player data from player prefs...");

                // customData may be null, and in that case InitPlayer receives null.
                if (C_PlayerManager.Instance.customData != null)
                {
                    Debug.Log("Init player...");
                    C_PlayerManager.Instance.InitPlayer(C_PlayerManager.Instance.customData.playerDataContainer);
                }
                else
                {
                    C_PlayerManager.Instance.InitPlayer(null);
                }

            C_PlayerManager.Instance.LoadPlayerDataLocally();

            // Test mode treats the player as returning, so the name prompt is skipped.
            LoginComplete(false);
        }
        else
        {
            if (loginType == LoginType.GUEST_LOGIN)
            {
                C_PlayFabManager.Instance.GuestLogin();
            }
            else if (loginType == LoginType.SOCIAL_LOGIN)
            {
                C_PlayFabManager.Instance.PlayFabSocialLogin();
            }

            currentLoginType = loginType;
        }
    }

    private void LoginComplete(bool isNew)
    {
        C_PlayerManager.Instance.InitConsumables();

        C_PlayerManager.Instance.InitAllHeroesStats();

        C_GameManager.Instance.SetActiveLoadingPopUp(false);

        // A new account hides both login buttons and waits for OnSetName; the session is saved
        // only once a name is set.
        if (isNew)
        {
            socialLoginBtn.gameObject.SetActive(false);
            guestLoginBtn.gameObject.SetActive(false);

            inputNameObj.SetActive(true);
        }
        else
        {
            inputNameObj.SetActive(false);

            StartCoroutine(C_GameManager.Instance.SwitchScene(
                "01_MainMenuScene",
                new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
                C_GameManager.Instance.FakeLoad(0f, 0.5f, 1f)));

            SaveLoginSession();
        }
    }

    private void SaveLoginSession()
    {
        Debug.Log(currentLoginType);

        switch (currentLoginType)
        {
            case LoginType.GUEST_LOGIN:
                // Guest is stored as 1 and social as 0; any other value leaves the stored session
                // untouched.
                C_PlayerManager.Instance.CurrentLoginSession = 1;
                break;
            case LoginType.SOCIAL_LOGIN:
                C_PlayerManager.Instance.CurrentLoginSession = 0;
                break;
            default:
                break;
        }
    }

    public void OnSetName(InputField thisText)
    {
        C_GameManager.Instance.SetActiveLoadingPopUp(true);

        // On success the name is copied locally, the session saved and the main menu loaded; on
        // failure the popup shows the error and the player stays on the name input.
        C_PlayFabManager.Instance.UpdatePlayerName(thisText.text, () =>
        {
            C_GameManager.Instance.SetActiveLoadingPopUp(false);

            C_PlayerManager.Instance.playerData.PlayerName = thisText.text;

            SaveLoginSession();

            StartCoroutine(C_GameManager.Instance.SwitchScene(
                "01_MainMenuScene",
                new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f),
                C_GameManager.Instance.FakeLoad(0f, 0.5f, 1f)));
        },

        (string error) =>
        {
            C_GameManager.Instance.SetActiveLoadingPopUp(false);

            C_GameManager.Instance.ShowPopupMessage("Update name failed: " + error, null);
        });
    }

    private void LoginFailed()
    {
        C_GameManager.Instance.SetActiveLoadingPopUp(false);
    }
}
