/*
 * Draws one hero card in the collection grid from its saved data (thisSavedInfo) and static data
 * (thisStaticInfo), and runs the card's tap states. A tap on a locked card opens the hero detail
 * panel straight away. A tap on an unlocked card shows the info and use buttons, and the use
 * button sends the card in a deck-panel event. Static hero events and the localization event push
 * refreshes in, and each one redraws through DisplayDataToUI. One extraHeroInfo object is reused
 * across taps and passed to the detail panel with the card's current flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;

public class CollectionCardPrefab : MonoBehaviour {
    #region Unity
    private Image image;
    private Image lockIcon;

    private Button selfButton;
    private Button InfoButtonOld;
    private Button InfoButton;
    private Button UseButton;

    private Text LevelText;
    private Slider ProgressSlider;
    private Text ProgressText;
    private GameObject ProgressSliderGO;

    private GameObject ProgressGlow;
    private GameObject ProgressUp;
    private GameObject ProgressDown;

    public Sprite GreenBar;
    public Sprite BlueBar;
    private Image BarComponent;

    private Text CostText;
    public Text upgradeCost;
    private Text InfoButtonText;
    private Text NameText;

    private bool isDisableInfo;
    [Header("References")]
    public GameObject selectedGlow;
    public PD_HeroData thisSavedInfo;
    public HeroStaticCardInfo thisStaticInfo;

    /// <summary>
    /// One instance per card, changed in place. Since it is a class, the detail panel receives this
    /// same object on every tap, carrying the IsUpgradable value from the last redraw.
    /// </summary>
    private ExtraHeroInfo extraHeroInfo = new ExtraHeroInfo(false, false, null);

    /// <summary>
    /// These subscriptions are to static or singleton events, so OnDestroy must remove each one;
    /// otherwise the event would keep calling into a destroyed card.
    /// </summary>
    protected virtual void Awake() {
        BottomMainMenuPanel.RefreshHeroCardUI += RefreshUI;
        BottomMainMenuPanel.SetNewHeroCard += RefreshNewHeroUI;
        C_LocalizationManager.instance.RefreshUILang += RefreshLocalizedUI;

        image = transform.GetComponent<Image>("Image");
        lockIcon = transform.GetComponent<Image>("Image/LockIcon");

        selfButton = GetComponent<Button>();
        selfButton.onClick.AddListener(OnSelfButton);

        InfoButton = transform.GetComponent<Button>("Buttons/InfoButton");
        InfoButton.onClick.AddListener(OnInfoButton);
        InfoButton.gameObject.SetActive(false);
        InfoButtonText = InfoButton.GetComponentInChildren<Text>();

        InfoButtonOld = transform.GetComponent<Button>("Buttons/InfoButtonOld");
        InfoButtonOld.onClick.AddListener(OnInfoButton);
        InfoButtonOld.gameObject.SetActive(false);

        UseButton = transform.GetComponent<Button>("Buttons/UseButton");
        UseButton.onClick.AddListener(OnUseButton);
        UseButton.gameObject.SetActive(false);


        LevelText = transform.GetComponent<Text>("Image/ColorPanel/LevelText");
        ProgressSlider = transform.GetComponent<Slider>("ProgressSlider");
        ProgressSliderGO = transform.Find("ProgressSlider").gameObject;

        ProgressGlow = transform.Find("ProgressSlider/Glow").gameObject;
        ProgressUp = transform.Find("ProgressSlider/UpIcon").gameObject;
        ProgressDown = transform.Find("ProgressSlider/DownIcon").gameObject;
        BarComponent = transform.Find("ProgressSlider/Fill Area/Fill").gameObject.GetComponent<Image>();

        ProgressText = transform.GetComponent<Text>("ProgressSlider/ProgressText");

        CostText = transform.GetComponent<Text>("Cost/Text");
        NameText = transform.GetComponent<Text>("NameText");
    }

    /// <summary>
    /// On first activation OnEnable runs right after Awake, and it runs again on every
    /// re-activation. DisplayDataToUI reads both info fields without null checks, so they must be
    /// assigned before the card is active.
    /// </summary>
    protected void OnEnable() {
        DisplayDataToUI();
    }

    /// <summary>
    /// Start runs once after OnEnable and before the first frame update, so this second redraw
    /// picks up info assigned in between.
    /// </summary>
    protected void Start() {
        DisplayDataToUI();
    }

    protected void OnDestroy() {
        BottomMainMenuPanel.RefreshHeroCardUI -= RefreshUI;
        BottomMainMenuPanel.SetNewHeroCard -= RefreshNewHeroUI;
        C_LocalizationManager.instance.RefreshUILang -= RefreshLocalizedUI;
    }
    #endregion

    /// <summary>
    /// Only the level label carries localized text, so a language change rewrites just that label.
    /// </summary>
    private void RefreshLocalizedUI() {
        LevelText.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + thisSavedInfo.heroLevel;
    }

    private void OnSelfButton() {
        // Locked cards skip the selection state: the detail panel opens with IsInUse false, and
        // the method returns before the button sound.
        if (thisSavedInfo.isLocked) {
            extraHeroInfo.IsInUse = false;
            Locator.UIManager.OpenPanel<HeroDetailPanel>(new object[] {
                thisSavedInfo,
                thisStaticInfo,
                extraHeroInfo
            });
            EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
            return;
        }
        else {
            // After DisableInfo, taps on an unlocked card show no selection buttons.
            if (!isDisableInfo) {
                EventDispatcher.TriggerEvent("DeckPanelEvent.DisableCollectionAndCurrentCardsButtons");

                if (thisSavedInfo.CanBeUpgraded)
                    InfoButton.gameObject.SetActive(true);
                else
                    InfoButtonOld.gameObject.SetActive(true);

                UseButton.gameObject.SetActive(true);
                ProgressSlider.gameObject.SetActive(false);

                selectedGlow.SetActive(true);
            }
        }
        C_GameManager.Instance.ButtonSFX();
        
    }
    private void OnInfoButton() {
        // IsInUse set to true and a back-reference to this card let the detail panel act on the
        // card it came from. The reference stays set on later locked-card taps too.
        extraHeroInfo.IsInUse = true;
        extraHeroInfo.CollectionCardPrefab = this;
        Locator.UIManager.OpenPanel<HeroDetailPanel>(new object[] {
            thisSavedInfo,
            thisStaticInfo,
            extraHeroInfo
        });

        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        C_GameManager.Instance.ButtonSFX();
    }

    /// <summary>
    /// Hides level and progress and makes OnSelfButton ignore taps on unlocked cards; nothing in
    /// this class clears the flag.
    /// </summary>
    public void DisableInfo() {
        LevelText.gameObject.SetActive(false);
        ProgressSlider.gameObject.SetActive(false);
        isDisableInfo = true;
    }

    // Use this cardbutton
    public void OnUseButton() {
        UseButton.gameObject.SetActive(false);
        InfoButtonOld.gameObject.SetActive(false);
        InfoButton.gameObject.SetActive(false);
        selectedGlow.gameObject.SetActive(false);
        EventDispatcher.TriggerEvent("DeckPanelEvent.OnSelectedPanel", this);
        C_GameManager.Instance.ButtonSFX();
    }

    // When clicked assets go back to inital state
    public void ResetButtons() {
        InfoButton.gameObject.SetActive(false);
        InfoButtonOld.gameObject.SetActive(false);
        UseButton.gameObject.SetActive(false);
        // Locked cards keep level and progress hidden, which matches the locked branch of
        // DisplayDataToUI.
        if (!thisSavedInfo.isLocked) {
            LevelText.gameObject.SetActive(true);
            ProgressSlider.gameObject.SetActive(true);
        }

        selectedGlow.SetActive(false);
    }
    
    public void RefreshUI(HeroId _heroId) {
        // The null check skips cards not yet given data, and other heroes' ids are ignored. The
        // record is fetched again rather than reused, so changes to the hero's data are picked up.
        if (thisSavedInfo != null && _heroId == thisSavedInfo.heroId) {
            thisSavedInfo = G_FormulaOne.GetThisHeroData(_heroId);
            DisplayDataToUI();
        }
    }

    public void RefreshNewHeroUI(HeroId heroId) {
        // The locked visuals are undone here because the unlocked branch of DisplayDataToUI never
        // resets the material, the lock icon or the visibility of level and progress.
        if (heroId == thisStaticInfo.heroId) {
            thisSavedInfo = G_FormulaOne.GetThisHeroData(heroId);
            // The fetched record is marked unlocked directly, so the redraw below takes the
            // unlocked branch.
            thisSavedInfo.isLocked = false;
            image.material = null;
            lockIcon.gameObject.SetActive(false);
            LevelText.gameObject.SetActive(true);
            ProgressSlider.gameObject.SetActive(true);
            DisplayDataToUI();
        }
    }
    //update actual slider value
    public void DisplayDataToUI() {
        //----------------------------------------
        //Hero Image
        //----------------------------------------
        image.sprite = thisStaticInfo.heroSprite;

        //----------------------------------------
        //Hero Name
        //----------------------------------------
        NameText.text = thisStaticInfo.name;

        CostText.text = thisStaticInfo.energyCost.ToString();

        // Locked: the grayscale material is loaded from Resources and level and progress are
        // hidden, so the saved counts are not shown.
        if (thisSavedInfo.isLocked) {
            image.material = Resources.Load<Material>("Materials/Grayscale");
            lockIcon.gameObject.SetActive(true);
            LevelText.gameObject.SetActive(false);
            ProgressSlider.gameObject.SetActive(false);
        }
        else {
            LevelText.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + thisSavedInfo.heroLevel;

            // maxValue is set before value because a Slider clamps value to its current range.
            // With 7 of 10 cards on a slider left at max 5, setting value first would store 5.
            ProgressSlider.maxValue = thisSavedInfo.heroStats.totalCard;
            ProgressSlider.value = thisSavedInfo.heroCardCount;
            ProgressText.text = thisSavedInfo.heroCardCount + "/" + thisSavedInfo.heroStats.totalCard;
            // Upgradable only when the card count reaches the requirement and the level is below
            // the cap, for example 10/10 at level 3 with a cap of 13.
            if (thisSavedInfo.heroCardCount >= thisSavedInfo.heroStats.totalCard && thisSavedInfo.heroLevel < D_AllStaticDatas.GetHeroMaxLevel()) {
                extraHeroInfo.IsUpgradable = true;
                // The slider's Animator is enabled here only in the upgradable branch, together
                // with the up icon, the glow and the green bar.
                ProgressSliderGO.GetComponent<Animator>().enabled = true;
                ProgressUp.SetActive(true); ProgressDown.SetActive(false);
                ProgressGlow.SetActive(true);
                BarComponent.sprite = GreenBar;
            }
            else {
                // Example: 7/10 cards at level 3 with a cap of 13 lands here and shows a blue bar,
                // the down icon and the text 7/10.
                extraHeroInfo.IsUpgradable = false;
                ProgressSliderGO.GetComponent<Animator>().enabled = false;
                ProgressUp.SetActive(false); ProgressDown.SetActive(true);
                ProgressGlow.SetActive(false);
                BarComponent.sprite = BlueBar;
                // At the cap the card shows "Maxed", with an empty 0/0 slider.
                if (thisSavedInfo.heroLevel >= D_AllStaticDatas.GetHeroMaxLevel()) {
                    ProgressSlider.maxValue = 0;
                    ProgressSlider.value = 0;
                    ProgressText.text = "Maxed";
                }
            }
        }
    }

    /// <summary>
    /// Restores the slider hidden during selection. The other selection controls stay as
    /// OnUseButton left them.
    /// </summary>
    public void OnSelectedCancel() {
        ProgressSlider.gameObject.SetActive(true);
    }
}
