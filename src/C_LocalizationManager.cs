/*
 * Maps game identifiers to I2 Localization terms and applies them to UI. Fixed terms are
 * constants, while per-hero, per-consumable and per-dimension terms come from inspector-filled
 * arrays searched linearly by id, where the first match wins. Methods either set a term on a
 * Localize component the caller supplies, or return the translated string from ScriptLocalization
 * for the caller to display. ToggleLanguage cycles through the languages loaded in Start, stores
 * the choice in PlayerPrefs and fires RefreshUILang so listeners can redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class C_LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// One inspector row linking a hero id to the terms for its name, description, attack text and
    /// defence text.
    /// </summary>
    [System.Serializable]
    class HeroDetailLocalization
    {
        public HeroId heroId;
        public string heroNameTerm;
        public string heroDescTerm;
        public string heroAtkDesc;
        public string heroDefDesc;
    }

    /// <summary>
    /// One row per consumable type; cooldownDescTerm is also read on its own by
    /// LocalizeConsumableCooldown.
    /// </summary>
    [System.Serializable]
    class ConsumableDetailLocalization
    {
        public ConsumableType consumableId;
        public string consNameTerm;
        public string activationDescTerm;
        public string dmgPowDescTerm;
        public string aoeDescTerm;
        public string cooldownDescTerm;
        public string consumableDescTerm;
    }

    /// <summary>
    /// Row linking an area to the terms for its dimension name and number label.
    /// </summary>
    [System.Serializable]
    class DimensionDetailLocalization
    {
        public AreaId areaId;
        public string dimNameTerm;
        public string dimNumTerm;
    }

    //GENERAL TERM
    const string useTerm = "DeckPanel/HeroDetail/Use";
    const string inUseTerm = "DeckPanel/HeroDetail/InUse";
    const string onTerm = "Common/On";
    const string offTerm = "Common/Off";

    //SHOP LOCALIZE TERM
    const string heroHeaderTerm = "ShopPanel/Hero/Heroes";
    const string chestHeaderTerm = "ShopPanel/Chest/Chest";
    const string gemHeaderTerm = "ShopPanel/Gem/Gem";
    const string goldHeaderTerm = "ShopPanel/Gold/Gold";

    //TOOLTIP LOCALIZE TERM
    const string playerExpTip = "Tooltip/Player/Exp";
    const string playerGoldTip = "Tooltip/Player/Gold";
    const string playerGemTip = "Tooltip/Player/Gem";
    const string playerTrophyTip = "Tooltip/Player/Trophy";
    const string playerSocialTip = "Tooltip/Player/SocialButton";

    //SHOP TIMER TERM
    const string shopTimerTerm = "ShopPanel/Hero/NewHeroIn";

    //GOLD CONFIRM TERM
    const string shopGoldConfirmTerm = "ShopPanel/Gold/Confirm";

    //DECK PANEL RARITY TERM
    const string deckRarityCommonTerm = "DeckPanel/Common/Common";
    const string deckRarityRareTerm = "DeckPanel/Common/Rare";
    const string deckRarityEpicTerm = "DeckPanel/Common/Epic";

    //SETTING DETAIL TERM
    const string settingDisconnectTerm = "Social/Disconnected";
    const string settingConnectedTerm = "Social/Connected";

    //HERO CARD LEVEL TERM
    const string cardLevelTerm = "DeckPanel/Level";

    //EXP TERM
    const string expLevelTerm = "Common/Currency/Exp";

    //ADS
    const string watchAdsGetGemTerm = "ShopPanel/Ads/Confirm";

    //BATTLE END
    const string winBattleTerm = "BattleScreen/End/Victory";
    const string loseBattleTerm = "BattleScreen/End/Defeat";

    //FREE CHEST
    const string freeChestTerm = "PvpPanel/Free Chests";
    const string freeChestOpenTerm = "PvpPanel/Free Chests Open";

    //HERO DETAIL LIST
    [Header("Hero Detail Panel")]
    [SerializeField]
    HeroDetailLocalization[] allHeroDetailTerm;

    //CONSUMABLE LIST
    [Header("Consumables Detail Panel")]
    [SerializeField]
    ConsumableDetailLocalization[] allConsDetailTerm;

    //DIMENSION LIST
    [Header("Dimensions Detail Panel")]
    [SerializeField]
    DimensionDetailLocalization[] allDimDetailTerm;

    /// <summary>
    /// Filled in Start; ToggleLanguage reloads it if it is still empty.
    /// </summary>
    List<string> allLanguages = new List<string>();
    /// <summary>
    /// Position of the current language in allLanguages, recomputed on every toggle.
    /// </summary>
    int languageIndex = 0;

    /// <summary>
    /// Raised after every ToggleLanguage call, even when the language did not change.
    /// </summary>
    public System.Action RefreshUILang;

    public static C_LocalizationManager instance { get; private set; }

    #region PROPERTIES
    //SHOP
    public string ShopHeroHeadTerm { get { return heroHeaderTerm; } }
    public string ShopChestHeadTerm { get { return chestHeaderTerm; } }
    public string ShopGemHeadTerm { get { return gemHeaderTerm; } }
    public string ShopGoldHeadTerm { get { return goldHeaderTerm; } }
    #endregion

    private void Awake()
    {
        // Only the first instance becomes the static reference, but every instance's object is
        // still kept across scene loads.
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        InitAllAvailableLanguage();
    }

    private void InitAllAvailableLanguage()
    {
        // Takes the full list of languages known to I2 at the time of the call.
        allLanguages = LocalizationManager.GetAllLanguages();
    }

    //LOCALIZE FUNCTION
    public void LocalizeGeneralOn(Localize _localizeInst)
    {
        _localizeInst.SetTerm(onTerm);
    }

    public void LocalizeGeneralOff(Localize _localizeInst)
    {
        _localizeInst.SetTerm(offTerm);
    }

    public void LocalizeGeneralUse(Localize _localizeInst, bool isUsing)
    {
        if (isUsing)
        {
            _localizeInst.SetTerm(inUseTerm);
        }
        else
        {
            _localizeInst.SetTerm(useTerm);
        }
    }

    /// <summary>
    /// The term is set as given; nothing here checks it against the arrays or constants.
    /// </summary>
    public void SetLocalizationTerm(Localize _locInst, string _locTerm)
    {
        _locInst.SetTerm(_locTerm);
    }

    public void LocalizeHeroDetails(
        
        HeroStaticCardInfo _heroInfo, 
        Localize _heroRarityInst,
        Localize _heroNameInst,
        Localize _heroDescInst,
        Localize _atkDescInst,
        Localize _defDescInst )
    {
        // Linear scan; if no row matches the hero id, none of the five components is changed.
        for (int i = 0; i < allHeroDetailTerm.Length; i++)
        {
            if (allHeroDetailTerm[i].heroId == _heroInfo.heroId)
            {
                _heroNameInst.SetTerm(allHeroDetailTerm[i].heroNameTerm);
                _heroDescInst.SetTerm(allHeroDetailTerm[i].heroDescTerm);
                _atkDescInst.SetTerm(allHeroDetailTerm[i].heroAtkDesc);
                _defDescInst.SetTerm(allHeroDetailTerm[i].heroDefDesc);

                // There is no default branch, so a rarity outside these three leaves the rarity
                // component on its previous term.
                switch (_heroInfo.rarity)
                {
                    case HeroRarity.COMMON:
                        _heroRarityInst.SetTerm(deckRarityCommonTerm);
                        break;
                    case HeroRarity.RARE:
                        _heroRarityInst.SetTerm(deckRarityRareTerm);
                        break;
                    case HeroRarity.EPIC:
                        _heroRarityInst.SetTerm(deckRarityEpicTerm);
                        break;
                }

                // Stops at the first matching row, so a duplicated hero id uses its earliest
                // entry.
                break;
            }
        }
    }

    public void LocalizeHeroName(HeroId _heroId, Localize _heroNameInst)
    {
        // A missing hero id is ignored silently, while LocalizeDimensions logs a warning in the
        // same case.
        for (int i = 0; i < allHeroDetailTerm.Length; i++)
        {
            if (allHeroDetailTerm[i].heroId == _heroId)
            {
                _heroNameInst.SetTerm(allHeroDetailTerm[i].heroNameTerm);

                break;
            }
        }
    }

    public string LocalizeShopTimer()
    {
        // Returns translated text for the current language instead of setting a component, so the
        // caller places the string itself.
        return ScriptLocalization.Get(shopTimerTerm);
    }

    public void LocalizeTooltip(Localize _toolTipText, TooltipObject _type)
    {
        switch (_type)
        {
            case TooltipObject.PLAYER_EXP:
                _toolTipText.SetTerm(playerExpTip);
                break;
            case TooltipObject.PLAYER_GOLD:
                _toolTipText.SetTerm(playerGoldTip);
                break;
            case TooltipObject.PLAYER_GEM:
                _toolTipText.SetTerm(playerGemTip);
                break;
            case TooltipObject.PLAYER_TROPHY:
                _toolTipText.SetTerm(playerTrophyTip);
                break;
            case TooltipObject.SOCIAL_BUTTON:
                _toolTipText.SetTerm(playerSocialTip);
                break;
            default:
                // Enum values without a case here leave the tooltip text unchanged.
                Debug.LogWarning("No tooltip localization set...please set it up here..");
                break;
        }
    }

    public string LocalizeConsumableCooldown(ConsumableType _consId)
    {
        // Returns the translation of the first matching row's cooldown term; with no match it logs
        // a warning and returns null, which callers must handle.
        for (int i = 0; i < allConsDetailTerm.Length; i++)
        {
            if (allConsDetailTerm[i].consumableId == _consId)
            {
                return ScriptLocalization.Get(allConsDetailTerm[i].cooldownDescTerm);
            }
        }

        Debug.LogWarning("No consumable Id found");

        return null;
    }

    /// <summary>
    /// These getters return translated strings for the current language, and the caller assigns
    /// them to text itself.
    /// </summary>
    public string GetLocalizeLevel()
    {
        return ScriptLocalization.Get(cardLevelTerm);
    }

    public string GetLocalizeExp()
    {
        return ScriptLocalization.Get(expLevelTerm);
    }

    public string GetLocalizeWatchAdsConfirm()
    {
        return ScriptLocalization.Get(watchAdsGetGemTerm);
    }

    public string GetLocalizeFreeChest()
    {
        return ScriptLocalization.Get(freeChestTerm);
    }

    public string GetLocalizeFreeChestOpen()
    {
        return ScriptLocalization.Get(freeChestOpenTerm);
    }

    public string GetLocalizeShopGoldConfirm()
    {
        return ScriptLocalization.Get(shopGoldConfirmTerm);
    }

    public void LocalizeDimensions( AreaId _areaId , Localize _dimNameInst, Localize _dimNumInst)
    {
        for (int i = 0; i < allDimDetailTerm.Length; i++)
        {
            if (allDimDetailTerm[i].areaId == _areaId)
            {
                _dimNameInst.SetTerm(allDimDetailTerm[i].dimNameTerm);
                _dimNumInst.SetTerm(allDimDetailTerm[i].dimNumTerm);
                // Returns instead of breaking, so the warning below is reached only when no row
                // matched.
                return;
            }
        }

        Debug.LogWarning("No dimenstion to localize...please insert the dimension localize data in 'allDimDetailTerm' ");
    }

    public void LocalizeDimensionName(AreaId _areaId, Localize _dimNameInst)
    {
        // Unlike LocalizeDimensions, an id with no row gives no warning.
        for (int i = 0; i < allDimDetailTerm.Length; i++)
        {
            if (allDimDetailTerm[i].areaId == _areaId)
            {
                _dimNameInst.SetTerm(allDimDetailTerm[i].dimNameTerm);
                break;
            }
        }
    }

    public void LocalizeConsumables(ConsumableStaticInfo _consInfo,
        Localize _nameLoc, Localize _rarityLoc, Localize _activationLoc,
        Localize _dmgPowLoc, Localize _aoeLoc, Localize _cooldownLoc,
        Localize _descLoc)
    {
        // Matches on _consInfo.type; with no match, all seven components are left unchanged.
        for (int i = 0; i < allConsDetailTerm.Length; i++)
        {
            if (allConsDetailTerm[i].consumableId == _consInfo.type)
            {
                _nameLoc.SetTerm(allConsDetailTerm[i].consNameTerm);
                _activationLoc.SetTerm(allConsDetailTerm[i].activationDescTerm);
                _dmgPowLoc.SetTerm(allConsDetailTerm[i].dmgPowDescTerm);
                _aoeLoc.SetTerm(allConsDetailTerm[i].aoeDescTerm);
                _cooldownLoc.SetTerm(allConsDetailTerm[i].cooldownDescTerm);
                _descLoc.SetTerm(allConsDetailTerm[i].consumableDescTerm);

                // Rarity reuses the deck panel rarity terms used for heroes; an unknown value logs
                // a warning and leaves the component as it is.
                switch (_consInfo.rarity)
                {
                    case ConsumableRarity.COMMON:
                        _rarityLoc.SetTerm(deckRarityCommonTerm);
                        break;
                    case ConsumableRarity.RARE:
                        _rarityLoc.SetTerm(deckRarityRareTerm);
                        break;
                    case ConsumableRarity.EPIC:
                        _rarityLoc.SetTerm(deckRarityEpicTerm);
                        break;
                    default:
                        Debug.LogWarning("Consumable rarity for localization not found. Please set it here...");
                        break;
                }

                break;
            }
        }
    }

    public void LocalizeSettingSocialStatus(Localize _socialStatusInst, LoginType _loginType)
    {
        // Only SOCIAL_LOGIN shows connected; guest login and any other value show disconnected.
        switch (_loginType)
        {
            case LoginType.GUEST_LOGIN:
                _socialStatusInst.SetTerm(settingDisconnectTerm);
                break;
            case LoginType.SOCIAL_LOGIN:
                _socialStatusInst.SetTerm(settingConnectedTerm);
                break;
            default:
                _socialStatusInst.SetTerm(settingDisconnectTerm);
                break;
        }
    }

    public void LocalizeWinLose(Localize locInst, bool isWin)
    {
        if (isWin)
        {
            locInst.SetTerm(winBattleTerm);
        }
        else
        {
            locInst.SetTerm(loseBattleTerm);
        }
    }

    public void ToggleLanguage()
    {
        // The reload covers a call made before Start has filled the list.
        if (allLanguages.Count <= 0)
        {
            InitAllAvailableLanguage();
        }

        // If the current language is missing from the list, the toggle falls back to the first
        // entry; otherwise it advances and wraps. With three languages, index 2 becomes (2 + 1) %
        // 3 = 0, back to the first.
        languageIndex = allLanguages.IndexOf(LocalizationManager.CurrentLanguage);
        if (languageIndex < 0)
        {
            languageIndex = 0;
        }
        else
        {
            languageIndex = (languageIndex + 1) % allLanguages.Count;
        }

        // The language is applied and saved under "selectedLanguage" only if I2 reports it
        // available; otherwise the current language stays, but RefreshUILang still fires.
        if (LocalizationManager.HasLanguage(allLanguages[languageIndex]))
        {
            LocalizationManager.CurrentLanguage = allLanguages[languageIndex];
            PlayerPrefs.SetString("selectedLanguage", allLanguages[languageIndex]);
        }


        if (RefreshUILang != null)
            RefreshUILang();
    }
}
