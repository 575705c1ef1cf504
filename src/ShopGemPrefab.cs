/*
 * Base gem tile, bought with real money through IAPManager. A click registers
 * OnStorePurchaseSuccess and asks the store for the product in _iapId. On success the tile credits
 * its gems, saves and refreshes every shop button; once the save callback runs, it flies gem
 * particles to the gem counter. The protected fields and the virtual Awake, InitializeData and
 * OnPointerClick let the rewarded-ad tile reuse this layout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class ShopGemPrefab : MonoBehaviour, IPointerClickHandler {
    private C_ScreenManager screenManager = null;
    
    private C_MainMenu controllerMainMenu = null;
    [Header("References")]
    public Transform starShinerTransform;
    /// <summary>
    /// Placed before the price text; the base Awake sets it to empty.
    /// </summary>
    protected string prefixPriceText;
    protected Action BuyGems;
    protected string _confirmationText;
    
    protected RectTransform rectTransform;
    [SerializeField] protected Vector2 scaleBig = new Vector2(1.2f, 1.2f);
    [SerializeField] protected float scaleBigTime = 0.1f;
    [SerializeField] protected float scaleSmallTime = 0.1f;
    protected Vector2 defaultScale = new Vector2(1f, 1f);
    protected int _gemsReceive;
    protected int _gemValuePerInstance;
    protected float _gemParticleSpawnRate;
    protected Text _nameText;
    protected Text _priceText;
    protected Image _imageSprite;
    protected string _iapId;

    protected virtual void Awake() {
        prefixPriceText = string.Empty;
        
        rectTransform = GetComponent<RectTransform>();
        _nameText = transform.GetComponent<Text>("DescriptionText");
        _priceText = transform.GetComponent<Text>("GemButton/CostText");
        _imageSprite = transform.GetComponent<Image>("CardImage/CardGemImage");
    }
    
    private void Start() {
        BuyGems += PurchaseGem;

        screenManager = C_GameManager.Instance.currentScreenManager;
        // Cached for PurchaseGemSuccess, which needs the particle controller and the main-menu gem
        // icon.
        controllerMainMenu = screenManager.GetGameController<C_MainMenu>();
    }
    
    private void PurchaseGem()
    {
        // Credits the gems before saving; the save callback PurchaseGemSuccess then updates the
        // displayed counter.
        C_PlayerManager.Instance.playerData.PlayerGems += _gemsReceive;
        C_PlayerManager.Instance.SaveGoldAndGem(true, PurchaseGemSuccess);

        // Lets every subscribed tile recheck whether it is still affordable with the new balance.
        if (ShopPanel.RefreshShopButtons != null) {
            ShopPanel.RefreshShopButtons();
        }
    }

    private void OnStorePurchaseSuccess()
    {
        // Unhooking before crediting means one store success credits this tile only once.
        IAPManager.instance.onPurchaseSuccess -= OnStorePurchaseSuccess;
        PurchaseGem();
    }

    public void PurchaseGemSuccess()
    {
        // Particles fly from this tile to the gem icon, and each arrival adds its value to the
        // displayed gems and bounces the gem bar.
        screenManager.GetGameController<C_CurrencyParticle>().CreateBatchCPGem(transform.position, controllerMainMenu.mainMenuPanel.transGemIcon.position, _gemsReceive, _gemValuePerInstance, _gemParticleSpawnRate,
        delegate (int value)
        {
            controllerMainMenu.mainMenuPanel.IncrementGemValue(value);
            controllerMainMenu.mainMenuPanel.anim.Play("GemBar_Bounce");
        });
    }

    public virtual void InitializeData(int gemsGet, Sprite gemSprite, string _price, string iapId, int gemValuePerInstance, float gemParticleSpawnRate) {
        _gemsReceive = gemsGet;
        _gemValuePerInstance = gemValuePerInstance;
        _gemParticleSpawnRate = gemParticleSpawnRate;
        
        _nameText.text = gemsGet + string.Empty;
        _priceText.text = prefixPriceText + _price;
        _imageSprite.sprite = gemSprite;
        _iapId = iapId;
    }
    
    /// <summary>
    /// This overload takes no IAP id, so _iapId keeps whatever it held before.
    /// </summary>
    public virtual void InitializeData(int gemsGet, Sprite gemSprite, float _price, int gemValuePerInstance, float gemParticleSpawnRate) {
        _gemsReceive = gemsGet;
        _gemValuePerInstance = gemValuePerInstance;
        _gemParticleSpawnRate = gemParticleSpawnRate;
        
        _nameText.text = gemsGet + string.Empty;
        _priceText.text = prefixPriceText + _price;
        _imageSprite.sprite = gemSprite;
    }
    
    public virtual void OnPointerClick(PointerEventData eventData) {
        C_GameManager.Instance.ButtonSFX();
        
        LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
            LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
        });
        
        // Removing before adding keeps at most one subscription from this tile, so repeated clicks
        // do not credit gems more than once per success.
        IAPManager.instance.onPurchaseSuccess -= OnStorePurchaseSuccess;
        IAPManager.instance.onPurchaseSuccess += OnStorePurchaseSuccess;
        IAPManager.instance.BuyProduct(_iapId);
    }
}
