/*
 * Gem tile paid for by watching a rewarded ad instead of through the store. A click opens
 * ConfirmPurchasePanel with WatchAds, which shows the ad. The ad's reward callback then credits
 * gems the same way the base PurchaseGem does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class ShopGemPrefab_WatchAd : ShopGemPrefab {
    private Button _thisBtn;
    private Action WatchAds;
    private bool _interactable = true;

    /// <summary>
    /// Replaces the base Awake without calling it, so prefixPriceText is not set; neither override
    /// here writes _priceText.
    /// </summary>
    protected override void Awake() {
        rectTransform = GetComponent<RectTransform>();
        _nameText = transform.GetComponent<Text>("DescriptionText");
        _priceText = transform.GetComponent<Text>("GemButton/CostText");
        _imageSprite = transform.GetComponent<Image>("CardImage/CardGemImage");
        _thisBtn = GetComponent<Button>();
        
        // Ad availability is checked once, here, and _interactable and the button keep that
        // result; without an ads manager both are left unchanged.
        CheckIfGotAds();

        WatchAds += WatchAdsFunc;
    }

    /// <summary>
    /// Works like the base overload but leaves the price text untouched.
    /// </summary>
    public override void InitializeData(int gemsGet, Sprite gemSprite, string _price, string iapId, int gemValuePerInstance, float gemParticleSpawnRate) {
        _gemsReceive = gemsGet;
        _gemValuePerInstance = gemValuePerInstance;
        _gemParticleSpawnRate = gemParticleSpawnRate;
        
        _nameText.text = gemsGet + string.Empty;
        _imageSprite.sprite = gemSprite;
        _iapId = iapId;
    }
    
    public override void InitializeData(int gemsGet, Sprite gemSprite, float _price, int gemValuePerInstance, float gemParticleSpawnRate) {
        _gemsReceive = gemsGet;
        _gemValuePerInstance = gemValuePerInstance;
        _gemParticleSpawnRate = gemParticleSpawnRate;
        
        _nameText.text = gemsGet + string.Empty;
        _imageSprite.sprite = gemSprite;
    }

    public override void OnPointerClick(PointerEventData eventData) {
        if (_interactable) {
            C_GameManager.Instance.ButtonSFX();
            
            LeanTween.scale(rectTransform, scaleBig, scaleBigTime).setOnComplete(() => {
                LeanTween.scale(rectTransform, defaultScale, scaleSmallTime);
            });
            
            // The confirmation text fills the localized template with the gem count.
            Locator.UIManager.OpenPanel<ConfirmPurchasePanel>(WatchAds, string.Format(C_LocalizationManager.instance.GetLocalizeWatchAdsConfirm(), _gemsReceive));
        }
    }

    private void WatchAdsFunc() {
        // Gems are credited only from the ad's callback.
        C_AdsManager.Instance.ShowRewardedAd(() => {
            RewardPlayer();
        });
    }

    private void CheckIfGotAds() {
        if (C_AdsManager.Instance != null) {
            if (C_AdsManager.Instance.RewardedAdsReady()) {
                _thisBtn.interactable = true;
                _interactable = true;
            }
            else {
                _thisBtn.interactable = false;
                _interactable = false;
            }
        }
    }

    /// <summary>
    /// Repeats the base PurchaseGem steps because that method is private to ShopGemPrefab.
    /// </summary>
    private void RewardPlayer() {
        C_PlayerManager.Instance.playerData.PlayerGems += _gemsReceive;
        C_PlayerManager.Instance.SaveGoldAndGem(true, PurchaseGemSuccess);

        if (ShopPanel.RefreshShopButtons != null) {
            ShopPanel.RefreshShopButtons();
        }
    }
}
