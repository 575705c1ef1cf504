/*
 * Shows one hero's card in a pop-up, with its sprite, texts, stats, card progress toward the next
 * level, the gains that level would bring, and Use and Upgrade buttons. Awake caches the UI
 * references. SetParams fills the panel from the three objects it is opened with, and
 * DisplayDataToUI redraws stats and progress from the stored hero data. An upgrade goes through
 * G_FormulaOne and then raises the static RefreshHeroCardUI event, which this panel also listens
 * to, so RefreshUI reloads the hero and redraws. Tutorial events can block the close controls
 * until the Upgrade button makes the X button interactable again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Framework.Common.Event;

public class HeroDetailPanel : PopUpPanel
{
    #region Variables
    //Prefabs
    public GameObject upgradeParticlePrefab;
    /// <summary>
    /// Parent for upgrade particles: OnUpdgradeButton spawns into it and OnPanelClosed clears
    /// whatever is still there.
    /// </summary>
    public Transform contUpgradeParticle;

    /// <summary>
    /// Fill sprites for the progress bar: GreenBar once the card count reaches the level's
    /// requirement, BlueBar below it and at max level.
    /// </summary>
    public Sprite GreenBar;
    public Sprite BlueBar;

    #region UI
    //UI
    Image HeroImage;
    Toggle ATKTabToggle;
    Toggle SUPTabToggle;
    Toggle DESCTabToggle;
    RectTransform ATKTypePanel;
    RectTransform DescPanel;
    Text HeroLevelText;
    Text HeroNameText;
    Text CardText;
    Slider EXPSlider;
    GameObject ProgressSliderGO;
    GameObject ProgressGlow;
    GameObject ProgressUp;
    GameObject ProgressDown;
    Image BarComponent;
    Button XButton;
    Button UpgradeButton;
    Text UpgradeButtonCostText;
    Button UseButton;
    Text UseButtonText;
    Text HPText;
    Text DMGText;
    Text SPDText;
    Text RARITYText;
    Text DescriptionText;
    Text ExpRewardText;
    Text AttSpecialText;
    Text SupSpecialText;
    Text _hpIncrementText;
    Text _speedIncrementText;
    Text _dmgIncrementText;
    #endregion

    /// <summary>
    /// Per-player hero state (level, cards, stats, lock flag); RefreshUI replaces it with fresh
    /// data after an upgrade of this hero.
    /// </summary>
    PD_HeroData _heroStoredInfo;
    /// <summary>
    /// Fixed card data for the same hero (sprite, texts, rarity, type, base stats); only SetParams
    /// sets it.
    /// </summary>
    HeroStaticCardInfo _heroStaticInfo;

    [SerializeField]
    Localize localizeHeroName,localizeHeroDesc,localizeHeroAttDesc,localizeHeroDefDesc,localizeUseBtn,localizeRareDesc;

    /// <summary>
    /// Whichever of these two came in ExtraHeroInfo decides which deck button reset runs after an
    /// upgrade; OnUseButton calls only collectionCardPrefab.
    /// </summary>
    CollectionCardPrefab collectionCardPrefab;
    CurrentCardPrefab currentCardPrefab;
    OnPointerClickClosePanel onPointerClickClosePanel;
    #endregion

    /// <summary>
    /// Every field that SetParams and DisplayDataToUI write to is assigned here, so those methods
    /// depend on Awake having run first.
    /// </summary>
    void Awake()
    {
        onPointerClickClosePanel = transform.GetComponent<OnPointerClickClosePanel>("OnPointerClickClose");

        XButton = transform.GetComponent<Button>("Panel/XButton");
        XButton.onClick.AddListener(OnXButton);

        HeroImage = transform.GetComponent<Image>("Panel/HeroPart/HeroImage");
        HeroLevelText = transform.GetComponent<Text>("Panel/LevelText");
        HeroNameText = transform.GetComponent<Text>("Panel/Hero Name");

        #region Tab
        ATKTabToggle = transform.GetComponent<Toggle>("Panel/TabBody/ATKTab");
        SUPTabToggle = transform.GetComponent<Toggle>("Panel/TabBody/SUPTab");
        DESCTabToggle = transform.GetComponent<Toggle>("Panel/TabBody/DESCTab");
        ATKTypePanel = transform.GetComponent<RectTransform>("Panel/TypeBody/ATKTypePanel");
        DescPanel = transform.GetComponent<RectTransform>("Panel/TypeBody/DescPanel");
        #endregion

        EXPSlider = transform.GetComponent<Slider>("Panel/HeroPart/EXPSlider");

        //  for progress bar
        ProgressSliderGO = transform.Find("Panel/HeroPart/EXPSlider").gameObject;
        ProgressGlow = transform.Find("Panel/HeroPart/EXPSlider/Glow").gameObject;
        ProgressUp = transform.Find("Panel/HeroPart/EXPSlider/UpIcon").gameObject;
        ProgressDown = transform.Find("Panel/HeroPart/EXPSlider/DownIcon").gameObject;

        BarComponent = transform.Find("Panel/HeroPart/EXPSlider/Fill Area/Fill").gameObject.GetComponent<Image>();
        // GetComponentInChildren returns the first Text found under the slider; it receives the
        // "count/max" or "Max" label.
        CardText = EXPSlider.GetComponentInChildren<Text>();
        HPText = transform.GetComponent<Text>("HPPart/HPAmount");
        DMGText = transform.GetComponent<Text>("AttackPart/AttackAmount");
        SPDText = transform.GetComponent<Text>("SpeedPart/SpeedAmount");
        RARITYText = transform.GetComponent<Text>("RarityPart/RarityAmount");
        DescriptionText = transform.GetComponent<Text>("Panel/TypeBody/DescPanel/DescriptionText");
        ExpRewardText = transform.GetComponent<Text>("Panel/RewardText");
        AttSpecialText = transform.GetComponent<Text>("Panel/TypeBody/AtkPanel/AtkText");
        SupSpecialText = transform.GetComponent<Text>("Panel/TypeBody/SupPanel/SupText");

        UpgradeButton = transform.GetComponent<Button>("Panel/UpgradeButton");
        UpgradeButtonCostText = UpgradeButton.transform.Find("CostText").GetComponent<Text>();

        UseButton = transform.GetComponent<Button>("Panel/UseButton");
        UseButtonText = UseButton.transform.Find("ButtonText").GetComponent<Text>();
        UseButton.onClick.AddListener(OnUseButton);

        // The X button is made interactable again here because OnDisableInteractable turns it off
        // during the tutorial; the upgrade then runs on the player's whole hero collection list.
        UpgradeButton.onClick.AddListener(() =>
        {
            EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");
            XButton.interactable = true;
            OnUpdgradeButton(C_PlayerManager.Instance.playerData.PlayerHeroes.allHeroCollections);
        });

        //HP Increment
        _hpIncrementText = transform.GetComponent<Text>("HPPart/HPAmount/NextHPAmount");

        //Speed Increment
        _speedIncrementText = transform.GetComponent<Text>("SpeedPart/SpeedAmount/NextSpeedAmount");

        //DMG Increment
        _dmgIncrementText = transform.GetComponent<Text>("AttackPart/AttackAmount/NextAttackAmount");
    }

    void Update()
    {
        // Escape closes the panel like the X button does, except while a tutorial runs, so a
        // tutorial step cannot be skipped this way.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Locator.TutorialUIManager.IsTutorialRunning)
            {
                return;
            }

            OnXButton();
        }
    }

    #region PanelInitialize

    /// <summary>
    /// Expects args[0] as PD_HeroData, args[1] as HeroStaticCardInfo and args[2] as ExtraHeroInfo.
    /// Each is read with 'as', so a wrong type becomes null and fails at its first member access.
    /// Both hero fields are set before DisplayDataToUI, which reads them.
    /// </summary>
    public override void SetParams(params object[] args)
    {
        #region Passed Values
        _heroStoredInfo = args[0] as PD_HeroData;
        _heroStaticInfo = args[1] as HeroStaticCardInfo;
        #endregion

        #region HeroImage
        HeroImage.sprite = _heroStaticInfo.heroSprite;
        #endregion

        #region Tab
        DescriptionText.text = _heroStaticInfo.heroDes;
        AttSpecialText.text = _heroStaticInfo.atkDes;
        SupSpecialText.text = _heroStaticInfo.supDes;
        #endregion

        #region Hero Stats
        DisplayDataToUI();
        #endregion

        ExtraHeroInfo extraHeroInfo = args[2] as ExtraHeroInfo;

        #region Button

        #region Upgrade Button
        UpgradeButton.interactable = extraHeroInfo.IsUpgradable;
        #endregion

        #region Use Button

        // IsInUse false gives a disabled "In Use" label and true gives an active "Use" label; the
        // localization call gets the matching flag.
        if (!extraHeroInfo.IsInUse)
        {
            UseButtonText.text = "In Use";
            UseButton.interactable = false;
            C_LocalizationManager.instance.LocalizeGeneralUse(localizeUseBtn, true);
        }
        else
        {
            UseButtonText.text = "Use";
            UseButton.interactable = true;
            C_LocalizationManager.instance.LocalizeGeneralUse(localizeUseBtn, false);
        }
        #endregion

        // A locked hero can't be used, upgraded or earn a reward, so those two buttons and both
        // reward texts are hidden.
        UseButton.gameObject.SetActive(!_heroStoredInfo.isLocked);
        UpgradeButton.gameObject.SetActive(!_heroStoredInfo.isLocked);

        ExpRewardText.gameObject.SetActive(!_heroStoredInfo.isLocked);
        transform.GetComponent<Text>("Panel/RewardHeaderText").gameObject.SetActive(!_heroStoredInfo.isLocked);

        #endregion

        #region Deactivate Interact if enough gold 
        // for upgrade
        if(C_PlayerManager.Instance.playerData.PlayerGold < _heroStoredInfo.heroStats.upgradeGold)
        {
            UpgradeButton.interactable = false;
        }
        else
        {
            UpgradeButton.interactable = true;
        }
        #endregion

        #region Prefabs
        // Taken from every opening, so the cards of an earlier opening are dropped.
        collectionCardPrefab = extraHeroInfo.CollectionCardPrefab;
        currentCardPrefab = extraHeroInfo.CurrentCardPrefab;
        #endregion

        #region Upgrade requirements and translation
        // This is the last gate on the button: it stays enabled only when heroCardCount reaches
        // totalCard, gold covers upgradeGold and the level is below the maximum. For example, 8 of
        // 10 cards disables it whatever the gold.
        if (_heroStoredInfo.heroCardCount < _heroStoredInfo.heroStats.totalCard || C_PlayerManager.Instance.playerData.PlayerGold < _heroStoredInfo.heroStats.upgradeGold || _heroStoredInfo.heroLevel >= D_AllStaticDatas.GetHeroMaxLevel())
        {
            UpgradeButton.interactable = false;
        }


        C_LocalizationManager.instance.LocalizeHeroDetails(_heroStaticInfo, localizeRareDesc, localizeHeroName, localizeHeroDesc, localizeHeroAttDesc,
            localizeHeroDefDesc);
        #endregion
    }

    // Refreshs Tab and Stats
    protected override void OnRefresh()
    {
        // Each refresh returns the panel to the description tab. SetAsLastSibling makes DescPanel
        // draw after its siblings, so it shows on top.
        DESCTabToggle.isOn = true;
        ATKTabToggle.isOn = false;
        SUPTabToggle.isOn = false;
        DescPanel.SetAsLastSibling();
    }

    #endregion

    #region PanelFunction

    /// <summary>
    /// RefreshUI joins a static event, so RemoveListener must run when the panel goes away, or the
    /// event keeps calling this instance.
    /// </summary>
    public override void AddListener()
    {
        EventDispatcher.AddListener("TutorialEvent.OnClickButton", OnDisableInteractable);

        BottomMainMenuPanel.RefreshHeroCardUI += RefreshUI;
    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener("TutorialEvent.OnClickButton", OnDisableInteractable);

        BottomMainMenuPanel.RefreshHeroCardUI -= RefreshUI;
    }

    /// <summary>
    /// During a tutorial click step this blocks both ways of closing, the outside click and the X
    /// button; the Upgrade listener re-enables only the X button.
    /// </summary>
    void OnDisableInteractable()
    {
        onPointerClickClosePanel.enabled = false;
        XButton.interactable = false;
    }

    /// <summary>
    /// Reacts only to this panel's own hero. It ignores other heroes, and it ignores calls that
    /// come before SetParams has stored a hero.
    /// </summary>
    public void RefreshUI(HeroId _heroId)
    {
        if (_heroStoredInfo != null && _heroId == _heroStoredInfo.heroId)
        {
            // update after upgrade
            _heroStoredInfo = G_FormulaOne.GetThisHeroData(_heroId);

            DisplayDataToUI();
        }
    }

    /// <summary>
    /// Reads _heroStoredInfo and _heroStaticInfo and does nothing while no hero is stored. At max
    /// level it shows fixed "Max" texts and returns before the card progress is drawn.
    /// </summary>
    public void DisplayDataToUI()
    {
        if (_heroStoredInfo != null)
        {
            int _level = _heroStoredInfo.heroLevel;
            HeroRarity _rarity = _heroStaticInfo.rarity;
            // Math.Round rounds halves to the even neighbour by default, so 120.5 shows as 120 and
            // 121.5 shows as 122.
            double _hp = Math.Round(_heroStoredInfo.heroStats.hp);
            double _dmg = Math.Round(_heroStoredInfo.heroStats.dmg);
            // The speed row shows the type's special gain rate at the current level, not a value
            // from heroStats.
            double _speed = D_AllStaticDatas.UnitSpecialGainRate(_heroStaticInfo.heroType, _heroStoredInfo.heroLevel);

            HeroLevelText.text = _level.ToString();
            HPText.text = _hp.ToString();
            DMGText.text = _dmg.ToString();
            SPDText.text = _speed.ToString();
            UpgradeButtonCostText.text = _heroStoredInfo.heroStats.upgradeGold.ToString();
            ExpRewardText.text = _heroStoredInfo.heroStats.expGain.ToString() + " " + C_LocalizationManager.instance.GetLocalizeExp();

            #region progress bar for exp and upgrade

            // if above hero max level
            if (_level >= D_AllStaticDatas.GetHeroMaxLevel())
            {
                // At max level there are no gain texts and the slider is 0/0. The upgrade button
                // is also disabled, whatever was set before.
                ProgressSliderGO.GetComponent<Animator>().enabled = false;
                ProgressUp.SetActive(false);
                ProgressDown.SetActive(true);
                ProgressGlow.SetActive(false);
                BarComponent.sprite = BlueBar;
                _hpIncrementText.enabled = false;
                _dmgIncrementText.enabled = false;
                _speedIncrementText.enabled = false;
                EXPSlider.maxValue = 0;
                EXPSlider.value = 0;
                CardText.text = "Max";
                UpgradeButton.interactable = false;
                UpgradeButtonCostText.text = "Maxed";
                ExpRewardText.text = "0 Exp";
                return;
            }

            // show the amount of card user needs to upgrade hero level
            int _maxHeroCard = _heroStoredInfo.heroStats.totalCard;
            int _totalHeroCardCount = _heroStoredInfo.heroCardCount;

            // if got enough card, activate animation
            if (_heroStoredInfo.heroCardCount >= _heroStoredInfo.heroStats.totalCard)
            {
                // Reaching the requirement (for example 10 of 10 cards) turns on the animator, up
                // icon and glow with the green bar; 9 of 10 gets the plain blue bar.
                ProgressSliderGO.GetComponent<Animator>().enabled = true;
                ProgressUp.SetActive(true);
                ProgressDown.SetActive(false);
                ProgressGlow.SetActive(true);
                BarComponent.sprite = GreenBar;
            }
            else
            {
                ProgressSliderGO.GetComponent<Animator>().enabled = false;
                ProgressUp.SetActive(false);
                ProgressDown.SetActive(true);
                ProgressGlow.SetActive(false);
                BarComponent.sprite = BlueBar;
            }

            if (!_heroStoredInfo.isLocked)
            {
                // Gains subtract the rounded current value from the next-level formula value. For
                // example, a current hp of 120.4 shows as 120; with 135.7 at the next level, 135.7
                // − 120 = 15.7, shown as "+16".
                _hpIncrementText.enabled = true;
                _dmgIncrementText.enabled = true;
                _speedIncrementText.enabled = true;

                // my stats 
                // next levels stats 
                // next levels stats - my stats = upgraded value stats
                _hpIncrementText.text = "+" + Math.Round(G_FormulaOne.HeroHp(_level + 1, _heroStaticInfo.baseStats.health) - _hp);
                _dmgIncrementText.text = "+" + Math.Round(G_FormulaOne.HeroDamage(_level + 1, _heroStaticInfo.baseStats.damage) - _dmg);

                // The speed change gets no "+": a zero difference shows "-0", and any other
                // difference is printed as computed, such as 0.5 or -0.5.
                if (D_AllStaticDatas.UnitSpecialGainRate(_heroStaticInfo.heroType, _heroStoredInfo.heroLevel + 1) - D_AllStaticDatas.UnitSpecialGainRate(_heroStaticInfo.heroType, _heroStoredInfo.heroLevel) == 0)
                {
                    _speedIncrementText.text = "-0";
                }
                else 
                {
                    _speedIncrementText.text = (D_AllStaticDatas.UnitSpecialGainRate(_heroStaticInfo.heroType, _heroStoredInfo.heroLevel + 1) - D_AllStaticDatas.UnitSpecialGainRate(_heroStaticInfo.heroType, _heroStoredInfo.heroLevel)).ToString();
                }
            }
            else
            {
                _hpIncrementText.enabled = false;
                _dmgIncrementText.enabled = false;
                _speedIncrementText.enabled = false;
            }
            // Unity's Slider clamps value to maxValue, so 12 of 10 cards fills the bar while the
            // label still reads "12/10".
            EXPSlider.maxValue = _maxHeroCard;
            EXPSlider.value = _totalHeroCardCount;
            CardText.text = _totalHeroCardCount + "/" + _maxHeroCard;
            #endregion
        }
    }

    /// <summary>
    /// The collection card carries out the use action, then this panel closes.
    /// </summary>
    void OnUseButton()
    {
        collectionCardPrefab.OnUseButton();
        Locator.UIManager.ClosePanel(GetType());

        C_GameManager.Instance.ButtonSFX();
    }

    /// <summary>
    /// Besides closing, this advances the tutorial and broadcasts false on the pop-up event so the
    /// joystick may rotate again. The close sound plays only when an audio manager exists.
    /// </summary>
    void OnXButton()
    {
        EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");

        Locator.UIManager.ClosePanel(GetType());
        // Indicator variables are true, when it is true, joystick is not allwed to rotate
        EventDispatcher.TriggerEvent<bool>("PanelEvent.OnOpenPopUpPanel", false);
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Button_Close);
        }
    }

    void OnUpdgradeButton(List<PD_HeroData> myHeroList)
    {
        C_GameManager.Instance.UpgradeSFX();

        // in case the static stats change
        PD_HeroData latestData = G_FormulaOne.GetThisHeroData(_heroStoredInfo.heroId);
        G_FormulaOne.UpgradeHeroCard(_heroStoredInfo.heroId, myHeroList, latestData.heroStats.totalCard, latestData.heroStats.upgradeGold, latestData.heroStats.expGain);

        // FindGameObjectsWithTag returns active objects only, so inactive level-up indicators do
        // not bounce.
        GameObject[] _heroLevelUps = GameObject.FindGameObjectsWithTag("HeroLevelUp");

        for (int i = 0; i < _heroLevelUps.Length; i++)
        {
            _heroLevelUps[i].GetComponent<Animator>().Play("bounce");
        }

        // update panel data after upgrade
        _heroStoredInfo.heroLevel = latestData.heroLevel;
        _heroStoredInfo.heroCardCount = latestData.heroCardCount;

        // update hero card ui
        if (BottomMainMenuPanel.RefreshHeroCardUI != null)
        {
            // Invoking a delegate with no subscribers throws, hence the null check. This panel is
            // itself a subscriber, so its RefreshUI reloads the hero and redraws here.
            BottomMainMenuPanel.RefreshHeroCardUI(_heroStoredInfo.heroId);
        }

        // update card card in panel
        if (MainMenuPanel.RefreshPlayerUI != null)
        {
            MainMenuPanel.RefreshPlayerUI(false);
        }

        // update to database
        C_PlayerManager.Instance.SaveHeroCard();

        // re-lock buttonns if not fullfil requirements
        if (_heroStoredInfo.heroCardCount < latestData.heroStats.totalCard || C_PlayerManager.Instance.playerData.PlayerGold < latestData.heroStats.upgradeGold)
        {
            // This check only disables the button and never re-enables it, so a button that is
            // already off stays off.
            UpgradeButton.interactable = false;
        }

        // update deck panel UI
        if (collectionCardPrefab != null)
        {
            // When both prefabs are set, collectionCardPrefab wins, so only one deck card gets its
            // buttons reset.
            collectionCardPrefab.ResetButtons();
        }
        else if (currentCardPrefab != null)
        {
            currentCardPrefab.ResetButton();
        }

        // The particle lives two seconds; if the panel closes sooner, OnPanelClosed removes it.
        GameObject _upgradeParticle = Instantiate(upgradeParticlePrefab, contUpgradeParticle, false);
        Destroy(_upgradeParticle, 2f);
    }
    #endregion

    #region OnPanelClosed
    public override void OnPanelClosed()
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay stable
        // while this loop runs.
        for (int i = 0; i < contUpgradeParticle.childCount; i++)
        {
            Destroy(contUpgradeParticle.GetChild(i).gameObject);
        }
    }
    #endregion
}
