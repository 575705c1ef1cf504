/*
 * Shows the details of one owned chest as a pop-up and lets the player start unlocking it, open it
 * at once for gems, or watch a rewarded ad to shorten its timer. SetParams must run first. It
 * stores the caller's chest data and unlock callback, then InitChestUIData fills the header,
 * reward ranges and star effect, and picks which buttons are visible. While a chest is unlocking,
 * the panel subscribes GetTimer to MainMenuPanel.UpdateChestTimer, which refreshes the countdown
 * and gem price each tick. OnDisable removes that subscription. Tutorial events can lock the close
 * controls and the ad button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestPanel : PopUpPanel
{
    Button XButton;
    Button UnlockButton;
    Image _chestImage;
    Text _chestName;
    Text _unlockNowPrice;
    Text _unlockDuraTxt;
    PD_OwnedChestInfo _thisChestInfo;
    System.Action _unlockThisChest;
    S_ChestSlotData _thisChest;
    /// <summary>
    /// Gem cost to open the chest now. It starts as SetParams' args[0], and GetTimer rewrites it on
    /// every tick, dropping it to 0 once the countdown reaches zero.
    /// </summary>
    int _unlockPrice;
    bool _isUnlocking;
    bool _isLocked;
    bool _initialized = false;
    /// <summary>
    /// Seconds removed from the chest timer per watched ad: 1800 seconds is 30 minutes.
    /// </summary>
    private int _secondsToReduce = 1800;

    OnPointerClickClosePanel onPointerClickClosePanel;

    public Button OpenButtonGem;
    public Button watchAdsButton;
    public GameObject OpenButton;
    public GameObject thisChestTimeObj;
    public GameObject OpenWithGemTxt;
    public GameObject OpenNowTxt;
    public Text txtChestGoldInfo;
    public Text txtChestCardCountInfo;
    public Text thisChestTimeText;


    [Header("References")]
    public Transform starShinerTransform;

    public override void AddListener()
    {
        // During a tutorial click step, the close controls are disabled so the player can't leave
        // the panel mid-step.
        Framework.Common.Event.EventDispatcher.AddListener("TutorialEvent.OnClickButton", OnDisableInteractable);
        Framework.Common.Event.EventDispatcher.AddListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
        // The panel starts with the gem-price text variant. Only GetTimer switches OpenNowTxt on,
        // when the timer hits zero.
        OpenNowTxt.SetActive(false);
    }

    public override void RemoveListener()
    {
        Framework.Common.Event.EventDispatcher.RemoveListener("TutorialEvent.OnClickButton", OnDisableInteractable);
        Framework.Common.Event.EventDispatcher.RemoveListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
    }
    void OnDisableInteractable()
    {
        onPointerClickClosePanel.enabled = false;
        XButton.interactable = false;
    }
    void OnSetAsLastSibling(string path)
    {
        // The path argument is ignored; any set-as-last-sibling tutorial step disables the ad
        // button.
        watchAdsButton.interactable = false;
    }

    void Awake()
    {
        // Each child is looked up with a path string relative to this panel, so renaming or moving
        // these objects in the hierarchy breaks these lookups.
        onPointerClickClosePanel = transform.GetComponent<OnPointerClickClosePanel>("OnPointerClickClosePanel");
        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);
        UnlockButton = transform.GetComponent<Button>("Panel/UnlockButton");
        UnlockButton.onClick.AddListener(OnUnlockButton);
        _chestImage = transform.GetComponent<Image>("Panel/ChestHeader");
        _chestName = transform.GetComponent<Text>("Panel/ChestHeader/Text2");
        _unlockNowPrice = transform.GetComponent<Text>("Panel/OpenButton/OpenWithGem/GemText");
        _unlockDuraTxt = transform.GetComponent<Text>("Panel/UnlockButton/AgakAgakText");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Pairs with the += in InitChestUIData so a closed panel stops receiving chest timer
        // ticks.
        MainMenuPanel.UpdateChestTimer -= GetTimer;
    }

    public override void SetParams(params object[] args)
    {
        // The caller must pass exactly this order: int price, bool unlocking, bool locked,
        // PD_OwnedChestInfo, unlock callback, S_ChestSlotData. A wrong type throws an
        // InvalidCastException.
        _unlockPrice = (int)args[0];
        _isUnlocking = (bool)args[1];
        _isLocked = (bool)args[2];
        _thisChestInfo = (PD_OwnedChestInfo)args[3];
        _unlockThisChest = (System.Action)args[4];
        _thisChest = (S_ChestSlotData)args[5];
        _initialized = true;
        InitChestUIData();
    }

    /// <summary>
    /// Play a rewarded ad, then reduce the chest unlock time.
    /// </summary>
    public void OnWatchAds()
    {
        if (C_AdsManager.Instance != null)
        {
            C_AdsManager.Instance.ShowRewardedAd(() =>
            {
                ReduceChestTime();
            });
        }
    }

    void InitChestUIData()
    {
        // Ad readiness is checked once per SetParams. Later, only OnSetAsLastSibling changes the
        // button, and only to turn it off.
        if(!C_AdsManager.Instance.RewardedAdsReady())
        {
            watchAdsButton.interactable = false;
        }
        else
        {
            watchAdsButton.interactable = true;
        }

        // With no chest info, everything below is skipped and the panel keeps whatever header,
        // texts and buttons it showed before.
        if (_thisChestInfo != null)
        {
            ChestDistribution thisChest = D_AllStaticDatas.GetThisChestStaticData(_thisChestInfo.chestRarity, _thisChestInfo.areaId);
            _chestImage.sprite = thisChest.chestSprite;
            _chestName.text = D_AllStaticDatas.GetChestDataTranslation(_thisChestInfo.areaId, _thisChestInfo.chestRarity, 1);
            int playerLevel = C_PlayerManager.Instance.PlayerLevel;
            // The gold range runs from the value at index 0 to the value at index 1 of the
            // formula, both scaled by the player's current level.
            txtChestGoldInfo.text = G_FormulaOne.GetChestGoldRewardCount(thisChest.chestType, 0, playerLevel) + " - " + G_FormulaOne.GetChestGoldRewardCount(thisChest.chestType, 1, playerLevel);
            txtChestCardCountInfo.text = "x " + thisChest.GetTotalCardNum().ToString();

            // Clear and Add the star animation.
            for (int i = 0; i < starShinerTransform.childCount; i++)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount and the
                // child indices stay stable while this loop runs.
                Destroy(starShinerTransform.GetChild(i).gameObject);
            }
            // A chest type not listed here gets no star effect, because the old effects have
            // already been cleared.
            switch (thisChest.chestType)
            {
                case ChestType.COMMON:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Common"), starShinerTransform, false);
                    break;
                case ChestType.RARE:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Rare"), starShinerTransform, false);
                    break;
                case ChestType.EPIC:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Epic"), starShinerTransform, false);
                    break;
                case ChestType.CELL:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Cell"), starShinerTransform, false);
                    break;
            }

            if (_isUnlocking)
            {
                ActivateOpenBtn(true);
                // Called once directly so the countdown and price show right away instead of
                // waiting for the first timer event.
                GetTimer(_thisChest._timer, _unlockPrice, _thisChestInfo.slotId);
                MainMenuPanel.UpdateChestTimer += GetTimer;
                _unlockNowPrice.text = _unlockPrice.ToString();
            }
            else
            {
                ActivateOpenBtn(false);
                // The duration in seconds is converted to whole hours with Math.Round, which
                // rounds halves to even: 10800 gives 3, 5400 gives 2, and 9000 (2.5) gives 2.
                _unlockDuraTxt.text = (System.Math.Round(thisChest.unlockDuration / 3600d)) + I2.Loc.ScriptLocalization.Get("Common/Time/Hr", false, 0);
            }
        }
    }

    void ActivateOpenBtn(bool isTrue)
    {
        if (isTrue)
        {
            UnlockButton.gameObject.SetActive(false);
            thisChestTimeObj.SetActive(true);
            OpenButton.SetActive(true);
        }
        else
        {
            UnlockButton.gameObject.SetActive(true);
            thisChestTimeObj.SetActive(false);
            OpenButton.SetActive(false);
        }
    }

    void GetTimer(Timer timer, int unlockPrice, ChestSlotId slotId)
    {
        // The timer event carries a slot id, so ticks for other chest slots are ignored.
        if (slotId == _thisChestInfo.slotId)
        {
            // At 00:00:00 the gem text is swapped for the open-now text, and the price becomes 0,
            // so OnOpenGemButton opens the chest for free.
            if (timer.hour == 0 && timer.mins == 0 && timer.sec == 0)
            {
                Debug.Log("Deactivate open now button...");
                OpenWithGemTxt.SetActive(false);
                OpenNowTxt.SetActive(true);
                _unlockPrice = 0;
            }
            else
            {
                OpenWithGemTxt.SetActive(true);
                _unlockPrice = unlockPrice;
            }
            _unlockNowPrice.text = _unlockPrice.ToString();
            // Each part is padded to two digits: 1 h 5 min 9 s shows as 01:05:09.
            thisChestTimeText.text = timer.hour.ToString("00") + ":" + timer.mins.ToString("00") + ":" + timer.sec.ToString("00");
        }
    }
    void OnUnlockButton()
    {
        if (_unlockThisChest != null)
        {
            // The tutorial step advances before the unlock callback runs; both happen only when a
            // callback was supplied.
            Framework.Common.Event.EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");

            // Activate the chest unlocking.
            _unlockThisChest();

            // Disable the normal chest UI when playing tutorial and the user pressed unlock.
            if(S_ChestSlotData.disableNormalChestUI != null)
            {
                S_ChestSlotData.disableNormalChestUI();
            }
            ClosePanel();
        }
    }

    void ReduceChestTime()
    {
        foreach(PD_OwnedChestInfo chestClass in C_PlayerManager.Instance.playerData.ChestOwned.allOwnedChest)
        {
            if(chestClass.slotId == _thisChestInfo.slotId)
            {
                // The saved timestamp is parsed back from its string and moved 1800 seconds
                // earlier. Parsing and ToString both use the current culture.
                chestClass.timeStamp = System.Convert.ToDateTime(chestClass.timeStamp).AddSeconds(-1 * _secondsToReduce).ToString();
            }
        }
        C_PlayerManager.Instance.SaveUnlockChest(true);
        // The in-memory slot timer is lowered as well and clamped: 1000 seconds left becomes -800,
        // which is then set to 0.
        _thisChest._timeLeft -= _secondsToReduce;
        if (_thisChest._timeLeft <= 0)
        {
            _thisChest._timeLeft = 0;
        }
        // OnXButton returns early while a tutorial runs, so in that case the panel stays open
        // after the ad.
        OnXButton();
    }

    public void OnOpenGemButton()
    {
        // Gems are spent only when the player has at least _unlockPrice, and a price of 0 always
        // passes this check.
        if (C_PlayerManager.Instance.playerData.PlayerGems >= _unlockPrice)
        {
            C_PlayerManager.Instance.playerData.PlayerGems -= _unlockPrice;
            if (MainMenuPanel.InstantOpenChest != null)
            {
                Debug.Log(_thisChestInfo.slotId);
                MainMenuPanel.InstantOpenChest(_thisChestInfo.slotId);
            }
            if (MainMenuPanel.RefreshPlayerUI != null)
            {
                MainMenuPanel.RefreshPlayerUI(false);
            }
            // Copies the new gem total from playerData into the manager's PlayerGem property.
            C_PlayerManager.Instance.PlayerGem = C_PlayerManager.Instance.playerData.PlayerGems;
        }
        // The panel closes and the button sound plays whether or not the purchase went through.
        ClosePanel();
        C_GameManager.Instance.ButtonSFX();
    }

    void OnXButton()
    {
        // During a tutorial, the close button and ad completion both leave the panel open.
        if (Locator.TutorialUIManager.IsTutorialRunning)
        {
            return;
        }

        ClosePanel();
        // Tells listeners that the pop-up has closed.
        Framework.Common.Event.EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }

    void ClosePanel()
    {
        // The panel is closed by its runtime type, so a subclass closes its own registration.
        Locator.UIManager.ClosePanel(GetType(), false);
    }
}
