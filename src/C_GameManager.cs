/*
 * Runs as a single persistent manager that survives scene loads, owns the player's vibration,
 * music and sound-effect switches, and drives scene changes. SwitchScene can show a loading
 * transition, runs any pre-load coroutines one after another, and then loads the scene. Unity's
 * sceneLoaded event brings control back into ScreenLoadedRoutine, which initializes the new
 * scene's screen manager, hides the transition and only then calls OnScreenReady. The transition
 * object is shared through the loadingTransition field, which FakeLoad reads to animate its
 * slider. The manager also builds the two-player BattleBoard and shows a shared popup message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameDefine;

public class C_GameManager : MonoBehaviour
{
    public GameObject loadingPopUp;
    
    public C_ScreenManager currentScreenManager;
    public Coroutine searchGameRoutine;
    public BattleBoard battleBoard;
    public PrevBattleRecord prevBattleRecord;

    public S_LoadingTransition loadingTransition;

    public S_NameAlreadyExist myGirlfriend;

    /// <summary>
    /// Cached switch values; null means not yet read from PlayerPrefs, so the first getter call
    /// loads them.
    /// </summary>
    private bool? isEnableVibrate = null;

    private bool? isEnableMusic = null;

    private bool? isEnableSFX = null;

    private GameObject _loadingPopRef;

    private static C_GameManager _instance;
    
    
    /// <summary>
    /// Returns the instance of the GameManager.
    /// </summary>
    public static C_GameManager Instance
    {
        get
        {
            if (_instance == null) return null;
            return _instance;
        }
    }

    /// <summary>
    /// Fetches a component of type T from the manager's own GameObject, so other code can reach
    /// sibling components through the singleton.
    /// </summary>
    public T GetGameManagerComponent<T>()
    {
        return GetComponent<T>();
    }

    /// <summary>
    /// Stored in PlayerPrefs as 1 for on and 0 for off. The getter reads the key once and treats a
    /// missing key as on, and the setter updates the cache and writes the key at once. MusicActive
    /// and SFXActive follow the same pattern with their own keys.
    /// </summary>
    public bool VibrationActive
    {
        get
        {
            if (isEnableVibrate == null)
            {
                if (PlayerPrefs.HasKey("vibrate_active"))                
                    isEnableVibrate = PlayerPrefs.GetInt("vibrate_active") == 1 ? true : false;                
                else
                    isEnableVibrate = true;
            }

            return (bool)isEnableVibrate;
        }
        set
        {
            isEnableVibrate = value;

            if (value) PlayerPrefs.SetInt("vibrate_active", 1);
            else PlayerPrefs.SetInt("vibrate_active", 0);
        }
    }

    public bool MusicActive
    {
        get
        {
            if (isEnableMusic == null)
            {
                if (PlayerPrefs.HasKey("music_active"))                
                    isEnableMusic = PlayerPrefs.GetInt("music_active") == 1 ? true : false;                
                else
                    isEnableMusic = true;
            }

            return (bool)isEnableMusic;
        }
        set
        {
            isEnableMusic = value;

            if (value) PlayerPrefs.SetInt("music_active", 1);
            else PlayerPrefs.SetInt("music_active", 0);
        }
    }

    public bool SFXActive
    {
        get
        {
            if (isEnableSFX == null)
            {
                if (PlayerPrefs.HasKey("sfx_active"))
                    isEnableSFX = PlayerPrefs.GetInt("sfx_active") == 1 ? true : false;
                else
                    isEnableSFX = true;
            }

            return (bool)isEnableSFX;
        }
        set
        {
            isEnableSFX = value;

            if (value) PlayerPrefs.SetInt("sfx_active", 1);
            else PlayerPrefs.SetInt("sfx_active", 0);
        }
    }

    /// <summary>
    /// Keeps one manager: a second copy destroys its own GameObject, while the first becomes the
    /// instance and is kept across scene loads. Music is stopped before that check, so even a
    /// duplicate's Awake stops it when an audio manager is present.
    /// </summary>
    void Awake()
    {
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.StopMusic();
        }

        if (_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(this.gameObject);        

        // Reading each key and writing it back through the setter stores the default 1 when the
        // key was missing, so every key exists after the first launch and the cache is filled.
        if (PlayerPrefs.HasKey("vibrate_active"))
        {
            int value = PlayerPrefs.GetInt("vibrate_active");
            if (value == 0)
                VibrationActive = false;
            else
                VibrationActive = true;
        }
        else
            VibrationActive = true;

        if (PlayerPrefs.HasKey("music_active"))
        {
            int value = PlayerPrefs.GetInt("music_active");
            if (value == 0)
                MusicActive = false;
            else
                MusicActive = true;
        }
        else
            MusicActive = true;

        // Muting takes the negation: music switched off means mute is true.
        if (Locator.AudioManager != null) {
            Locator.AudioManager.MuteMusicAudio(!MusicActive);
        }

        if (PlayerPrefs.HasKey("sfx_active"))
        {
            int value = PlayerPrefs.GetInt("sfx_active");
            if (value == 0)
                SFXActive = false;
            else
                SFXActive = true;
        }
        else
            SFXActive = true;


        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.MuteSoundAudio(!SFXActive);
        }
        

        // Turns off multi-touch for the Input API across all scenes.
        Input.multiTouchEnabled = false;        
        // Only the surviving instance subscribes, because duplicates return before this line; each
        // later scene load then runs ScreenLoadedRoutine.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Finds the object tagged ScreenManager, waits for its InitializeScreen coroutine to finish,
    /// then waits for the loading transition to stop, and only then calls OnScreenReady. This order
    /// means a screen never starts its logic while controllers are still initializing or while the
    /// loading cover is up. A scene without a tagged screen manager only logs, and its transition
    /// is still stopped.
    /// </summary>
    IEnumerator ScreenLoadedRoutine(Scene scene, LoadSceneMode mode)
    {
        var screenManager = GameObject.FindGameObjectWithTag("ScreenManager");
            
        if (screenManager != null)
        {
            currentScreenManager = screenManager.GetComponent<C_ScreenManager>();
            yield return StartCoroutine(currentScreenManager.InitializeScreen());
        }
        else
        {
            Debug.Log("Screen Manager does not exist");
        }
        
        
        if (loadingTransition != null)
        {
            yield return loadingTransition.StopLoading();
        }

        if (screenManager != null)
        {
            currentScreenManager.OnScreenReady();
        }
    }

    /// <summary>
    /// When transition info is given, a new transition is created from the Resources prefab and its
    /// StartLoading is awaited before anything else. Pre-load routines then run strictly in order,
    /// and LoadScene is called last. Without info no new transition is created, and
    /// loadingTransition keeps whatever it held before.
    /// </summary>
    public IEnumerator SwitchScene(string sceneName, LoadingTransitionInfo? loadingTransitionInfo = null,
        params IEnumerator[] preLoadRoutines)
    {
        if (loadingTransitionInfo != null)
        {
            loadingTransition = 
                Instantiate(Resources.Load<GameObject>("Global/P_LoadingTransition")).GetComponent<S_LoadingTransition>();
            loadingTransition.Initialize(loadingTransitionInfo ?? new LoadingTransitionInfo());
            yield return loadingTransition.StartLoading();
        }

        if (preLoadRoutines != null)
        {
            foreach (var routine in preLoadRoutines)
            {
                yield return StartCoroutine(routine);
            }
        }

        Debug.Log("Switching scene to " + sceneName);
        // A single-mode load replaces the current scene; the persistent manager survives it and
        // resumes in OnSceneLoaded.
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Moves the transition's slider from initialValue toward targetValue at loadSpeed per second
    /// and updates the percent label each frame. With the defaults, 0 to 0.5 at speed 1, it takes
    /// about half a second and ends showing 50%. If initialValue already meets the target, the loop
    /// is skipped and the slider is set straight to targetValue.
    /// </summary>
    public IEnumerator FakeLoad(float initialValue = 0f, float targetValue = 0.5f, float loadSpeed = 1f)
    {
        // This is read when the iterator first runs, not when FakeLoad is called, so FakeLoad
        // passed as a pre-load routine to SwitchScene sees the transition that SwitchScene has
        // just created.
        var loading = loadingTransition;
        loading.loadingSlider.value = initialValue;

        while (loading.loadingSlider.value < targetValue)
        {
            yield return null;
            // The label is written before the move, so during the loop it trails the slider by one
            // frame; the lines after the loop set the final value and text.
            loading.loadingPercentage.text = ((int)(loading.loadingSlider.value*100)) + "%";
            loading.loadingSlider.value =
                Mathf.MoveTowards(loading.loadingSlider.value, targetValue, Time.deltaTime * loadSpeed);
        }

        loading.loadingSlider.value = targetValue;
        loading.loadingPercentage.text = ((int) (loading.loadingSlider.value * 100)) + "%";

    }

    /// <summary>
    /// Builds a board with a fixed game time of 180 and two PlayerAssets: index 0 is the local
    /// player and index 1 the opponent. Both take the battle settings loaded from the Resources
    /// asset, and max energy is assigned from playerLevel through p1 only.
    /// </summary>
    public BattleBoard GenerateBattleBoard(AreaId areaId, 
        DeckInfo playerDeck, List<ConsumablesInfo> playerConsumables, int playerLevel, int playerTrophy, string playerName,
        DeckInfo oppDeck, List<ConsumablesInfo> oppConsumables, int oppLevel, int oppTrophy, string oppName,
        BattleReward battleReward, BattlePenalty battlePenalty,
        SO_AISettings oppAiSettings)
    {
        var playerBattleSettings = Resources.Load<SO_PlayerBattleSettings>("21_ScriptableObjects/00_Global/PlayerBattleSettings").playerBattleSettings;
        var board = new BattleBoard();
        board.areaId = areaId;
        board.gameTime = 180;

        board.players = new PlayerAssets[2];
        board.reward = battleReward;
        board.penalty = battlePenalty;

        var p1 = new PlayerAssets();
        p1.controlType = ControlPanelType.PLAYER;      
        p1.playerBattleSettings = playerBattleSettings;
        Debug.Log("Set player max energy to 300...");
        p1.playerBattleSettings.maxEnergy = G_FormulaOne.GetMaxEnergy(playerLevel);

        p1.playerDeck = playerDeck;
        p1.playerId = 0;
        p1.playerLevel = playerLevel;
        p1.playerTrophy = playerTrophy;
        p1.playerName = playerName;        
        p1.consumableInfos = playerConsumables;

        board.players[0] = p1;

        var p2 = new PlayerAssets();
        // The opponent is a network player while Photon reports a connection, and otherwise an AI
        // driven by oppAiSettings.
        p2.controlType = PhotonNetwork.connected ? ControlPanelType.MULTIPLAYER : ControlPanelType.AI;
        p2.playerBattleSettings = playerBattleSettings;
        p2.playerDeck = oppDeck;
        p2.playerId = 1;
        p2.playerLevel = oppLevel;
        p2.playerTrophy = oppTrophy;
        p2.playerName = oppName;        
        p2.consumableInfos = oppConsumables;
        p2.aiSettings = oppAiSettings;

        board.players[1] = p2;

        return board;
    }

    /// <summary>
    /// Both sound helpers do nothing when no audio manager is registered.
    /// </summary>
    public void ButtonSFX()
    {
        if (Locator.AudioManager != null)
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_Button);
    }

    public void UpgradeSFX()
    {
        if (Locator.AudioManager != null)
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_UpgradeButton);
    }

    /// <summary>
    /// Creates the popup from the loadingPopUp prefab on first use and afterwards only toggles it.
    /// The instance is not marked DontDestroyOnLoad, so after a scene load Unity's null check
    /// reports it destroyed and the next call creates a fresh one.
    /// </summary>
    public void SetActiveLoadingPopUp(bool isTrue)
    {
        if (_loadingPopRef == null) // only instantiate loading object if there is no instance
        {
            _loadingPopRef = Instantiate(loadingPopUp);
        }

        _loadingPopRef.SetActive(isTrue);
    }

    /// <summary>
    /// Activates myGirlfriend, restarts its PopUp animation state, and hands the message plus the
    /// optional click callback, which may be null, to SetText.
    /// </summary>
    public void ShowPopupMessage(string message, Action onClickFunc = null)
    {
        myGirlfriend.gameObject.SetActive(true);
        myGirlfriend.GetComponent<Animator>().Play("PopUp");

        if (onClickFunc != null)
        {
            myGirlfriend.SetText(message, onClickFunc);
        }
        else
        {
            myGirlfriend.SetText(message, null);            
        }
    }




    /// <summary>
    /// Registered in Awake; each scene load starts a new ScreenLoadedRoutine on this persistent
    /// object, so the routine keeps running while the new scene sets up.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(ScreenLoadedRoutine(scene, mode));
    }

    
}
