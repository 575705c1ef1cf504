/*
 * Builds the shop's scrolling list of sections (promotions, heroes, chests, gems, gold) and counts
 * down to the daily hero refresh. InitializeShopPanel must run first: it caches the scroll rect,
 * hooks the promotion and gem builders to the IAP manager's store callback before starting that
 * manager, and builds the hero, chest and gold sections directly. Each section is a shopContainer
 * instance under spawnContainerPos. At rollover the timer rerolls hero offers and reinitializes
 * the existing cards in place. Listeners let other panels scroll to the gem or gold section or
 * back to the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework.Common.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopPanel : BasePanel
{
    #region Attributes

    public GameObject categoryBGPrefab;
    public GameObject shopContainer;
    public GameObject shopPromoPrefab;
    public Transform spawnContainerPos;
    public GameObject shopTimerObj;
    public RectTransform scrollViewContent;
    public Text txtShopTimer;
    public Sprite gemAds;
    /// <summary>
    /// Gem amount shown on the watch-ad slot, which InitGemForSale places first in the gem section
    /// with a price of 0.
    /// </summary>
    public int watchAdsGemReceive = 5;

    private ScrollRect scrollRect;
    /// <summary>
    /// Each is set when its section is built and serves as a scroll target; gemContainer stays null
    /// until the store callback builds the gem section.
    /// </summary>
    private RectTransform goldContainer, gemContainer;
    private Transform scrollRectContent;
    [SerializeField] private Scrollbar Scrollbar;

    float heightCounter = 0;
    float beforeGemContainerSize = 0;
    Vector2 zeroPosition = new Vector2(0, 0);
    Vector3 tempPos = new Vector3();
    /// <summary>
    /// InitializeShopPanel replaces this with the grid's vertical spacing plus 100, so a spacing of
    /// 40 gives 140.
    /// </summary>
    float _categorySpacing = 800;
    /// <summary>
    /// Handle to the running countdown, kept so InitializeShopTimer can stop it before starting
    /// another and a restart does not leave two countdowns running.
    /// </summary>
    private Coroutine _shopTimerRoutine;
    private System.TimeSpan _timeLeft;

    private List<ShopCardPrefab> shopCardPrefabs = new List<ShopCardPrefab>();
    /// <summary>
    /// Hero cards in the order they were created; Test reinitializes shopCardList[i] from
    /// heroesForSale[i], so the two lists must line up one to one.
    /// </summary>
    private List<ShopCardPrefab> shopCardList = new List<ShopCardPrefab>();
    #endregion

    #region Action functions

    public static System.Action<HeroId, int> RefreshCardPriceUI;
    public static System.Action RefreshShopButtons;
    #endregion

    #region Local Data Functions

    public override void AddListener()
    {
        // The event names and handlers must match those in RemoveListener exactly, or the removal
        // leaves the handlers attached.
        EventDispatcher.AddListener("PanelEvent.ResetShopPanelScrollPosition", ResetShopPanelScrollPosition);
        EventDispatcher.AddListener<PlusButtonType>("PanelEvent.OnOpenShopPanelWithScrollValue", OnOpenShopPanelWithScrollValue);
    }

    public override void RemoveListener()
    {
        EventDispatcher.RemoveListener("PanelEvent.ResetShopPanelScrollPosition", ResetShopPanelScrollPosition);
        EventDispatcher.RemoveListener<PlusButtonType>("PanelEvent.OnOpenShopPanelWithScrollValue", OnOpenShopPanelWithScrollValue);
    }

    private void OnOpenShopPanelWithScrollValue(PlusButtonType buttonType)
    {
        // Button types other than GEM and GOLD match no case and leave the scroll unchanged.
        switch (buttonType)
        {
            case PlusButtonType.GEM:
                GetGemContainerYPos();
                break;
            case PlusButtonType.GOLD:
                GetGoldContainerYPos();
                break;
        }
    }

    /// <summary>
    /// The gem section exists only once the store has initialized; until then the scroll is left
    /// untouched.
    /// </summary>
    private void GetGemContainerYPos()
    {
        if (gemContainer == null) { return; }

        // Moves the content so the gem section sits at the top of the viewport: a section at
        // anchored y -2400 sets the content's y to 2400. tempPos is a struct copy, so it must be
        // assigned back.
        tempPos = scrollViewContent.anchoredPosition;
        tempPos.y = Mathf.Abs(gemContainer.anchoredPosition.y);
        scrollViewContent.anchoredPosition = tempPos;
    }

    private void GetGoldContainerYPos()
    {
        // Relies on goldContainer having been set by InitGoldForSale, which InitializeShopPanel
        // calls directly rather than through the store callback.
        tempPos = scrollViewContent.anchoredPosition;
        tempPos.y = Mathf.Abs(goldContainer.anchoredPosition.y);
        scrollViewContent.anchoredPosition = tempPos;
    }

    private void ResetShopPanelScrollPosition()
    {
        // In a ScrollRect, 1 is the top of the vertical range.
        scrollRect.verticalNormalizedPosition = 1;
    }

    private void Awake()
    {
        // Registers this panel with the main menu controller's shopPanel field; the game manager
        // and its current screen manager must already exist when Awake runs.
        C_GameManager.Instance.currentScreenManager.GetGameController<C_MainMenu>().shopPanel = this;
    }
    #endregion

    #region Main Functions

    public void InitializeShopPanel()
    {
        // The scroll handlers and section builders all use these cached references, so this method
        // must run before them.
        scrollRect = transform.GetComponent<ScrollRect>("ScrollRect");
        scrollRectContent = scrollRect.transform.Find("Content");
        _categorySpacing = scrollRectContent.GetComponent<GridLayoutGroup>().spacing.y + 100;

        // Both store callbacks are subscribed before Initialize is called, so they catch the
        // store's report. Whether the gem section lands before or after the gold section depends
        // on whether that callback fires before InitGoldForSale runs.
        IAPManager.instance.onStoreInitialize += InitPromotionsItemForSale;
        InitializeShopTimer();
        InitHeroesForSale();
        InitChestForSale();
        IAPManager.instance.onStoreInitialize += InitGemForSale;        
        IAPManager.instance.Initialize();
        InitGoldForSale();
        // Shrinks the vertical scrollbar handle to its smallest size.
        scrollRect.verticalScrollbar.size = 0;
    }

    public void InitializeShopTimer()
    {
        if (_shopTimerRoutine != null)
        {
            StopCoroutine(_shopTimerRoutine);
        }
        _shopTimerRoutine = StartCoroutine(UpdateShopTimer());
    }

    IEnumerator UpdateShopTimer()
    {
        // Counts down to the next midnight of the time the server getter returns. At 22:30:00 the
        // target is 00:00 the next day, so 1 h 30 min remain and the localized format gets 1 and
        // 30.
        DateTime currentDateTime = ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8();
        DateTime tomorrow = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day).AddDays(1);

        _timeLeft = tomorrow - ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8();

        // The text is refreshed once a second, but only hours and minutes are passed in, so the
        // visible label changes once a minute.
        while (_timeLeft.TotalSeconds > 0)
        {
            _timeLeft = tomorrow - ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8();
            txtShopTimer.text = string.Format(C_LocalizationManager.instance.LocalizeShopTimer(), _timeLeft.Hours, _timeLeft.Minutes);

            // Leaves the loop before waiting, so the rollover is handled without an extra
            // one-second delay.
            if (_timeLeft.TotalSeconds <= 0)
            {
                break;
            }

            yield return new WaitForSeconds(1);
        }

        // The rollover runs in a separate coroutine; it waits for the end of the frame, starts a
        // fresh countdown toward the following midnight, then calls Test.
        StartCoroutine(OnNextDayReached());
    }

    public IEnumerator OnNextDayReached()
    {
        yield return new WaitForEndOfFrame();
        InitializeShopTimer();
        Test();
    }

    public void Test()
    {        
        // Draws new hero offers for the player's Dimension and saves them to player data. It then
        // rebuilds each existing card in place rather than creating new ones, with card i taking
        // offer i.
        PD_ShopHeroesInfo newShopHeroSets = G_FormulaOne.GetNewShopHeroSets(C_PlayerManager.Instance.Dimension);
        C_PlayerManager.Instance.SetNewShopHeroesData(newShopHeroSets);

        for (int i = 0; i < newShopHeroSets.heroesForSale.Count; i++)
        {
            ShopHeroData shopHero = newShopHeroSets.heroesForSale[i];
            PD_HeroData heroData = G_FormulaOne.GetThisHeroData(shopHero.heroId);
            HeroStaticCardInfo staticCardInfo = D_AllStaticDatas.GetHeroCardInfo(shopHero.heroId);
            shopCardList[i].InitializeData(staticCardInfo, heroData, shopHero.cardRemaining);            
        }
    }


    void InitPromotionsItemForSale(IAPData[] _iapDatas, string[] _prices, decimal[] _pricesVal, string _currencyPrefix, string _currencyPostFix)
    {
        List<ShopPromotionInfo> allPromoData = D_AllStaticDatas.GetAllShopPromotionData();

        // For each promotion id stored in player data, looks for the store product with the same
        // id. The price arrays run parallel to _iapDatas, so _prices[j] belongs to _iapDatas[j].
        for (int i = 0; i < C_PlayerManager.Instance.playerData.ShopPromoInfo.shopPromoItemId.Count; i++)
        {
            for (int j = 0; j < _iapDatas.Length; j++)
            {
                if (C_PlayerManager.Instance.playerData.ShopPromoInfo.shopPromoItemId[i] == _iapDatas[j].id)
                {
                    ShopPromotionInfo shopPromoInfo = GetShopPromotionData(allPromoData, _iapDatas[j].id);
                    // A store product with no matching static promotion entry is skipped; the
                    // break only ends the search for this id.
                    if (shopPromoInfo == null) { break; }

                    GameObject go = Instantiate(shopPromoPrefab, spawnContainerPos, false);
                    S_ShopPromoContainer promotionContainer = go.GetComponent<S_ShopPromoContainer>();
                    // Each promotion is moved to the top of the list, so with stored ids A then B,
                    // B ends above A, and both sit above the sections created earlier.
                    promotionContainer.transform.SetAsFirstSibling();
                    promotionContainer.Initialize(shopPromoInfo, _prices[j], _pricesVal[j], _currencyPrefix, _currencyPostFix, _iapDatas[j].id);
                    break;
                }
            }
        }
    }

    ShopPromotionInfo GetShopPromotionData(List<ShopPromotionInfo> allPromoData, string _promoId)
    {
        // Linear search that returns the first entry whose shopItemId equals the id, or null when
        // none match.
        for (int i = 0; i < allPromoData.Count; i++)
        {
            if(_promoId == allPromoData[i].shopItemId)
            {
                return allPromoData[i];
            }
        }

        return null;
    }

    void InitHeroesForSale()
    {
        GameObject go_HeroForSale = Instantiate(shopContainer, spawnContainerPos, false);
        ShopItemsContainer heroForSale = go_HeroForSale.GetComponent<ShopItemsContainer>();
        // The hero section alone receives shopTimerObj; the chest, gold and gem sections pass
        // null.
        heroForSale.Initialize(C_LocalizationManager.instance.ShopHeroHeadTerm, shopTimerObj);

        ShopCardPrefab prefab = Resources.Load<ShopCardPrefab>("UI/ShopCardPrefab");

        //Reset shop info
        if (CheckHeroShopRefresh())
        {
            // Rerolls the offers only when the stored timestamp differs from today's string, so
            // reopening the shop on the same day shows the saved offers and their remaining
            // counts.
            PD_ShopHeroesInfo newHeroShops = G_FormulaOne.GetNewShopHeroSets(C_PlayerManager.Instance.Dimension);
            C_PlayerManager.Instance.SetNewShopHeroesData(newHeroShops);
        }

        foreach (var heroForSaleData in C_PlayerManager.Instance.playerData.ShopHeroesData.heroesForSale)
        {
            var obj = Instantiate(prefab, heroForSale.GetSpawnItemPos(), false);

            // Kept so that Test can reinitialize these same card objects when the day rolls over.
            shopCardList.Add(obj);

            PD_HeroData data = G_FormulaOne.GetThisHeroData(heroForSaleData.heroId);
            HeroStaticCardInfo staticCardInfo = D_AllStaticDatas.GetHeroCardInfo(heroForSaleData.heroId);
            obj.InitializeData(staticCardInfo, data, heroForSaleData.cardRemaining);
        }

        // Moves the timer's parent to the end of its siblings, placing it after everything built
        // so far.
        txtShopTimer.transform.parent.SetAsLastSibling();
    }

    void InitChestForSale()
    {
        GameObject go_ChestForSale = Instantiate(shopContainer, spawnContainerPos, false);
        ShopItemsContainer chestForSale = go_ChestForSale.GetComponent<ShopItemsContainer>();
        chestForSale.Initialize(C_LocalizationManager.instance.ShopChestHeadTerm, null);

        ShopChestPrefab prefab = Resources.Load<ShopChestPrefab>("UI/ShopChestPrefab");

        // Chest offers come from static data, and each price in gems is computed from the chest
        // type and the player's Dimension.
        foreach (var chestForSaleData in D_AllStaticDatas.GetAllShopChestData())
        {
            var obj = Instantiate(prefab, chestForSale.GetSpawnItemPos(), false);

            //Initialize chest data
            ChestDistribution chestDistribution = D_AllStaticDatas.GetThisChestStaticData(chestForSaleData.chestRarity, chestForSaleData.areaId);
            obj.InitializeData(chestDistribution, G_FormulaOne.GetChestPriceInGem(chestDistribution.chestType, C_PlayerManager.Instance.Dimension));

            //Place glowing effect
            switch (chestDistribution.chestType)
            {
                // The glow prefab is chosen by chest type; any type other than these four gets no
                // glow.
                case ChestType.COMMON:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Common"), obj.starShinerTransform, false);
                    break;
                case ChestType.RARE:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Rare"), obj.starShinerTransform, false);
                    break;
                case ChestType.EPIC:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Epic"), obj.starShinerTransform, false);
                    break;
                case ChestType.CELL:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Cell"), obj.starShinerTransform, false);
                    break;
            };
        }
    }

    void InitGoldForSale()
    {
        GameObject go_GoldForSale = Instantiate(shopContainer, spawnContainerPos, false);
        // Stored as the scroll target that GetGoldContainerYPos uses.
        goldContainer = go_GoldForSale.GetComponent<RectTransform>();
        ShopItemsContainer goldForSale = go_GoldForSale.GetComponent<ShopItemsContainer>();
        goldForSale.Initialize(C_LocalizationManager.instance.ShopGoldHeadTerm, null);

        ShopGoldPrefab prefab = Resources.Load<ShopGoldPrefab>("UI/ShopGoldPrefab");

        int index = 0;
        foreach (var goldForSaleData in D_AllStaticDatas.GetAllShopGoldData())
        {
            var obj = Instantiate(prefab, goldForSale.GetSpawnItemPos(), false);

            //Initialize gold data
            obj.InitializeData(   goldForSaleData.goldReceive,
                                  goldForSaleData.goldSprite,
                                  goldForSaleData.price,
                                  goldForSaleData.goldValuePerInstance,
                                  goldForSaleData.goldParticleSpawnRate);

            //Place glowing effect
            switch (index)
            {
                // The glow is chosen by position, not by amount: the first four gold entries get
                // Low through Highest, and any further entries get none.
                case 0:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gold_Low"), obj.starShinerTransform, false);
                    break;
                case 1:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gold_Medium"), obj.starShinerTransform, false);
                    break;
                case 2:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gold_High"), obj.starShinerTransform, false);
                    break;
                case 3:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gold_Highest"), obj.starShinerTransform, false);
                    break;
            }

            index++;
        }
    }

    void InitGemForSale(IAPData[] iapDatas, string[] prices, decimal[] pricesValues, string _currencyPrefix, string _currencyPostFix)
    {
        GameObject go_GemForSale = Instantiate(shopContainer, spawnContainerPos, false);
        // Setting gemContainer here is what lets GetGemContainerYPos scroll to this section.
        gemContainer = go_GemForSale.GetComponent<RectTransform>();
        ShopItemsContainer gemForSale = go_GemForSale.GetComponent<ShopItemsContainer>();
        gemForSale.Initialize(C_LocalizationManager.instance.ShopGemHeadTerm, null);

        ShopGemPrefab prefab = Resources.Load<ShopGemPrefab>("UI/ShopGemPrefab");
        ShopGemInfo[] shopGemConfigureInfo = D_AllStaticDatas.GetAllShopGemData().ToArray();

        //Initialize gem 1st slot watch ads
        ShopGemPrefab prefabWatchAd = Resources.Load<ShopGemPrefab>("UI/ShopGemPrefab_WatchAd");
        // The watch-ad slot comes first and takes its particle settings from the first configured
        // gem entry, so the gem data must hold at least one entry.
        var obj_WatchAdGem = Instantiate(prefabWatchAd, gemForSale.GetSpawnItemPos(), false);

        obj_WatchAdGem.InitializeData(watchAdsGemReceive, gemAds, 0, shopGemConfigureInfo[0].gemValuePerInstance, 
                                      shopGemConfigureInfo[0].gemParticleSpawnRate);

        GameObject go_watchAdStarShine = Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gold_Low"), obj_WatchAdGem.starShinerTransform, false);

        int index = 0;
        // Only configured gems that the store returned are shown, in configuration order, each
        // with the store's localized price string. index counts the gems actually shown, so glows
        // follow rank among them: with X, Y and Z configured and only X and Z in the store, X gets
        // Gem_Low and Z gets Gem_Medium. A sixth shown gem gets no glow.
        for (int i = 0; i < shopGemConfigureInfo.Length; i++)
        {
            for (int j = 0; j < iapDatas.Length; j++)
            {
                if (shopGemConfigureInfo[i].id == iapDatas[j].id)
                {
                    var obj = Instantiate(prefab, gemForSale.GetSpawnItemPos(), false);

                    //Initialize gem data
                    obj.InitializeData(   shopGemConfigureInfo[i].gemReceive,
                                          shopGemConfigureInfo[i].gemSprite,
                                          prices[j],
                                          iapDatas[j].id,
                                          shopGemConfigureInfo[i].gemValuePerInstance,
                                          shopGemConfigureInfo[i].gemParticleSpawnRate);                   

                    //Place glowing effect
                    switch (index)
                    {
                        case 0:
                            Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Low"), obj.starShinerTransform, false);
                            break;
                        case 1:
                            Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Medium"), obj.starShinerTransform, false);
                            break;
                        case 2:
                            Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_High"), obj.starShinerTransform, false);
                            break;
                        case 3:
                            Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Highest"), obj.starShinerTransform, false);
                            break;
                        case 4:
                            Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Chest_Cell"), obj.starShinerTransform, false);
                            break;
                    }

                    index++;
                    // Stops at the first store match, so one configured gem produces at most one
                    // item.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Builds the gem section from static prices alone, without store data and without setting
    /// gemContainer. Entry 0 only supplies visuals for the watch-ad slot, which gets 5 gems and
    /// Gem_Low. Entries from 1 on become items; index starts at 1, so they get Medium, High and
    /// Highest, and later entries get none.
    /// </summary>
    void InitGemForSale()
    {
        GameObject go_GemForSale = Instantiate(shopContainer, spawnContainerPos, false);
        ShopItemsContainer gemForSale = go_GemForSale.GetComponent<ShopItemsContainer>();
        gemForSale.Initialize(C_LocalizationManager.instance.ShopGemHeadTerm, null);

        ShopGemPrefab prefab = Resources.Load<ShopGemPrefab>("UI/ShopGemPrefab");
        ShopGemInfo[] shopGemConfigureInfo = D_AllStaticDatas.GetAllShopGemData().ToArray();

        int index = 1;
        //Initialize gem 1st slot watch ads
        ShopGemPrefab prefabWatchAd = Resources.Load<ShopGemPrefab>("UI/ShopGemPrefab_WatchAd");
        var obj_WatchAdGem = Instantiate(prefabWatchAd, gemForSale.GetSpawnItemPos(), false);
        obj_WatchAdGem.InitializeData(5, shopGemConfigureInfo[0].gemSprite, 0, shopGemConfigureInfo[0].gemValuePerInstance, 
                                      shopGemConfigureInfo[0].gemParticleSpawnRate);
        GameObject go_watchAdStarShine = Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Low"), obj_WatchAdGem.starShinerTransform, false);

        //Initialize gem other slots
        for (int i = 1; i < shopGemConfigureInfo.Length; i++)
        {
            var obj = Instantiate(prefab, gemForSale.GetSpawnItemPos(), false);

            //Initialize gem data
            obj.InitializeData(   shopGemConfigureInfo[i].gemReceive,
                                  shopGemConfigureInfo[i].gemSprite,
                                  shopGemConfigureInfo[i].price,
                                  shopGemConfigureInfo[i].gemValuePerInstance,
                                  shopGemConfigureInfo[i].gemParticleSpawnRate);

            //Place glowing effect
            switch (index)
            {
                case 1:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Medium"), obj.starShinerTransform, false);
                    break;
                case 2:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_High"), obj.starShinerTransform, false);
                    break;
                case 3:
                    Instantiate(D_AllStaticDatas.GetStarShinerPrefab("Gem_Highest"), obj.starShinerTransform, false);
                    break;
            }

            index++;
        }
    }
    #endregion

    #region Primary Functions

    /// <summary>
    /// Returns true whenever today's string from G_FormulaOne differs from the timestamp saved with
    /// the hero offers.
    /// </summary>
    bool CheckHeroShopRefresh()
    {
        bool needRefresh = false;

        if (G_FormulaOne.GetTodayInString() != C_PlayerManager.Instance.playerData.ShopHeroesData.timestamp)
        {
            needRefresh = true;
        }

        return needRefresh;
    }
    #endregion
}
