/*
 * Draws one chest tile in the shop, priced in gems, and opens BuyChestPanel with the chest and its
 * price when clicked. Awake hooks the language refresh and shop-button refresh events, and
 * OnDestroy unhooks both. InitializeData must run first so the handlers have chest data and a
 * price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopChestPrefab : MonoBehaviour, IPointerClickHandler {
    private RectTransform rectTransform;

    [SerializeField] private Vector2 scaleBig = new Vector2(1.2f, 1.2f);
    [SerializeField] private float scaleBigTime = 0.1f;
    [SerializeField] private float scaleSmallTime = 0.1f;
    private Vector2 defaultScale = new Vector2(1f, 1f);

    [Header("References")] public Transform starShinerTransform;

    private Image CardChestImage;
    private Text DimensionText;
    private int _chestPrice;

    private ChestDistribution _thisChestInfo;

    private Button BuyButton;
    private Text CostText;

    private void Awake() {
        C_LocalizationManager.instance.RefreshUILang += RefreshLocalizeUI;
        ShopPanel.RefreshShopButtons += SetActiveButton;
        
        rectTransform = GetComponent<RectTransform>();
        CardChestImage = transform.GetComponent<Image>("CardImage/CardChestImage");
        DimensionText = transform.GetComponent<Text>("DimensionText");
        BuyButton = GetComponent<Button>();
        CostText = transform.GetComponent<Text>("GemButton/CostText");
    }

    private void OnDestroy() {
        C_LocalizationManager.instance.RefreshUILang -= RefreshLocalizeUI;
        ShopPanel.RefreshShopButtons -= SetActiveButton;
    }

    public void InitializeData(ChestDistribution chestInfo, int price) {
        _thisChestInfo = chestInfo;

        CardChestImage.sprite = chestInfo.chestSprite;
        // The text is looked up from area and rarity, and RefreshLocalizeUI repeats this same call
        // when the language changes.
        DimensionText.text = D_AllStaticDatas.GetChestDataTranslation(chestInfo.area, chestInfo.rarity, 1);

        // Kept so that SetActiveButton can recheck affordability each time RefreshShopButtons
        // fires.
        _chestPrice = price;
        SetActiveButton();

        CostText.text = _chestPrice.ToString();
    }
    
    private void RefreshLocalizeUI() {
        DimensionText.text = D_AllStaticDatas.GetChestDataTranslation(_thisChestInfo.area, _thisChestInfo.rarity, 1);
    }

    private void SetActiveButton() {
        // Checks gems, not gold. For example, 80 gems against a price of 100 disables the button,
        // while 100 gems enables it.
        if (C_PlayerManager.Instance.playerData.PlayerGems < _chestPrice) {
            BuyButton.interactable = false;
        }
        else {
            BuyButton.interactable = true;
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
            LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
        });
        
        // Opens BuyChestPanel without checking BuyButton.interactable, then announces an open
        // popup through the event dispatcher.
        Locator.UIManager.OpenPanel<BuyChestPanel>(_thisChestInfo, _chestPrice);
        Framework.Common.Event.EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        C_GameManager.Instance.ButtonSFX();
    }
}
