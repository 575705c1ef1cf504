using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using GameDefine;
using Framework.Common.Event;

/// <summary>
/// Main menu top bar. It shows gold, gems, level and experience progress, and routes the plus and
/// settings buttons to their panels.
/// </summary>
public class MainMenuPanel : BasePanel
{
    public GameObject levelUpPanel;
    public Animator anim;

    public Transform transGoldIcon;
    public Transform transGemIcon;

    public C_CurrencyParticle controllerCurrencyParticle;


    private Button SettingButton;
    private Text GoldText;
    private Text GemText;
    private Text ExpText;
    private Text PlayerLevelText;

    private Slider ExpSlider;

    private Button PlusGoldButton;
    private Button PlusGemButton;

    private GameObject GemTab;


    protected override void OnRefresh()
    {
        // Waits 0.2 s before re-enabling the gem tab's raycasts. The restore is skipped while a
        // tutorial runs, so the tutorial keeps control of that input.
        Locator.CoroutineController.StartCoroutine(CoroutineUtils.DelaySeconds(() => { if (!Locator.TutorialUIManager.IsTutorialRunning) EventDispatcher.TriggerEvent("TutorialEvent.OnRestoreUiState", true); }, 0.2f));
    }//OnRefresh

    public override void AddListener()
    {
        EventDispatcher.AddListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
        EventDispatcher.AddListener<bool>("TutorialEvent.OnRestoreUiState", OnRestoreUiState);

        // RefreshPlayerUI is static, so RemoveListener must undo this subscription or a closed
        // panel stays subscribed.
        RefreshPlayerUI += RefreshPlayerInfoUI;
    }//AddListener

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
        EventDispatcher.RemoveListener<bool>("TutorialEvent.OnRestoreUiState", OnRestoreUiState);

        RefreshPlayerUI -= RefreshPlayerInfoUI;
    }//RemoveListener

    /// <summary>
    /// Each call flips this flag, so calls alternate: the first one raises the canvas and the next
    /// one restores it. An unpaired call leaves later calls inverted.
    /// </summary>
    bool isSwitchGemTabCanvasOrder = true;
    /// <summary>
    /// The path is relative to this panel and must lead to an object that has a Canvas.
    /// </summary>
    void OnSetAsLastSibling(string path)
    {
        Canvas canvas = transform.Find(path).GetComponent<Canvas>();
        if (isSwitchGemTabCanvasOrder)
        {
            canvas.overrideSorting = true;
        }
        else
        {
            canvas.overrideSorting = false;
        }
        isSwitchGemTabCanvasOrder = !isSwitchGemTabCanvasOrder;
    }//OnSetAsLastSibling

    void OnRestoreUiState(bool isOn)
    {
        GemTab.GetComponent<GraphicRaycaster>().enabled = isOn;
    }

    private void Awake()
    {
        // These child paths must match the prefab hierarchy. Start and InitPlayerInfoUI use these
        // references, so they are resolved here in Awake, which runs first.
        SettingButton = transform.GetComponent<Button>("TopPanel/SettingButton");
        SettingButton.onClick.AddListener(OnSettingButton);

        GoldText = transform.GetComponent<Text>("TopPanel/GoldTab/Text");
        GemText = transform.GetComponent<Text>("TopPanel/GemTab/Text");
        ExpText = transform.GetComponent<Text>("TopPanel/EXPBar/Txt_EXPProgress");
        ExpSlider = transform.GetComponent<Slider>("TopPanel/EXPBar/EXPSlider");
        PlayerLevelText = transform.GetComponent<Text>("TopPanel/EXPBar/CorePart/Text");

        PlusGoldButton = transform.GetComponent<Button>("TopPanel/GoldTab/+Button");
        PlusGoldButton.onClick.AddListener(OnPlusGoldButton);
        PlusGemButton = transform.GetComponent<Button>("TopPanel/GemTab/+Button");
        PlusGemButton.onClick.AddListener(OnPlusGemButton);

        GemTab = transform.Find("TopPanel/GemTab").gameObject;

    }//Awake

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.B))
        {
            C_PlayerManager.Instance.playerData.PlayerExperience += 10000;
            InitPlayerInfoUI(GoldText, GemText, ExpText, ExpSlider);
        }
#endif
    }


    private void Start()
    {
        // playerData can still be null at this point. In that case the bar keeps its prefab values
        // until RefreshPlayerUI fires.
        if (C_PlayerManager.Instance.playerData != null)
        {
            InitPlayerInfoUI(GoldText, GemText, ExpText, ExpSlider);
        }
        Locator.AudioManager.StopMusic();
        Locator.AudioManager.PlayMusic(AudioDefine.MUSIC_BGM_Mainmenu, true);
        Locator.AudioManager.MuteMusicAudio(!C_GameManager.Instance.MusicActive);
        Locator.AudioManager.MuteSoundAudio(!C_GameManager.Instance.SFXActive);
        // Registers this panel with the main menu controller so the controller can reach it.
        C_GameManager.Instance.currentScreenManager.GetGameController<C_MainMenu>().mainMenuPanel = this;

        
    }//Start

    #region UI Methods

    public static Action<bool> RefreshPlayerUI;

    /// <summary>
    /// Adds to the number currently shown, not to the player data. The text must hold a plain
    /// integer or int.Parse throws. The next InitPlayerInfoUI overwrites it with the stored value.
    /// </summary>
    public void IncrementGoldValue(int amount)
    {
        GoldText.text = (int.Parse(GoldText.text) + amount).ToString();
    }//IncrementGoldValue

    public void IncrementGemValue(int amount)
    {
        GemText.text = (int.Parse(GemText.text) + amount).ToString();
    }//IncrementGemValue

    public void OnGoldBarPressed()
    {
        anim.Play("GoldBar_Bounce");
    }//OnGoldBarPressed

    public void OnGemBarPressed()
    {
        anim.Play("GemBar_Bounce");
    }//OnGemBarPressed

    void OnPlusGoldButton()
    {
        C_GameManager.Instance.ButtonSFX();
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenShopPanelWithScrollValue", PlusButtonType.GOLD);
    }//OnPlusGoldButton

    void OnPlusGemButton()
    {
        C_GameManager.Instance.ButtonSFX();
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenShopPanelWithScrollValue", PlusButtonType.GEM);
    }//OnPlusGemButton

    /// <summary>
    /// The slider shows progress inside the current level, not total experience. For example, if
    /// levels 1 to 3 accumulate 300 and the player has 350, the bar shows 50 against
    /// PlayerNextTotalExp(4).
    /// </summary>
    void InitPlayerInfoUI(Text goldText, Text gemText, Text expText, Slider expSlider)
    {
        goldText.text = C_PlayerManager.Instance.playerData.PlayerGold.ToString();
        gemText.text = C_PlayerManager.Instance.playerData.PlayerGems.ToString();

        int playerCurrentLevel = D_AllStaticDatas.ExpToLevel(C_PlayerManager.Instance.playerData.PlayerExperience);
        int maxExp = G_FormulaOne.PlayerNextTotalExp(playerCurrentLevel);
        // Level 1 and below start from zero, because there is no earlier level whose accumulated
        // experience could be subtracted.
        int currentMinExp = playerCurrentLevel <= 1 ? 0 : D_AllStaticDatas.AccumulativeLevelExp(playerCurrentLevel - 1);

        if (C_PlayerManager.Instance.playerData.PlayerLevelOnLogin < playerCurrentLevel)
        {
            Debug.Log("Level up...");
            var instantiateGO = Instantiate(levelUpPanel);
            instantiateGO.GetComponent<Canvas>().worldCamera = Camera.main;
             // Raising the stored level here means the popup appears once per level gained, not on
             // every refresh.
             C_PlayerManager.Instance.playerData.PlayerLevelOnLogin = playerCurrentLevel;
        }

        int currentExp = C_PlayerManager.Instance.playerData.PlayerExperience - currentMinExp;
        if (playerCurrentLevel < 0)
        {
            PlayerLevelText.text = "Maxed";
        }
        else
        {
            PlayerLevelText.text = playerCurrentLevel.ToString();
        }
        expText.text = currentExp + "/" + maxExp;
        expSlider.maxValue = maxExp;
        expSlider.value = currentExp;

    }//InitPlayerInfoUI

    /// <summary>
    /// The flag only adds a log message. The values are reloaded either way.
    /// </summary>
    void RefreshPlayerInfoUI(bool isTrue)
    {
        if (isTrue)
        {
            Debug.Log("Play anim fly up gold...");
        }
        InitPlayerInfoUI(GoldText, GemText, ExpText, ExpSlider);
    }//RefreshPlayerInfoUI

    void OnSettingButton()
    {
        EventDispatcher.TriggerEvent("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons");
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        Locator.UIManager.OpenPanel<SettingPanel>();
        C_GameManager.Instance.ButtonSFX();
    }//OnSettingButton

    IEnumerator GemCoinFly(GameObject spawnPrefab, int spawnCounter)
    {
        yield return null;
    }

    #endregion

    #region Timer UI methods

    public static Action<Timer, int, ChestSlotId> UpdateChestTimer;
    public static Action<int, ChestSlotId> ReduceChestTimer;
    public static Action<ChestSlotId> InstantOpenChest;

    #endregion
}//MainMenuPanel
