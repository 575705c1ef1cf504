/*
 * Bottom navigation bar of the main menu. Three toggles (PVP, Deck, Shop) pick screens of a
 * horizontal scroll-snap by raising OnHorizontalScrollSnapGoToScreen, and the selected toggle's
 * label is drawn full white while the others are dimmed to half alpha. Awake finds the toggles,
 * and Start then pairs them with panel types in uiTypes. The order of uiTypes must match
 * UITypeEnum, because indexes into it come from that enum and from events. The bar also opens the
 * leaderboard and achievement pop-ups and tracks whether a pop-up is open, so Escape opens the
 * quit panel only when none is open and no tutorial runs. It reacts to tutorial events that raise
 * canvases or switch raycasting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;
using static Framework.Common.Event.Events;

public class BottomMainMenuPanel : BasePanel
{
    public static System.Action<HeroId> RefreshHeroCardUI;
    public static System.Action<HeroId> SetNewHeroCard;

    /// <summary>
    /// 鎖住Deck按鈕
    /// </summary>
    [SerializeField]
    private GameObject deckLockButton;
    [SerializeField]
    private CustomToggle deckToggleScript;
    [SerializeField]
    private Image deckBtnImg;

    /// <summary>
    /// 鎖住Shop按鈕
    /// </summary>
    [SerializeField]
    private GameObject shopLockButton;
    [SerializeField]
    private CustomToggle shopToggleScript;
    [SerializeField]
    private Image shopBtnImg;

    /// <summary>
    /// 鎖住Deck及Shop按鈕的顏色
    /// </summary>
    [SerializeField]
    private Color lockedColor;

    /// <summary>
    /// 跳頁延遲時間
    /// </summary>
    [SerializeField]
    private float swipeDelayTime = 0.5f;

    /// <summary>
    /// 當前跳頁時間
    /// </summary>
    private float currentSwipeTime;

    // buttons
    Button LeaderboardButton;
    Button AchievementsButton;

    CustomToggle PVPToggle;
    CustomToggle DeckToggle;
    CustomToggle ShopToggle;
    CustomToggle SocialToggle;

    RectTransform rectTransform;

    bool isCanSwipe = true;
    Vector3 fp;   //First touch position
    Vector3 lp;   //Last touch position
    float dragDistance;  //minimum distance for a swipe to be registered

    // ui index
    int uiTypesIndex = 0;

    Vector2 oldPosition;
    Vector2 newPosition;
    /// <summary>
    /// Set true when this bar opens a pop-up and overwritten by OnOpenPopUpPanel events, for
    /// example false when the achievement panel closes; while true, Escape does nothing here.
    /// </summary>
    bool m_isPopUpPanelOpen;

    Color defaultColor = Color.white;
    /// <summary>
    /// White at half alpha, built in Awake. It is used for dimmed toggle icons and labels, and for
    /// Deck and Shop icons after unlocking.
    /// </summary>
    Color alphaColor;

    // tutorial
    float togglesDelayEnableTime = 0.5f; //of tutorial
    /// <summary>
    /// Flipped on each OnSetAsLastSibling call, so successive calls alternate between raising a
    /// canvas and restoring one.
    /// </summary>
    bool isSwitchGemTabCanvasOrder = true;
    bool isSwipeLeft = true;

    Vector2 previousTouchPosition = new Vector2(260, 0);

    /// <summary>
    /// Each subscription here has a matching removal in RemoveListener, and the two lists must stay
    /// in step so every handler is undone.
    /// </summary>
    public override void AddListener()
    {
        EventDispatcher.AddListener<string>(TutorialEvent.OnSetAsLastSibling, OnSetAsLastSibling);
        EventDispatcher.AddListener<bool>(TutorialEvent.OnRestoreUiState, OnRestoreUiState);

        // Swipe UIs
        EventDispatcher.AddListener<int>(PanelEvent.OnSelectedToggleOffOtherToggles, OnSelectedToggleOffOtherToggles);

        // others
        EventDispatcher.AddListener<bool>(PanelEvent.OnOpenPopUpPanel, OnOpenPopUpPanel);
        EventDispatcher.AddListener<PlusButtonType>(PanelEvent.OnOpenShopPanelWithScrollValue, OnOpenShopPanelWithScrollValue);
    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener<string>(TutorialEvent.OnSetAsLastSibling, OnSetAsLastSibling);
        EventDispatcher.RemoveListener<bool>(TutorialEvent.OnRestoreUiState, OnRestoreUiState);

        // Swipe UIs
        EventDispatcher.RemoveListener<int>(PanelEvent.OnSelectedToggleOffOtherToggles, OnSelectedToggleOffOtherToggles);

        // others
        EventDispatcher.RemoveListener<bool>(PanelEvent.OnOpenPopUpPanel, OnOpenPopUpPanel);
        EventDispatcher.RemoveListener<PlusButtonType>(PanelEvent.OnOpenShopPanelWithScrollValue, OnOpenShopPanelWithScrollValue);
    }

    /// <summary>
    /// 鎖住Deck按鈕
    /// </summary>
    public void LockDeckButton(bool isTrue)
    {
        // Locking shows the lock overlay, makes the toggle non-interactive and tints its icon
        // lockedColor. Unlocking reverses this, but sets the icon to alphaColor, the dimmed look,
        // rather than full white.
        if (isTrue == true)
        {
            deckLockButton.gameObject.SetActive(true);
            deckToggleScript.interactable = false;
            deckBtnImg.color = lockedColor;
        }
        else
        {
            deckLockButton.gameObject.SetActive(false);
            deckToggleScript.interactable = true;
            deckBtnImg.color = alphaColor;
        }
    }

    /// <summary>
    /// 鎖住Shop按鈕
    /// </summary>
    public void LockShopButton(bool isTrue)
    {
        // Same lock and unlock steps as LockDeckButton, applied to the Shop toggle.
        if(isTrue == true)
        {
            shopLockButton.gameObject.SetActive(true);
            shopToggleScript.interactable = false;
            shopBtnImg.color = lockedColor;
        }
        else
        {
            shopLockButton.gameObject.SetActive(false);
            shopToggleScript.interactable = true;
            shopBtnImg.color = alphaColor;
        }
    }

    /// <summary>
    /// Finds the Canvas at the given child path. Depending on the alternating flag, it either gives
    /// that canvas its own sorting and an active raycaster, or turns both off. The path only picks
    /// the canvas, so two calls for the same path raise it and then restore it.
    /// </summary>
    void OnSetAsLastSibling(string path)
    {
        var canvas = transform.Find(path).GetComponent<Canvas>();

        var raycast = canvas.GetComponent<GraphicRaycaster>();

        if (isSwitchGemTabCanvasOrder)
        {
            canvas.overrideSorting = true;
            raycast.enabled = true;
        }
        else
        {
            canvas.overrideSorting = false;
            raycast.enabled = false;
        }


        isSwitchGemTabCanvasOrder = !isSwitchGemTabCanvasOrder;
    }

    void OnRestoreUiState(bool isOn)
    {
        // Only the PVP and Deck raycasters are switched. The tutorial passes false at its start to
        // block taps on them and true on release.
        PVPToggle.GetComponent<GraphicRaycaster>().enabled = isOn;
        DeckToggle.GetComponent<GraphicRaycaster>().enabled = isOn;
    }

    void OnSelectedToggleOffOtherToggles(int index)
    {
        // Clearing every toggle first leaves exactly the one at index on; index is a UITypeEnum
        // value from 0 to 2.
        for (int i = 0; i < uiTypesLength; i++)
        {
            uiTypes[i].Toggle.isOn = false;
        }

        uiTypes[index].Toggle.isOn = true;
    }

    void OnOpenPopUpPanel(bool isPopUpPanelOpen)
    {
        m_isPopUpPanelOpen = isPopUpPanelOpen;
    }

    void OnOpenShopPanelWithScrollValue(PlusButtonType value)
    {
        // Selects the Shop toggle and scrolls the snap view to the Shop screen.
        uiTypesIndex = (int)UITypeEnum.ShopPanel;
        uiTypes[uiTypesIndex].Toggle.isOn = true;
        EventDispatcher.TriggerEvent<int>(PanelEvent.OnHorizontalScrollSnapGoToScreen, (int)UITypeEnum.ShopPanel);
    }

    UIType[] uiTypes;
    int uiTypesLength;

    void Start()
    {
        // Built in Start because the toggle fields are assigned in Awake. The order follows
        // UITypeEnum, so uiTypes[2] is the Shop entry.
        uiTypes = new UIType[] {
            new UIType(typeof(PVPPanel), PVPToggle),
            new UIType(typeof(DeckPanel), DeckToggle),
            new UIType(typeof(ShopPanel), ShopToggle)
        };

        uiTypesLength = uiTypes.Length;

        // Registers this bar on the current main menu controller.
        C_GameManager.Instance.currentScreenManager.GetGameController<C_MainMenu>().bottomMainMenuPanel = this;

        // Dims every icon and label, then brightens the PVP label, which matches PVP being on from
        // Awake.
        SetAllToggleImageAlpha();
        SetAllToggleTextAlpha();
        uiTypes[0].Toggle.GetComponentInChildren<Text>().color = defaultColor;
    }

    void Awake()
    {
        alphaColor = defaultColor;
        // Half-transparent white: (1, 1, 1, 0.5).
        alphaColor.a = 0.5f;

        // Swipe controller
        PVPToggle = transform.GetComponent<CustomToggle>("ToggleGroup/PVPButton");
        // PVP starts selected. Its value-changed listener is added afterwards, so this assignment
        // does not fire it.
        PVPToggle.isOn = true;
        PVPToggle.onClick.AddListener(OnPVPToggle);
        PVPToggle.onValueChanged.AddListener(OnPVPToggleValueChanged);

        DeckToggle = transform.GetComponent<CustomToggle>("ToggleGroup/DeckButton");
        DeckToggle.onClick.AddListener(OnDeckToggle);
        DeckToggle.onValueChanged.AddListener(OnDeckToggleValueChanged);

        ShopToggle = transform.GetComponent<CustomToggle>("ToggleGroup/ShopButton");
        ShopToggle.onClick.AddListener(OnShopToggle);
        ShopToggle.onValueChanged.AddListener(OnShopToggleValueChanged);

        SocialToggle = transform.GetComponent<CustomToggle>("SocialButton");


        LeaderboardButton = transform.GetComponent<Button>("LeaderboardButton");
        LeaderboardButton.onClick.AddListener(OnLeaderboardButton);
        AchievementsButton = transform.GetComponent<Button>("AchievementsButton");
        AchievementsButton.onClick.AddListener(OnAchievementsButton);

        // Integer arithmetic truncates: a 1080-pixel-wide screen gives 16200/100 = 162, and a
        // 1079-pixel one gives 161.
        dragDistance = Screen.width * 15 / 100; //dragDistance is 15% of screen width
    }

    private float currentTogglesDelayTime;
    private bool isTogglesDelayEnableTimeStart;

    void Update()
    {
        // The deck view's card buttons are disabled before the quit prompt opens.
        if (Input.GetKeyDown(KeyCode.Escape) == true && (!Locator.TutorialUIManager.IsTutorialRunning && !m_isPopUpPanelOpen))
        {
            EventDispatcher.TriggerEvent(DeckPanelEvent.DisableCollectionAndCurrentCardsButtons);
            Locator.UIManager.OpenPanel<QuitGamePanel>();
        }
    }

    void SetAllToggleImageAlpha()
    {
        for (int i = 0; i < uiTypesLength; i++)
        {
            // Expects each toggle's first child to hold the icon Image.
            uiTypes[i].Toggle.transform.GetChild(0).GetComponent<Image>().color = alphaColor;
        }
    }

    void SetAllToggleTextAlpha()
    {
        for (int i = 0; i < uiTypesLength; i++)
        {
            uiTypes[i].Toggle.GetComponentInChildren<Text>().color = alphaColor;
        }
    }

    /// <summary>
    /// Sets the pop-up flag here; AchievementPanel clears it on close through OnOpenPopUpPanel.
    /// </summary>
    void OnAchievementsButton()
    {
        EventDispatcher.TriggerEvent(DeckPanelEvent.DisableCollectionAndCurrentCardsButtons);
        Locator.UIManager.OpenPanel<AchievementPanel>();
        m_isPopUpPanelOpen = true;
        C_GameManager.Instance.ButtonSFX();
    }

    void OnLeaderboardButton()
    {
        EventDispatcher.TriggerEvent(DeckPanelEvent.DisableCollectionAndCurrentCardsButtons);
        Locator.UIManager.OpenPanel<LeaderboardPanel>();
        m_isPopUpPanelOpen = true;
        C_GameManager.Instance.ButtonSFX();
    }

    #region PVP

    void OnPVPToggle()
    {
        // TutorialUIManager listens for OnNextStep only while a tutorial runs, so outside one this
        // raise has no tutorial effect.
        EventDispatcher.TriggerEvent(TutorialEvent.OnNextStep);

        // go to screen 0
        EventDispatcher.TriggerEvent<int>(PanelEvent.OnHorizontalScrollSnapGoToScreen, (int)UITypeEnum.PVPPanel);
    }

    /// <summary>
    /// Re-dims both icons and labels, whereas the Deck and Shop handlers re-dim labels only.
    /// </summary>
    void OnPVPToggleValueChanged(bool isOn)
    {
        SetAllToggleTextAlpha();
        SetAllToggleImageAlpha();
        uiTypes[0].Toggle.GetComponentInChildren<Text>().color = defaultColor;
    }

    #endregion

    #region Deck

    void OnDeckToggle()
    {
        EventDispatcher.TriggerEvent(TutorialEvent.OnNextStep);
        EventDispatcher.TriggerEvent<int>(PanelEvent.OnHorizontalScrollSnapGoToScreen, (int)UITypeEnum.DeckPanel);
    }

    void OnDeckToggleValueChanged(bool isOn)
    {
        SetAllToggleTextAlpha();
        uiTypes[1].Toggle.GetComponentInChildren<Text>().color = defaultColor;
    }

    #endregion

    #region Shop

    void OnShopToggle()
    {
        EventDispatcher.TriggerEvent<int>(PanelEvent.OnHorizontalScrollSnapGoToScreen, (int)UITypeEnum.ShopPanel);
    }

    void OnShopToggleValueChanged(bool isOn)
    {
        // Resets the shop's scroll position before the labels are restyled.
        EventDispatcher.TriggerEvent(PanelEvent.ResetShopPanelScrollPosition);

        SetAllToggleTextAlpha();
        uiTypes[2].Toggle.GetComponentInChildren<Text>().color = defaultColor;
    }

    #endregion

    /// <summary>
    /// Disables all toggles and starts the timer that DelayRefreshToggles reads.
    /// </summary>
    void CloseSwipePanelAndRefreshToggles()
    {
        for (int i = 0; i < uiTypesLength; i++)
        {
            uiTypes[i].Toggle.interactable = false;
        }

        isTogglesDelayEnableTimeStart = true;
        currentTogglesDelayTime = 0;
    }

    public enum UITypeEnum
    {
        PVPPanel = 0,
        DeckPanel,
        ShopPanel
    }

    /// <summary>
    /// Adds frame time on every call. Once the timer is started and at least togglesDelayEnableTime
    /// (0.5 s) has passed, it re-enables every toggle except the one at uiTypesIndex, so the
    /// current screen's toggle stays unclickable. It then stops and resets the timer.
    /// </summary>
    void DelayRefreshToggles()
    {
        currentTogglesDelayTime += Time.deltaTime;

        if (isTogglesDelayEnableTimeStart && currentTogglesDelayTime >= togglesDelayEnableTime)
        {
            for (int i = 0; i < uiTypesLength; i++)
            {
                uiTypes[i].Toggle.interactable = true;
            }

            uiTypes[uiTypesIndex].Toggle.interactable = false;

            isTogglesDelayEnableTimeStart = false;
            currentTogglesDelayTime = 0;
        }
    }

    /// <summary>
    /// Pairs a panel type with the toggle that selects it.
    /// </summary>
    class UIType
    {
        public Type Type;
        public Toggle Toggle;

        public UIType(Type type, Toggle toggle)
        {
            Type = type;
            Toggle = toggle;
        }
    }

    public void OnESC()
    {
    }
}
