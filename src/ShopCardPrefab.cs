/*
 * Draws one hero-card tile in the shop and opens CardBuyPanel when it is clicked. The tile shows
 * the name, rarity, art, level, card progress toward the next level and the gold price of one
 * card. Awake hooks four static events from ShopPanel and BottomMainMenuPanel, and OnDestroy
 * unhooks them so destroyed tiles are not called. InitializeData fills the tile, Start then
 * recomputes the price and button state, and the event handlers redraw only when the hero id
 * matches this tile.
 */
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopCardPrefab : MonoBehaviour, IPointerClickHandler {
    private RectTransform rectTransform;

    [SerializeField] private Vector2 scaleBig = new Vector2(1.2f, 1.2f);
    [SerializeField] private float scaleBigTime = 0.1f;
    [SerializeField] private float scaleSmallTime = 0.1f;
    private Vector2 defaultScale = new Vector2(1f, 1f);

    private Text NameText;
    private Text RarityText;
    private Text LevelText;
    private Text ProgressText;
    private Text CostText;
    private Button _buyNowBtn;
    private Slider ProgressSlider;
    private GameObject ProgressSliderGO;
    private GameObject ProgressGlow;
    private GameObject ProgressUp;
    private GameObject ProgressDown;
    public Sprite GreenBar;
    public Sprite BlueBar;
    private Image BarComponent;
    private Image CardImage;

    private PD_HeroData _heroStoredInfo;
    private ShopHeroData _shopHeroData;
    /// <summary>
    /// Starts as a default instance so Start and the handlers never dereference null; if
    /// InitializeData has not run, the price comes from this default's rarity.
    /// </summary>
    private HeroStaticCardInfo _heroStaticCardInfo = new HeroStaticCardInfo();

    private int _singleCardPrice;
    /// <summary>
    /// Number of cards of this hero still for sale; at zero or below, SetActiveButton disables
    /// buying.
    /// </summary>
    private int _cardAvailable;

    private void Awake() {
        ShopPanel.RefreshCardPriceUI += RefreshCardPrice;
        ShopPanel.RefreshShopButtons += SetActiveButton;
        BottomMainMenuPanel.SetNewHeroCard += SetNewCardInfo;
        BottomMainMenuPanel.RefreshHeroCardUI += RefreshUI;
        
        rectTransform = GetComponent<RectTransform>();

        NameText = transform.GetComponent<Text>("NameText");
        RarityText = transform.GetComponent<Text>("RarityText");
        CardImage = transform.GetComponent<Image>("CardImage/CardCharacterImage");
        LevelText = transform.GetComponent<Text>("CardImage/CardCharacterImage/LevelPanel/LevelValue");
        ProgressSlider = transform.GetComponent<Slider>("ProgressSlider");
        ProgressSliderGO = transform.Find("ProgressSlider").gameObject;
        ProgressGlow = transform.Find("ProgressSlider/Glow").gameObject;
        ProgressUp = transform.Find("ProgressSlider/UpIcon").gameObject;
        ProgressDown = transform.Find("ProgressSlider/DownIcon").gameObject;
        BarComponent = transform.Find("ProgressSlider/Fill Area/Fill").gameObject.GetComponent<Image>();
        ProgressText = ProgressSlider.GetComponentInChildren<Text>();
        CostText = transform.GetComponent<Text>("CoinButton/CostText");
        _buyNowBtn = GetComponent<Button>();
    }

    private void Start() {
        ReInitThisCardUI();
    }

    private void OnDestroy() {
        ShopPanel.RefreshCardPriceUI -= RefreshCardPrice;
        ShopPanel.RefreshShopButtons -= SetActiveButton;
        BottomMainMenuPanel.SetNewHeroCard -= SetNewCardInfo;
        BottomMainMenuPanel.RefreshHeroCardUI -= RefreshUI;
    }

    /// <summary>
    /// heroStoredInfo is null when the player does not own the hero, which selects the
    /// first-upgrade progress branch below. The price depends on rarity and cardAvailable through
    /// ShopHeroSinglePrice.
    /// </summary>
    public void InitializeData(HeroStaticCardInfo heroStaticCardInfo, PD_HeroData heroStoredInfo, int cardAvailable) {
        _heroStaticCardInfo = heroStaticCardInfo;
        _cardAvailable = cardAvailable;

        NameText.text = _heroStaticCardInfo.name;
        RarityText.text = _heroStaticCardInfo.rarity.ToString();
        CardImage.sprite = _heroStaticCardInfo.heroSprite;

        _singleCardPrice = G_FormulaOne.ShopHeroSinglePrice(_heroStaticCardInfo.rarity, _cardAvailable);
        CostText.text = _singleCardPrice.ToString();

        _heroStoredInfo = heroStoredInfo;
        if (heroStoredInfo != null) {
            LevelText.text = _heroStoredInfo.heroLevel.ToString();

            var currentCard = _heroStoredInfo.heroCardCount;
            var totalCardForLevelUp = _heroStoredInfo.heroStats.totalCard;
            ProgressSlider.maxValue = totalCardForLevelUp;
            ProgressSlider.value = currentCard;
            ProgressText.text = currentCard + "/" + totalCardForLevelUp;

            // Reaching the level-up total turns the bar green and enables the up icon, glow and
            // animator. For example, 10 of 10 cards is green, while 9 of 10 stays blue.
            if (_heroStoredInfo.heroCardCount >= _heroStoredInfo.heroStats.totalCard) {
                ProgressSliderGO.GetComponent<Animator>().enabled = true;
                ProgressUp.SetActive(true);
                ProgressDown.SetActive(false);
                ProgressGlow.SetActive(true);
                BarComponent.sprite = GreenBar;
            }
            else {
                ProgressSliderGO.GetComponent<Animator>().enabled = false;
                ProgressUp.SetActive(false);
                ProgressDown.SetActive(true);
                ProgressGlow.SetActive(false);
                BarComponent.sprite = BlueBar;
            }
        }
        else {
            // For an unowned hero the level is blank, and progress reads 0 out of the cards needed
            // for the first upgrade at this rarity.
            var cardRequiredForUpgrade = G_FormulaOne.CardRequiredToUpgrade(heroStaticCardInfo.rarity, 1);
            LevelText.text = string.Empty;
            ProgressSliderGO.GetComponent<Animator>().enabled = false;
            ProgressUp.SetActive(false);
            ProgressDown.SetActive(true);
            ProgressGlow.SetActive(false);
            BarComponent.sprite = BlueBar;
            ProgressSlider.maxValue = cardRequiredForUpgrade;
            ProgressSlider.value = 0;
            ProgressText.text = 0 + "/" + cardRequiredForUpgrade;
        }

        // Looks up this hero's entry in the player's current sale list; the entry is passed on to
        // CardBuyPanel on click.
        _shopHeroData = G_FormulaOne.GetThisShopHeroData(_heroStaticCardInfo.heroId,
            C_PlayerManager.Instance.playerData.ShopHeroesData.heroesForSale);
    }

    /// <summary>
    /// Redraws level and progress from the current fields of _heroStoredInfo. It does nothing for
    /// unowned heroes or for other heroes' ids, so every tile can listen to the same event.
    /// </summary>
    private void RefreshUI(HeroId heroId) {
        if (_heroStoredInfo != null) {
            if (_heroStoredInfo.heroId == heroId) {
                LevelText.text = _heroStoredInfo.heroLevel.ToString();

                var currentCard = _heroStoredInfo.heroCardCount;
                var totalCardForLevelUp = _heroStoredInfo.heroStats.totalCard;
                ProgressSlider.maxValue = totalCardForLevelUp;
                ProgressSlider.value = currentCard;
                ProgressText.text = currentCard + "/" + totalCardForLevelUp;

                if (_heroStoredInfo.heroCardCount >= _heroStoredInfo.heroStats.totalCard) {
                    ProgressSliderGO.GetComponent<Animator>().enabled = true;
                    ProgressUp.SetActive(true);
                    ProgressDown.SetActive(false);
                    ProgressGlow.SetActive(true);
                    BarComponent.sprite = GreenBar;
                }
                else {
                    ProgressSliderGO.GetComponent<Animator>().enabled = false;
                    ProgressUp.SetActive(false);
                    ProgressDown.SetActive(true);
                    ProgressGlow.SetActive(false);
                    BarComponent.sprite = BlueBar;
                }
            }
        }
    }

    public void SetNewCardInfo(HeroId newHeroId) {
        // Matches on the static info rather than _heroStoredInfo, which is null for a hero that
        // was unowned when the tile was filled. It then fetches the stored data so that
        // RefreshUI's null check passes.
        if (_heroStaticCardInfo.heroId == newHeroId) {
            Debug.Log("Set new hero card..." + newHeroId);
            _heroStoredInfo = G_FormulaOne.GetThisHeroData(_heroStaticCardInfo.heroId);
            RefreshUI(newHeroId);
        }
    }

    /// <summary>
    /// Only owned heroes are repriced, because the check goes through _heroStoredInfo. A matching
    /// tile takes the new available count, recomputes the price and rechecks the button.
    /// </summary>
    private void RefreshCardPrice(HeroId heroId, int cardAvailable) {
        if (_heroStoredInfo != null) {
            if (_heroStoredInfo.heroId == heroId) {
                ReInitThisCardUI(cardAvailable);
            }
        }
    }

    private void SetActiveButton() {
        // Example: with 500 gold and a price of 600, or with 0 cards left, the button is disabled.
        if (C_PlayerManager.Instance.playerData.PlayerGold < _singleCardPrice || _cardAvailable <= 0) {
            _buyNowBtn.interactable = false;
        }
        else {
            _buyNowBtn.interactable = true;
        }
    }

    /// <summary>
    /// A null argument keeps the stored available count and only recomputes the price and button
    /// state, which is how Start uses it.
    /// </summary>
    private void ReInitThisCardUI(int? cardAvailable = null) {
        if (cardAvailable != null) {
            _cardAvailable = cardAvailable.Value;
        }

        _singleCardPrice = G_FormulaOne.ShopHeroSinglePrice(_heroStaticCardInfo.rarity, _cardAvailable);
        CostText.text = _singleCardPrice.ToString();

        SetActiveButton();
    }

    /// <summary>
    /// Opens CardBuyPanel without checking _buyNowBtn.interactable, and _heroStoredInfo may be null
    /// here. The tile grows to scaleBig over scaleBigTime, then shrinks back over scaleSmallTime.
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
            LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
        });
        
        Locator.UIManager.OpenPanel<CardBuyPanel>(_heroStaticCardInfo, _heroStoredInfo, _shopHeroData);
        EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        
        C_GameManager.Instance.ButtonSFX();
    }
}
