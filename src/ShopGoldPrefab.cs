/*
 * Gold tile bought with gems after a confirmation popup. InitializeData sets the price, gold
 * amount and confirmation text. A click on an enabled tile opens ConfirmPurchasePanel with
 * BuyGold, which Start wires to PurchaseGold. PurchaseGold swaps gems for gold, saves and
 * refreshes all shop buttons, and the save callback then animates gold particles and lowers the
 * displayed gem count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class ShopGoldPrefab : MonoBehaviour, IPointerClickHandler {
    private C_ScreenManager screenManager = null;
    private C_MainMenu controllerMainMenu = null;
    
    [Header("References")]
    public Transform starShinerTransform;
    /// <summary>
    /// Used only until InitializeData replaces it with the configured price.
    /// </summary>
    private int _goldPrice = 10000;
    private Action BuyGold;
    private string _confirmationText;
    
    private RectTransform rectTransform;
    [SerializeField] private Vector2 scaleBig = new Vector2(1.2f, 1.2f);
    [SerializeField] private float scaleBigTime = 0.1f;
    [SerializeField] private float scaleSmallTime = 0.1f;
    private Vector2 defaultScale = new Vector2(1f, 1f);
    private int _goldReceive;
    private int _goldValuePerInstance;
    private float _goldParticleSpawnRate;
    private Text _nameText;
    private Text _priceText;
    private Image _imageSprite;
    
    private Button _buyButton;

    private void Awake() {
        C_LocalizationManager.instance.RefreshUILang += RefreshBuyGoldConfirmLocalize;
        ShopPanel.RefreshShopButtons += SetActiveButton;
        
        rectTransform = GetComponent<RectTransform>();
        _nameText = transform.GetComponent<Text>("DescriptionText");
        _priceText = transform.GetComponent<Text>("GemButton/CostText");
        _imageSprite = transform.GetComponent<Image>("CardImage/CardGoldImage");
        
        _buyButton = GetComponent<Button>();
    }

    private void Start() {
        // BuyGold is empty until Start, so ConfirmPurchasePanel skips running it if the popup was
        // opened earlier.
        BuyGold += PurchaseGold;

        screenManager = C_GameManager.Instance.currentScreenManager;
        controllerMainMenu = screenManager.GetGameController<C_MainMenu>();
    }

    private void OnDestroy() {
        ShopPanel.RefreshShopButtons -= SetActiveButton;
        C_LocalizationManager.instance.RefreshUILang -= RefreshBuyGoldConfirmLocalize;
    }

    private void SetActiveButton() {
        // Compares gems with this tile's gem price; RefreshShopButtons rechecks it after purchases
        // made by the shop tiles.
        if (C_PlayerManager.Instance.playerData.PlayerGems < _goldPrice) {
            _buyButton.interactable = false;
        }
        else {
            _buyButton.interactable = true;
        }
    }

    private void PurchaseGold() {
        // Rechecks the balance when the purchase is confirmed, because gems may have changed after
        // the popup opened. For example, 60 gems and a price of 50 leave 10 gems and add
        // _goldReceive gold, while 40 gems do nothing.
        if (C_PlayerManager.Instance.playerData.PlayerGems >= _goldPrice) {
            C_PlayerManager.Instance.playerData.PlayerGold += _goldReceive;
            C_PlayerManager.Instance.playerData.PlayerGems -= _goldPrice;
            C_PlayerManager.Instance.SaveGoldAndGem(true, PurchaseGoldSuccess);

            if (ShopPanel.RefreshShopButtons != null) {
                ShopPanel.RefreshShopButtons();
            }
        }
    }

    /// <summary>
    /// Rebuilds the confirmation text on a language change, using the formatted gold amount and the
    /// gem price.
    /// </summary>
    private void RefreshBuyGoldConfirmLocalize() {
        _confirmationText = string.Format(C_LocalizationManager.instance.GetLocalizeShopGoldConfirm(),
            G_FormulaOne.GetGoldVisualText(_goldReceive), _goldPrice);
    }

    public void PurchaseGoldSuccess()
    {
        screenManager.GetGameController<C_CurrencyParticle>().CreateBatchCPGold(transform.position, controllerMainMenu.mainMenuPanel.transGoldIcon.position, _goldReceive, _goldValuePerInstance, _goldParticleSpawnRate,
        delegate (int value)
        {
            controllerMainMenu.mainMenuPanel.IncrementGoldValue(value);
            controllerMainMenu.mainMenuPanel.anim.Play("GoldBar_Bounce");
        });

        // The gem counter drops by the full price at once, while gold rises through the particle
        // callbacks.
        controllerMainMenu.mainMenuPanel.IncrementGemValue(_goldPrice * -1);
    }

    public void InitializeData(int goldGet, Sprite goldSprite, int price, int goldValuePerInstance, float goldParticleSpawnRate) {
        _goldPrice = price;
        _goldReceive = goldGet;
        _goldValuePerInstance = goldValuePerInstance;
        _goldParticleSpawnRate = goldParticleSpawnRate;
        
        _nameText.text = G_FormulaOne.GetGoldVisualText(goldGet);
        _priceText.text = price.ToString();
        _imageSprite.sprite = goldSprite;
        
        // Built here so the popup text matches the price and amount just set.
        _confirmationText = string.Format(C_LocalizationManager.instance.GetLocalizeShopGoldConfirm(), G_FormulaOne.GetGoldVisualText(_goldReceive), _goldPrice); 

        SetActiveButton();
    }
    
    public void OnPointerClick(PointerEventData eventData) {
        // Checks the button state, so a tile the player cannot afford opens no popup.
        if (_buyButton.interactable) {
            C_GameManager.Instance.ButtonSFX();

            LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
                LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
            });

            Locator.UIManager.OpenPanel<ConfirmPurchasePanel>(BuyGold, _confirmationText);
            Framework.Common.Event.EventDispatcher.TriggerEvent("PanelEvent.OnOpenPopUpPanel", true);
        }
    }
}
