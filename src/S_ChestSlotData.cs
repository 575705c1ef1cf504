/*
 * Drives one chest slot button: it loads the slot's chest record from C_PlayerManager, shows a
 * countdown, and when time runs out or the player pays, opens the chest and grants its rewards.
 * Slots come in three kinds by thisSlotId: the two free-chest ids, the crown chest, and every
 * other id as a normal chest, and most methods branch on that kind. Awake wires child references
 * and events. OnEnable or the tutorial refresh event runs InitChestInfo then InitTimeLeft, which
 * starts the StartTimer coroutine while the slot is unlocking. Normal slots share the
 * playerData.CanUnlockChest flag and two static delegates that gray out or restore every normal
 * slot at once.
 */
using UnityEngine.UI;
using UnityEngine;
using GameDefine;
using System;
using System.Collections;
using I2.Loc;
using LitJson;
using Framework.Common.Event;
using System.Collections.Generic;

public class S_ChestSlotData : MonoBehaviour {

    private Color _defaultColor = new Color(1,1,1,1);
    private Color _halfTransColor = new Color(1,1,1,0.5f);
    /// <summary>
    /// Dark gray tint that DisableNormalChestUI applies to a locked normal slot while
    /// CanUnlockChest is false.
    /// </summary>
    private Color _cantUnlockColor = new Color(0.37f, 0.37f, 0.37f, 1f);
    private Button _chestButton;
    private ChestSystem _chestSystem;
    private Text _gemCostText;
    private GameObject _openNowImage;
    private Image _chestImage;
    /// <summary>
    /// Gem price shown on the slot and passed to ChestPanel. UpdatePrice recomputes it from
    /// _timeLeft, so it stays 0 on slots that never run UpdatePrice.
    /// </summary>
    private int _unlockNowPrice;
    /// <summary>
    /// Cleared when the countdown ends, on an instant open, or when a crown chest is available.
    /// OpenThisChest sets it again for free and normal slots.
    /// </summary>
    private bool _isLocked;
    /// <summary>
    /// Read from C_PlayerManager in Awake. After that only UnlockThisChest and OpenThisChest change
    /// it, and while it is false InitTimeLeft starts no countdown.
    /// </summary>
    private bool _isUnlocking;
    /// <summary>
    /// Both coroutine handles are kept so InstantOpenChest can stop the countdown and the price
    /// loop.
    /// </summary>
    private Coroutine _timerCoroutine;
    private Coroutine _unlockNowCoroutine;
    /// <summary>
    /// InitChestInfo replaces this with the manager's record, which is null for an empty slot.
    /// </summary>
    private PD_OwnedChestInfo _thisChestInfo = new PD_OwnedChestInfo();
    /// <summary>
    /// Fallback titles only: Awake swaps both for localized text, and language refreshes swap them
    /// again.
    /// </summary>
    private string _defaultFreeChestTxt = "FREE CHESTS\n";
    private string _defaultCrownChestTxt = "CELL CHEST\n";

    public ChestSlotId thisSlotId;
    /// <summary>
    /// Seconds remaining. StartTimer takes one off per loop, and the value may be fractional.
    /// </summary>
    [HideInInspector] public double _timeLeft;
    [HideInInspector] public Timer _timer;

    [Header ("References")]
	public GameObject timerIcon;
	public GameObject timerText;
	public Sprite openNowBorder;
    public Sprite defaultBorder;
	public Image chestFrame;
    public GameObject timerBackground;
    public Image chestBorder;
    public Image glowImg;
    public Image chestImg;
    public Text chestSlotTime;
    public GameObject chestSlotText;

    [Header("Free Chest Ref")]
    public Image freeChestIcon;
    public Sprite fullChest;
    public Sprite halfChest;
    public Sprite emptyChest;

    [Header("Crown Chest Ref")]
    public Image crownChestIcon;
    public Sprite disableCrown;
    public Sprite enableCrown;
    /// <summary>
    /// Handed to ChestPanel as its callback, and invoking it starts the unlock through
    /// UnlockThisChest.
    /// </summary>
    private Action _unlockChest;
    /// <summary>
    /// Static, so one slot can restore the colors of every normal slot; each normal instance adds
    /// its handler in Awake.
    /// </summary>
    private static Action _enableNormalChestUI;

    /// <summary>
    /// Public counterpart that grays out all eligible normal slots; SetAbleToOpenChest(false)
    /// invokes it.
    /// </summary>
    public static Action disableNormalChestUI;
    
    [Header ("References")]
    public Transform starShinerTransform;

    void Awake () {
        _unlockChest += UnlockThisChest;
        MainMenuPanel.InstantOpenChest += InstantOpenChest;

        // Needs a ChestSystem on the parent, which OpenThisChest uses to generate the reward.
        _chestSystem = transform.parent.GetComponent<ChestSystem>();
        _chestButton = GetComponent<Button>();
        _chestButton.onClick.AddListener(OnClickCall);
        chestSlotTime = MonoBehaviourExtended.GetComponent<Text>(transform, "TimerText");
        _isUnlocking = C_PlayerManager.Instance.IsChestUnlocking(thisSlotId);
        _isLocked = true;
        // Only normal slots join the shared delegates, so the gray-out never reaches free or crown
        // slots; OnDestroy's removals are harmless for the others.
        if(IsNormalChest()) {
            _enableNormalChestUI += EnableNormalChestUI;
            disableNormalChestUI += DisableNormalChestUI;
        }

        // Normal slots get a gem price label, ChestImg and an open-now background. Free and crown
        // slots use ChestIconImg and leave _gemCostText and _openNowImage null, so code that
        // touches those first checks IsNormalChest.
        if(!IsFreeChest() && thisSlotId != ChestSlotId.CHEST_SLOT_CROWNCHEST) {
            _gemCostText = MonoBehaviourExtended.GetComponent<Text>(transform, "GemCostText");
            _chestImage = MonoBehaviourExtended.GetComponent<Image>(transform, "Chest/ChestImg");
            _openNowImage = transform.FindChild("BG/ColorBG").gameObject;
            _openNowImage.SetActive(false);
        } else {
            _chestImage = MonoBehaviourExtended.GetComponent<Image>(transform, "ChestIconImg");
        }

        // Rebuilds labels when the language changes, and OnDestroy removes this together with the
        // other static subscriptions.
        C_LocalizationManager.instance.RefreshUILang += RefreshChestStatusUI;
        _defaultFreeChestTxt = C_LocalizationManager.instance.GetLocalizeFreeChest();
        _defaultCrownChestTxt = ScriptLocalization.Get("PvpPanel/Cell Chest");
    }

    void OnDestroy () {
        C_LocalizationManager.instance.RefreshUILang -= RefreshChestStatusUI;
        MainMenuPanel.InstantOpenChest -= InstantOpenChest;
        _enableNormalChestUI -= EnableNormalChestUI;
        disableNormalChestUI -= DisableNormalChestUI;
    }

    void OnEnable() {
		// Tutorial listeners live only while enabled, unlike the static events from Awake, which
		// stay until OnDestroy.
		EventDispatcher.AddListener<bool>("TutorialEvent.OnRestoreUiState", OnRestoreUiState);
        EventDispatcher.AddListener("TutorialEvent.OnRefreshS_ChestSlotData", OnRefreshS_ChestSlotData);
        if(IsFreeChest()) {
            // Only free slots redraw the free-chest icon when PVPPanel raises UpdateFreeChestIcon.
            PVPPanel.UpdateFreeChestIcon += SetFreeChestImage;
        }
        // Order matters: InitTimeLeft reads _thisChestInfo, which InitChestInfo has just reloaded.
        InitChestInfo();
        InitTimeLeft();
    }

    void OnDisable() {
		EventDispatcher.RemoveListener<bool>("TutorialEvent.OnRestoreUiState", OnRestoreUiState);
        EventDispatcher.RemoveListener("TutorialEvent.OnRefreshS_ChestSlotData", OnRefreshS_ChestSlotData);
        if(IsFreeChest()) {
            PVPPanel.UpdateFreeChestIcon -= SetFreeChestImage;
        }
    }

    /// <summary>
    /// Turns this slot's raycaster on or off. Sorting goes back to the parent canvas only when a
    /// TutorialUIManager exists and no tutorial is running. Otherwise, including when the manager
    /// is missing, the slot draws with its own sortingOrder 1.
    /// </summary>
    private void OnRestoreUiState(bool isOn) {
        GetComponent<GraphicRaycaster>().enabled = isOn;
		Canvas canvas = GetComponent<Canvas>();
		
		if(Locator.TutorialUIManager != null && !Locator.TutorialUIManager.IsTutorialRunning) {
			canvas.overrideSorting = false;
		}
		else {
			canvas.sortingOrder = 1;
			canvas.overrideSorting = true;
		}
	}

    /// <summary>
    /// Same reload as OnEnable, triggered by the tutorial event.
    /// </summary>
    void OnRefreshS_ChestSlotData() {
        InitChestInfo();
        InitTimeLeft();
    }

    /// <summary>
    /// With firstCall true, only the slot C_PlayerManager reports as the earliest free chest moves;
    /// with false it always moves. The last sibling is drawn on top by Unity UI.
    /// </summary>
    void MoveFreeChestToFront(bool firstCall) {
        if(firstCall) {
            if(C_PlayerManager.Instance.GetEarliestFreeChest() == thisSlotId) {
                this.transform.SetAsLastSibling();
                UpdateFreeChestIcon();
            }
        } else {
            this.transform.SetAsLastSibling();
            UpdateFreeChestIcon();
        }
    }

    /// <summary>
    /// The first sibling is drawn beneath its siblings; this runs after a free chest is opened.
    /// </summary>
    void MoveFreeChestToBack() {
        this.transform.SetAsFirstSibling();
        UpdateFreeChestIcon();
    }

    void UpdateFreeChestIcon() {
        if(PVPPanel.UpdateFreeChestIcon != null)
            PVPPanel.UpdateFreeChestIcon();
    }

    /// <summary>
    /// Picks the icon from the number of unlocked free chests: 0 empty, 1 half, 2 full. Any other
    /// count leaves the sprite unchanged.
    /// </summary>
    void SetFreeChestImage() {
        switch(C_PlayerManager.Instance.NumOfFreeChestUnlock()) {
            case 0: freeChestIcon.sprite = emptyChest;
            break;
            case 1: freeChestIcon.sprite = halfChest;
            break;
            case 2: freeChestIcon.sprite = fullChest;
            break;
            default:
            break;
        }
    }

    // Set Chest Info
    void InitChestInfo() {
        // Fetched for every slot kind. Free and crown slots still need the record for timers and
        // opening, but only normal slots update visuals below.
        _thisChestInfo = C_PlayerManager.Instance.GetThisChestInfo(thisSlotId);

        if(!IsNormalChest())
            return;

        // A null record means an empty slot: the chest image is hidden, the timer frame collapsed
        // and the placeholder text shown.
        if(_thisChestInfo == null) {
            SetActiveChestImage(false);
            SetFrameState(false);
            chestSlotText.SetActive(true);
        } else {
            SetActiveChestImage(true);
            SetFrameState(true);
            chestSlotText.SetActive(false);
            timerIcon.SetActive(false);
            timerBackground.SetActive(false);
        }

        if(_thisChestInfo != null && IsNormalChest()) {
            // The sprite comes from static data keyed by the chest's rarity and area.
            _chestImage.sprite = D_AllStaticDatas.GetThisChestStaticData(_thisChestInfo.chestRarity, _thisChestInfo.areaId).chestSprite;
            // Grays this slot if it is locked, not unlocking and CanUnlockChest is false.
            DisableNormalChestUI();
            // Old sparkle effects are destroyed before a prefab matching the rarity is added;
            // rarities other than the three listed get none.
            for(int i = 0; i < starShinerTransform.childCount; i++)
                Destroy(starShinerTransform.GetChild(i).gameObject);
            switch (_thisChestInfo.chestRarity) {
                case ChestRarity.COMMON:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Common"), starShinerTransform, false);
                    break;
                case ChestRarity.RARE:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Rare"), starShinerTransform, false);
                    break;
                case ChestRarity.EPIC:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Epic"), starShinerTransform, false);
                    break;
                default:
                    break;
            }
        }
    }

    // Update the General Price
    IEnumerator UpdatePrice()
    {
        // Has no exit of its own, so InstantOpenChest stops it through _unlockNowCoroutine.
        // Because the price refreshes every 5 seconds, it can trail the per-second countdown.
        while (true)
        {
            _unlockNowPrice = G_FormulaOne.CostToUnlockChestNow(_timeLeft);
            _gemCostText.text = _unlockNowPrice.ToString();
            yield return new WaitForSeconds(5f);
        }
    }
    // Start Timer Method
    IEnumerator StartTimer() {
        // Stays false during the first pass. Releasing the shared gate and restoring other slots
        // therefore happens only when the chest ran out while this coroutine was counting, not
        // when it was already done at start.
        bool runOnce = false;        

        // With _isUnlocking false the coroutine ends at once.
        if(_isUnlocking) {
            if(IsNormalChest()) {
                timerBackground.SetActive(true);
                _unlockNowCoroutine = StartCoroutine(UpdatePrice());
            } else if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST || IsFreeChest()) {
                DeactivateChest();
            }

            // A crown chest that can already be collected skips the countdown entirely.
            if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                if(C_PlayerManager.Instance.playerData.CanCollectCrown) {
                    ActivateChest();
                    yield break;
                }
            }

            while(true)
            {
                // Example: _timeLeft 3725.4 truncates to 3725, giving hour 3725/3600 = 1, mins
                // 3725/60 = 62 then 62 % 60 = 2, and sec 3725 % 60 = 5, shown as 01:02:05.
                _timer.hour = (int)_timeLeft / 3600;
                _timer.mins = (int)_timeLeft / 60 % 60;
                _timer.sec = (int)_timeLeft % 60;

                // MainMenuPanel listeners receive the split time, current price and slot on every
                // tick.
                if(MainMenuPanel.UpdateChestTimer != null)
                    MainMenuPanel.UpdateChestTimer(_timer, _unlockNowPrice, thisSlotId);

                // When the local count hits zero, the stored end time is checked against server
                // time. If seconds remain, the countdown resumes with them instead of opening
                // early.
                if(_timeLeft <= 0) {
                    _timeLeft = 0;

                    // timeStamp is stored as a string, so Convert.ToDateTime must be able to parse
                    // it in the current culture.
                    double extraTime = Convert.ToDateTime(_thisChestInfo.timeStamp).Subtract(ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8()).TotalSeconds;
                    if(extraTime > 0) {
                        _timeLeft = extraTime;
                    } else {
                        // Time is really up: each slot kind shows its ready state, then _isLocked
                        // is cleared and the coroutine ends.
                        if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                            ActivateChest();
                            C_PlayerManager.Instance.playerData.CanCollectCrown = true;
                            chestSlotTime.text = _defaultCrownChestTxt + " " + C_PlayerManager.Instance.playerData.CrownChestCounter + "/" + C_PlayerManager.Instance.playerData.CrownChestMax;
                        }
                        else if(IsNormalChest()) {
                            OpenNowBorder(true);
                            _openNowImage.SetActive(true);
                            chestSlotTime.text = string.Empty;
                            
                            // Every normal slot gets its colors back only if this slot ran out
                            // while being counted (runOnce).
                            if(_enableNormalChestUI != null && runOnce)
                                _enableNormalChestUI();
                        } else if(IsFreeChest()) {
                            MoveFreeChestToFront(false);
                            ActivateChest();
                            chestSlotTime.text = C_LocalizationManager.instance.GetLocalizeFreeChestOpen();
                        } else {
                            chestSlotTime.text = "OPEN";
                            OpenNowBorder(true);
                        }
                        
                        // Clearing the shared gate lets another normal slot start unlocking.
                        if(runOnce && IsNormalChest()) {
                            SetAbleToOpenChest(true);    
                        }

                        _isLocked = false;
                        yield break;
                    }
                } 

                // Free and crown labels put the title above the time, while normal slots show the
                // time alone next to the clock icon.
                if(IsFreeChest()) {
                    chestSlotTime.text = _defaultFreeChestTxt + "\n" 
                        + _timer.hour.ToString("00") + ":"
                        + _timer.mins.ToString("00") + ":"
                        + _timer.sec.ToString("00");
                }
                else if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                    chestSlotTime.text = _defaultCrownChestTxt + "\n" 
                        + _timer.hour.ToString("00") + ":"
                        + _timer.mins.ToString("00") + ":"
                        + _timer.sec.ToString("00");
                }
                else {
                    timerIcon.SetActive(true);
                    chestSlotTime.text = _timer.hour.ToString("00") + ":" + _timer.mins.ToString("00") + ":" + _timer.sec.ToString("00");
                }
                
                // During a tutorial the countdown ends after drawing once, so the label stays
                // frozen.
                if(Locator.TutorialUIManager != null && Locator.TutorialUIManager.IsTutorialRunning) {
                    yield break;
                }

                // First pass only: the unlocking normal slot claims the shared gate, which grays
                // out the other locked normal slots.
                if(!runOnce && IsNormalChest()) {
                    runOnce = true;
                    SetAbleToOpenChest(false);                  
                }

                // Each loop waits one second plus the extra frame from yield null, so the local
                // count can drift from the server, and the timestamp check at zero covers that.
                yield return new WaitForSeconds(1);
                _timeLeft--;
                
                // Before the tutorial reaches END_CHEST the countdown ends after one tick.
                if(IsStillTutorial()) {
                    yield break;
                }

                yield return null;
            }
        }
    }

    // Set open now's border
    void OpenNowBorder (bool isTrue) {
        if(isTrue) {
            timerBackground.SetActive(false);
            timerIcon.SetActive(false);
            chestBorder.sprite = openNowBorder;
        } else {
            chestBorder.sprite = defaultBorder;
        }
    }

    // Set the non Interatable UI
    void DisableNormalChestUI() {
        // Only slots that are locked, not unlocking and blocked by CanUnlockChest are grayed, so
        // the unlocking slot and opened slots keep their colors.
        if(_isLocked && !_isUnlocking && C_PlayerManager.Instance.playerData.CanUnlockChest == false) {
            timerBackground.GetComponent<Image>().color = _cantUnlockColor;
            chestBorder.color = _cantUnlockColor;
            glowImg.color = _cantUnlockColor;
            chestImg.color = _cantUnlockColor;
            starShinerTransform.gameObject.SetActive(false);
        }
    }

    void EnableNormalChestUI() {
        timerBackground.GetComponent<Image>().color = _defaultColor;
        chestBorder.color = _defaultColor;
        glowImg.color = _defaultColor;
        chestImg.color = _defaultColor;
        // Sparkles return only on slots that hold a chest.
        if(_thisChestInfo != null) {
            starShinerTransform.gameObject.SetActive(true);
        }
    }

    // Instantly Open Chest
    void InstantOpenChest(ChestSlotId slotId) {
        // Every subscribed slot receives the event, but only the matching one reacts. It stops
        // both coroutines first so a running countdown cannot later overwrite the opened state.
        if(thisSlotId == slotId) {
            if(_timerCoroutine != null)
                StopCoroutine(_timerCoroutine);
            if(_unlockNowCoroutine != null)
                StopCoroutine(_unlockNowCoroutine);

            _isLocked = false;
            OpenThisChest();
            DisableOpenChestUI();
            SetAbleToOpenChest(true);

            if(_enableNormalChestUI != null)
                _enableNormalChestUI();
        }
    }

    // Init
    void InitTimeLeft() {
        if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST)
        {
            Debug.Log(_defaultCrownChestTxt);
        }
        if(_isUnlocking) {
            // Remaining seconds come from C_PlayerManager, measured against server time.
            _timeLeft = C_PlayerManager.Instance.GetTimerDiff(ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8(), thisSlotId);

            // Dereferences _thisChestInfo, so an unlocking slot needs the record InitChestInfo
            // loaded.
            if(_thisChestInfo.slotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                // A crown chest flagged canStartTimer and collectable restarts its unlock time
                // here. InstantStartCrownTimer clears the flag, so this happens once per opening.
                if(C_PlayerManager.Instance.playerData.CrownChestData.canStartTimer && C_PlayerManager.Instance.playerData.CanCollectCrown) {
                    InstantStartCrownTimer();
                }
                
                if(C_PlayerManager.Instance.playerData.CanCollectCrown) {
                    DisplayCrownChestUI();
                }
            }

            _timerCoroutine = StartCoroutine(StartTimer());
        } else {
            // Empty slots are disabled and show the localized empty label. A held chest that is
            // not unlocking stays clickable with the unlock label, or the crown display for the
            // crown slot.
            if (C_PlayerManager.Instance.IsSlotEmpty(thisSlotId)) {
                ActivateButton(false);
                chestSlotTime.text = ScriptLocalization.Get("PvpPanel/EmptySlot");
            }            
            else {
                ActivateButton(true);
                if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST)
                    DisplayCrownChestUI();
                else
                {
                    chestSlotTime.text = ScriptLocalization.Get("PvpPanel/Unlock");
                    timerBackground.SetActive(true);
                }
            }
        }
    }

    // Refresh Chest UI.
    void RefreshChestStatusUI() {
        // Reapplies localized labels after a language change. Running countdown labels are left to
        // StartTimer, which rebuilds them each second from the refreshed titles.
        if (C_PlayerManager.Instance.IsSlotEmpty(thisSlotId)) {
            chestSlotTime.text = ScriptLocalization.Get("PvpPanel/EmptySlot");
        }
        else if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
            DisplayCrownChestUI();
        }
        else if(thisSlotId != ChestSlotId.CHEST_SLOT_FREECHEST 
            && thisSlotId != ChestSlotId.CHEST_SLOT_FREECHEST2 
            && _timeLeft <= 0 
            && !_isUnlocking) {
            chestSlotTime.text = ScriptLocalization.Get("PvpPanel/Unlock");
        }

        if(IsFreeChest()) {
            _defaultFreeChestTxt = C_LocalizationManager.instance.GetLocalizeFreeChest();
            if(_timeLeft <= 0) {
                chestSlotTime.text = C_LocalizationManager.instance.GetLocalizeFreeChestOpen();
            }
        }
    }

    void DisplayCrownChestUI() {
        _defaultCrownChestTxt = ScriptLocalization.Get("PvpPanel/Cell Chest");
        // While the crown timer runs and the chest is not yet collectable, the countdown owns the
        // label, so only the title is refreshed.
        if(_isUnlocking && C_PlayerManager.Instance.playerData.CanCollectCrown == false) {
            return;
        }

        // Shows progress as counter/max under the title, for example 3/10.
        chestSlotTime.text = _defaultCrownChestTxt + "\n" + C_PlayerManager.Instance.playerData.CrownChestCounter + "/" + C_PlayerManager.Instance.playerData.CrownChestMax;
        if(C_PlayerManager.Instance.IsCrownChestAvailable()) {
            _isLocked = false;
        }
    }


    void ActivateButton (bool isTrue) {
        _chestButton.interactable = isTrue;
    }

    // OnClickCall
    void OnClickCall() {
        // Clicks on empty slots only play the button sound.
        if (!C_PlayerManager.Instance.IsSlotEmpty(thisSlotId)) {
            EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
            if(Locator.TutorialUIManager.IsTutorialRunning) {
                // The tutorial click event is deferred to the end of the frame through
                // CoroutineController.
                Locator.CoroutineController.StartCoroutine(CoroutineUtils.DelayEndOfFrame(() => {
                    EventDispatcher.TriggerEvent("TutorialEvent.OnClickButton");
                }));
            }

            // The two checks below exclude each other: the first needs _isUnlocking, the second
            // !_isUnlocking.
            if(_isUnlocking && _isLocked && IsNormalChest()) {
                OpenChestPanel();
            } 
            
            // A held, idle chest opens the panel to start unlocking while the shared gate is free.
            // Otherwise a finished chest (_isLocked false) opens directly, and the crown chest
            // only when IsCrownChestAvailable.
            if(!_isUnlocking && C_PlayerManager.Instance.playerData.CanUnlockChest == true) {
                OpenChestPanel();
            }
            else if(_isLocked == false) {
                if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                    if(C_PlayerManager.Instance.IsCrownChestAvailable()) {
                        OpenThisChest();
                    }
                } else {
                    OpenThisChest();
                    DisableOpenChestUI();
                }
            }
        }

        C_GameManager.Instance.ButtonSFX();
    }

    void SetActiveGemText(bool condition) {
        if(IsNormalChest()) {
            _gemCostText.gameObject.SetActive(condition);
        }
    }

    void SetActiveChestImage(bool condition) {
        if(IsNormalChest()) {
            _chestImage.gameObject.SetActive(condition);
        }
    }

    /// <summary>
    /// Returns a normal slot to its empty look after opening: no chest or timer, placeholder text
    /// and the default border.
    /// </summary>
    void DisableOpenChestUI() {
        if(IsNormalChest()) {
            _chestImage.gameObject.SetActive(false);
            _openNowImage.gameObject.SetActive(false);
            timerBackground.SetActive(false);
            timerIcon.SetActive(false);
            chestSlotText.SetActive(true);
            OpenNowBorder(false);
        }
    }

    // Call this to open chest easier
    void OpenChestPanel() {
        // ChestPanel receives the price, both state flags, the record, the _unlockChest callback
        // and this slot as positional arguments, so their order must match what the panel reads.
        Locator.UIManager.OpenPanel<ChestPanel>(_unlockNowPrice, _isUnlocking, _isLocked, _thisChestInfo, (Action)_unlockChest, (object)this);
    }

    // Call this to start unlocking the chest
    void UnlockThisChest() {
        // The unlock end is server time now plus the duration for this rarity and area. For
        // example, a 10800-second chest started at 12:00 ends at 15:00.
        double waitingSeconds = D_AllStaticDatas.GetThisChestUnlockDura(_thisChestInfo.chestRarity, _thisChestInfo.areaId);
        DateTime timeStamp = ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().AddSeconds(waitingSeconds);

        // The new end time is stored and saved before InitTimeLeft so the countdown reads it.
        C_PlayerManager.Instance.StartUnlockingChest(thisSlotId, timeStamp);
        C_PlayerManager.Instance.SaveUnlockChest(false);

        _isUnlocking = true;
        InitTimeLeft();
    }

    // Call this when crown chest data has updated.
    void InstantStartCrownTimer() {
        // Clearing canStartTimer first keeps InitTimeLeft from restarting the crown timer on later
        // refreshes.
        C_PlayerManager.Instance.playerData.CrownChestData.canStartTimer = false;
        double waitingSeconds = D_AllStaticDatas.GetThisChestUnlockDura(_thisChestInfo.chestRarity, _thisChestInfo.areaId);
        DateTime timeStamp = ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().AddSeconds(waitingSeconds);

        C_PlayerManager.Instance.StartUnlockingChest(thisSlotId, timeStamp);
        C_PlayerManager.Instance.SaveUnlockChest(false);
    }

    // Call this to reward the player with items of the chests.
    void RewardPlayer(Chest chestReceived) {
        // Adding Gold and Gems to player
        C_PlayerManager.Instance.playerData.PlayerGold += chestReceived.goldamount;
        C_PlayerManager.Instance.playerData.PlayerGems += chestReceived.gemAmount;

        // Update Heroes (For Collection and Inventory)
        foreach(Hero hero in chestReceived.heroget) {
            // A null from GetThisHeroData marks the hero as newly obtained. After the cards are
            // added, the bottom menu flags it as new and its stats are refreshed; known heroes
            // only get the cards.
            if(G_FormulaOne.GetThisHeroData(hero.heroidget) == null) {
                C_PlayerManager.Instance.AddCardToCollection(hero.heroidget, hero.count);
                if(BottomMainMenuPanel.SetNewHeroCard != null)
                    BottomMainMenuPanel.SetNewHeroCard(hero.heroidget);
                C_PlayerManager.Instance.RefreshThisHeroStats(hero.heroidget);
            }
            else {
                C_PlayerManager.Instance.AddCardToCollection(hero.heroidget, hero.count);
            }
            if(BottomMainMenuPanel.RefreshHeroCardUI != null)
                BottomMainMenuPanel.RefreshHeroCardUI(hero.heroidget);
        }

        // Update Consumables
        foreach(ConsumableGain consumablesSO in chestReceived.consumableGains) {
            if(C_PlayFabManager.Instance.testMode) {
                C_PlayerManager.Instance.AddPlayerConsumables(consumablesSO.consId, consumablesSO.count, true);
            } else {
                C_PlayerManager.Instance.AddPlayerConsumables(consumablesSO.consId, consumablesSO.count, false);
            }
        }

        // The reward panel opens only from the save's success callback; the failure callback does
        // nothing.
        C_PlayerManager.Instance.SaveChestRewards(false, () => {
            Locator.UIManager.OpenPanel<ChestRewardPanel>(chestReceived, _thisChestInfo);
        }, () => {});
    }

    // Call this to trigger the reward and reward panel.
	public void OpenThisChest() {
        Debug.Log("Opened Chest");
        if(Locator.AudioManager != null) {
            Locator.AudioManager.PlaySound(AudioDefine.SOUND_SFX_OpenChest);
        }

        // Without a record, only the sound plays.
        if(_thisChestInfo != null) {
            // Snippet to set back to time crown chest opens again.
            if(IsFreeChest() || thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                // The crown chest resets its counter to 0 and stops being collectable.
                if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                    // Set back
                    C_PlayerManager.Instance.playerData.CrownChestCounter = 0;
                    C_PlayerManager.Instance.playerData.CanCollectCrown = false;
                }
                else {
                    _isLocked = true;
                }

                if(thisSlotId != ChestSlotId.CHEST_SLOT_CROWNCHEST) {
                    // A free chest keeps its record: the new end time is now plus the duration
                    // plus 1 second, written back as a string, and the slot moves to the first
                    // sibling position.
                    _thisChestInfo.timeStamp = ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8().AddSeconds(D_AllStaticDatas.GetThisChestUnlockDura(_thisChestInfo.chestRarity, _thisChestInfo.areaId) + 1).ToString();
                    MoveFreeChestToBack();
                } else if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST && !C_PlayerManager.Instance.playerData.CrownChestData.canStartTimer) {
                    C_PlayerManager.Instance.playerData.CrownChestData.canStartTimer = true;
                }
            } else {
                // Normal chests become locked and idle.
                _isLocked = true;
                _isUnlocking = false;
            }

            // The slot is updated in C_PlayerManager first, and the reward is then generated from
            // the cached record's area and rarity.
            C_PlayerManager.Instance.OpenChest(thisSlotId);
            Chest chestReceived = _chestSystem.GenerateChest(_chestSystem.chestCheck(_thisChestInfo.areaId, _thisChestInfo.chestRarity));

            RewardPlayer(chestReceived);

            MainMenuPanel.RefreshPlayerUI(false);
            // InitTimeLeft runs before the cache is refreshed, so it can still read the current
            // info. A normal slot is then empty; a free or crown slot keeps its restarted info.
            InitTimeLeft();
            SetFrameState(false);
            _thisChestInfo = C_PlayerManager.Instance.GetThisChestInfo(thisSlotId);
        }
    }

    /// <summary>
    /// Sets the gate shared by all normal slots. Clearing it also grays the eligible ones, while
    /// setting it leaves colors to _enableNormalChestUI.
    /// </summary>
    void SetAbleToOpenChest(bool isTrue) {
        C_PlayerManager.Instance.playerData.CanUnlockChest = isTrue;
        if(!isTrue && disableNormalChestUI != null) {
            disableNormalChestUI();
        }
    }

    /// <summary>
    /// Dims the slot to half opacity and blocks clicks; ActivateChest undoes exactly these changes.
    /// </summary>
    void DeactivateChest() {
        if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
            ChangeCrownChestIcon(false);
        }
        _chestImage.color = _halfTransColor;
        _chestButton.interactable = false;
        chestSlotTime.color = _halfTransColor;
        SetFrameState(false);
    }

    void ActivateChest() {
        if(thisSlotId == ChestSlotId.CHEST_SLOT_CROWNCHEST) {
            ChangeCrownChestIcon(true);
        }
        _chestImage.color = _defaultColor;
        _chestButton.interactable = true;
        chestSlotTime.color = _defaultColor;
        SetFrameState(true);
    }

    /// <summary>
    /// Every reference is null-checked, so slots lacking a frame or timer pieces can call this.
    /// chestFrame is recolored on activation but never dimmed.
    /// </summary>
    public void SetFrameState(bool active) {
        if(active) {
            if(chestFrame != null)
                chestFrame.GetComponent<Image>().color = _defaultColor;
            if(timerText != null)
                timerText.SetActive(true);
            if(timerBackground != null)
                timerBackground.SetActive(true);
            if(timerIcon != null)
                timerIcon.SetActive(true);
        } else {
            if(timerText != null)
                timerText.SetActive(false);
            if(timerBackground != null)
                timerBackground.SetActive(false);
            if(timerIcon != null)
                timerIcon.SetActive(false);
        }

        if(starShinerTransform != null)
            starShinerTransform.gameObject.SetActive(active);
    }

    bool IsFreeChest() {
        if(thisSlotId == ChestSlotId.CHEST_SLOT_FREECHEST || thisSlotId == ChestSlotId.CHEST_SLOT_FREECHEST2)
            return true;
        return false;
    }

    void ChangeCrownChestIcon(bool enable) {
        if(enable) {
            crownChestIcon.sprite = enableCrown;
        } else {
            crownChestIcon.sprite = disableCrown;
        }
    }

    /// <summary>
    /// The kinds exclude each other: any id other than the two free ids and the crown id counts as
    /// normal.
    /// </summary>
    bool IsNormalChest() {
        if(thisSlotId != ChestSlotId.CHEST_SLOT_FREECHEST && thisSlotId != ChestSlotId.CHEST_SLOT_CROWNCHEST && thisSlotId != ChestSlotId.CHEST_SLOT_FREECHEST2) 
            return true;
        return false;
    }

    /// <summary>
    /// True until TutorialProgress reaches END_CHEST, and while true StartTimer ends after one
    /// tick.
    /// </summary>
    bool IsStillTutorial() {
        if(C_PlayerManager.Instance.playerData.TutorialProgress < (int)Framework.Common.Tutorial.TutorialState.END_CHEST) {
            return true;
        }
        return false;
    }
}
