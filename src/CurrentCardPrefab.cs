/*
 * Draws one hero card in the deck's current slots and handles its taps. A tap resets the
 * collection cards and asks the deck panel to move this card in. It then redraws and, when the
 * deck's selected panel was closed, shows an info button that opens the hero detail panel with
 * this card set in extraHeroInfo. The card refreshes through the static hero-card event and the
 * localization event, both tied to Awake and OnDestroy, and listens for a tutorial event only
 * while enabled. With no saved info, DisplayDataToUI does nothing, so the card keeps its previous
 * visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Common.Event;

public class CurrentCardPrefab : MonoBehaviour {
    /// <summary>
    /// Set from outside. OnSelfButton calls into it without a null check, so it must be assigned
    /// before the first tap.
    /// </summary>
    public DeckPanel DeckPanel {
        get;
        set;
    }
    private Button selfButton;
    private Button InfoButtonOld;
    private Button InfoButton;
    private Image HeroImage;

    private GameObject Cost;
    private Text CostText;

    private Text LevelText;
    private Slider ProgressSlider;
    private Text ProgressText;
    private GameObject ProgressSliderGO;

    private GameObject ProgressGlow;
    private GameObject ProgressUp;
    private GameObject ProgressDown;

    public Sprite BlueBar;
    public Sprite GreenBar;
    private Image BarComponent;

    private Text OutsideCostText;
    private Text InfoButtonText;
    private Text NameText;

    private bool isDisableInfo;
    [Header("References")]
    public GameObject selectedGlow;
    public PD_HeroData thisSavedInfo;
    public HeroStaticCardInfo thisStaticInfo;

    private ExtraHeroInfo extraHeroInfo = new ExtraHeroInfo(false, false, null);

    /// <summary>
    /// Chooses which canvas layout the next tutorial event applies. It flips after each event, so
    /// calls alternate, starting with the whole-card layout.
    /// </summary>
    private bool isSwitchGemTabCanvasOrder = true;

    private void OnEnable() {
        EventDispatcher.AddListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
    }

    private void OnDisable() {
        EventDispatcher.RemoveListener<string>("TutorialEvent.OnSetAsLastSibling", OnSetAsLastSibling);
    }

    /// <summary>
    /// First call: the card's own canvas sorts at order 1 and its raycaster takes clicks. Second
    /// call: the Buttons canvas sorts at order 3 instead and the card's raycaster stops taking
    /// clicks. The two layouts then alternate.
    /// </summary>
    private void OnSetAsLastSibling(string path) {
        Canvas gemPanelCanvas = GetComponent<Canvas>();
        Canvas gemPanelCanvasGrid = transform.FindChild("Buttons").gameObject.GetComponent<Canvas>();
        GraphicRaycaster graphicRaycaster = GetComponent<GraphicRaycaster>();

        if (isSwitchGemTabCanvasOrder) {
            gemPanelCanvas.overrideSorting = true;
            gemPanelCanvas.sortingOrder = 1;
            gemPanelCanvasGrid.overrideSorting = false;
            graphicRaycaster.enabled = true;
        }
        else {
            gemPanelCanvasGrid.overrideSorting = true;
            gemPanelCanvasGrid.sortingOrder = 3;
            gemPanelCanvas.overrideSorting = false;
            graphicRaycaster.enabled = false;
        }
        
        isSwitchGemTabCanvasOrder = !isSwitchGemTabCanvasOrder;
    }

    protected virtual void Awake() {
        BottomMainMenuPanel.RefreshHeroCardUI += RefreshUI;
        C_LocalizationManager.instance.RefreshUILang += RefreshLocalizedUI;
        
        selfButton = GetComponent<Button>();
        selfButton.onClick.AddListener(OnSelfButton);

        InfoButton = transform.GetComponent<Button>("Buttons/InfoButton");
        InfoButton.onClick.AddListener(OnInfoButton);
        InfoButton.gameObject.SetActive(false);
        InfoButtonText = InfoButton.GetComponentInChildren<Text>();

        InfoButtonOld = transform.GetComponent<Button>("Buttons/InfoButtonOld");
        InfoButtonOld.onClick.AddListener(OnInfoButton);
        InfoButtonOld.gameObject.SetActive(false);

        LevelText = transform.GetComponent<Text>("Image/ColorPanel/LevelText");
        ProgressSlider = transform.GetComponent<Slider>("ProgressSlider");
        ProgressSliderGO = transform.Find("ProgressSlider").gameObject;

        ProgressText = transform.GetComponent<Text>("ProgressSlider/ProgressText");

        ProgressGlow = transform.Find("ProgressSlider/Glow").gameObject;
        ProgressUp = transform.Find("ProgressSlider/UpIcon").gameObject;
        ProgressDown = transform.Find("ProgressSlider/DownIcon").gameObject;
        BarComponent = transform.Find("ProgressSlider/Fill Area/Fill").gameObject.GetComponent<Image>();

        OutsideCostText = InfoButton.GetComponentInChildren<Text>();

        Cost = transform.Find("Cost").gameObject;
        CostText = Cost.GetComponentInChildren<Text>();
        HeroImage = transform.GetComponent<Image>("Image/HeroImage");
        NameText = transform.GetComponent<Text>("NameText");
    }

    private void Start() {
        DisplayDataToUI();
    }

    private void OnInfoButton() {

        // On the user's first click (which should be the info button), defer until
        //      the next clock cycle so the click order is right. Tutorial goes next. 
        if (Locator.TutorialUIManager.IsTutorialRunning) {
            // The coroutine runs on a shared controller, not on this card, so it still fires if
            // the card is disabled before the frame ends. The panel opening below happens first.
            Locator.CoroutineController.StartCoroutine(CoroutineUtils.DelayEndOfFrame(() => {
                EventDispatcher.TriggerEvent("TutorialEvent.OnClickButton");
            }));
        }

        // Only the current-card reference is set here. The collection-card reference starts as
        // null from the constructor, and IsInUse is not set in this class.
        extraHeroInfo.CurrentCardPrefab = this;
        Locator.UIManager.OpenPanel<HeroDetailPanel>(new object[] {
            thisSavedInfo,
            thisStaticInfo,
            extraHeroInfo
        });
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        C_GameManager.Instance.ButtonSFX();
    }

    private void OnDestroy() {
        BottomMainMenuPanel.RefreshHeroCardUI -= RefreshUI;
        C_LocalizationManager.instance.RefreshUILang -= RefreshLocalizedUI;
    }

    private void RefreshLocalizedUI() {
        // With no saved info the label is left unchanged.
        if (thisSavedInfo != null)
            LevelText.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + thisSavedInfo.heroLevel;
    }

    private void OnSelfButton() {
        // The tutorial step, the collection reset and the move-card event all fire before the
        // empty check, so a card with no data or at level 0 still triggers them.
        EventDispatcher.TriggerEvent("TutorialEvent.OnNextStep");

        DeckPanel.ResetAllCollectionCardPrefabs();
        EventDispatcher.TriggerEvent("DeckPanelEvent.MoveCardToCurrent", this);

        if (thisSavedInfo == null || thisSavedInfo.heroLevel == 0) {
            return;
        }

        LevelText.gameObject.SetActive(true);
        HeroImage.gameObject.SetActive(true);
        ProgressSlider.gameObject.SetActive(true);
        DisplayDataToUI();

        DeckPanel.ResetAllCurrentCardPrefabs();

        GameObject selectedPanel = DeckPanel.SelectedPanel.gameObject;
        // If the selected panel was open, this tap only closes it without showing buttons, because
        // the panel is closed further down either way. The next tap then shows the buttons.
        if (selectedPanel.activeSelf == false && LevelText.gameObject.activeSelf) {
            // Upgradable cards get the new info button and hide the slider object; other cards get
            // the old one.
            if (thisSavedInfo.CanBeUpgraded) {
                InfoButton.gameObject.SetActive(true);
                ProgressSliderGO.SetActive(false);
            }
            else
                InfoButtonOld.gameObject.SetActive(true);

            ProgressSlider.gameObject.SetActive(false);
            selectedGlow.SetActive(true);
        }
        selectedPanel.SetActive(false);
        C_GameManager.Instance.ButtonSFX();

    }

    // When clicked assets go back to inital state
    public void ResetButton() {
        InfoButton.gameObject.SetActive(false);
        InfoButtonOld.gameObject.SetActive(false);
        // Level and progress come back only for a real hero; a null record or the no-hero id
        // leaves them as they were.
        if (thisSavedInfo != null && thisSavedInfo.heroId != HeroId.HERO_ID_NOHERO) {
            LevelText.gameObject.SetActive(true);
            ProgressSliderGO.SetActive(true);

        }
        selectedGlow.SetActive(false);
    }

    public void RefreshUI(HeroId _heroId) {
        // Redraws only the card holding this hero; cards with no saved info never match.
        if (thisSavedInfo != null && _heroId == thisSavedInfo.heroId) {
            thisSavedInfo = G_FormulaOne.GetThisHeroData(_heroId);
            DisplayDataToUI();
        }
    }
    //update actual slider value
    public void DisplayDataToUI() {

        // Everything is skipped when there is no saved info, which leaves the last drawn values in
        // place.
        if (thisSavedInfo != null) {
            HeroImage.sprite = thisStaticInfo.heroSprite;
            // A null sprite converts to false, so this method only switches the image on, never
            // off.
            if (HeroImage.sprite) {
                HeroImage.gameObject.SetActive(true);
            }

            NameText.text = thisStaticInfo.name;

            LevelText.text = C_LocalizationManager.instance.GetLocalizeLevel() + " " + thisSavedInfo.heroLevel;
            // maxValue goes before value because the Slider clamps value to its range. For
            // example, 12/10 sits at the 10 mark while the text still reads 12/10, and below the
            // cap the card counts as upgradable.
            ProgressSlider.maxValue = thisSavedInfo.heroStats.totalCard;
            ProgressSlider.value = thisSavedInfo.heroCardCount;
            ProgressText.text = thisSavedInfo.heroCardCount + "/" + thisSavedInfo.heroStats.totalCard;
            CostText.text = thisStaticInfo.energyCost.ToString();

            // Same threshold as the collection card: full progress and a level below the cap, with
            // "Maxed" shown at the cap.
            if (thisSavedInfo.heroCardCount >= thisSavedInfo.heroStats.totalCard && thisSavedInfo.heroLevel < D_AllStaticDatas.GetHeroMaxLevel()) {
                extraHeroInfo.IsUpgradable = true;
                ProgressSliderGO.GetComponent<Animator>().enabled = true;
                ProgressUp.SetActive(true); ProgressDown.SetActive(false);
                ProgressGlow.SetActive(true);
                BarComponent.sprite = GreenBar;
            }
            else {
                extraHeroInfo.IsUpgradable = false;
                ProgressSliderGO.GetComponent<Animator>().enabled = false;
                ProgressUp.SetActive(false); ProgressDown.SetActive(true);
                ProgressGlow.SetActive(false);
                BarComponent.sprite = BlueBar;
                // Reached only when the card is not upgradable. At level 13 with a cap of 13, the
                // counts are replaced by Maxed even if cards remain.
                if (thisSavedInfo.heroLevel >= D_AllStaticDatas.GetHeroMaxLevel()) {
                    ProgressSlider.maxValue = 0;
                    ProgressSlider.value = 0;
                    ProgressText.text = "Maxed";
                }
            }
        }
    }
}
