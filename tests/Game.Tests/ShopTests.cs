/*
 * Starts the game in test mode, with saved preferences written to the run's data folder, and logs
 * in as a guest. Each test then buys, taps and waits its way through the shop page while checking
 * PlayerPrefs, player data and the visible text. Start's three hooks let a test change the saved
 * prefs, touch the engine before login, or alter the loaded player before the menu appears. Find,
 * Content, Section, Items and Cards look objects up again on every call, so they keep up with the
 * page as it rebuilds. Some tests call the price, roll and chest code directly instead of going
 * through the page.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop page (ShopPanel and its offers) as a player past the tutorial reaches it from the start in
    /// test mode: hero cards, chests, gold and gems for gems, gems for money or an ad, promotions.
    /// </summary>
    public class ShopTests : IDisposable
    {
        /// <summary>
        /// Constructed for each test instance and disposed with it; Start writes the prefs file
        /// before starting it.
        /// </summary>
        readonly GameRun run = new GameRun(true);

        public void Dispose()
        {
            run.Dispose();
        }

        [Fact]
        public void PlusButtonsOpenTheShopPageAtTheGoldAndTheGemSection()
        {
            Start();
            // The content's y is how far down the list is scrolled.
            var content = (RectTransform)Content;

            // The gem plus button switches to the shop page, page 2 of the scroll snap, and
            // scrolls to the gem section.
            Click("GemTab/+Button");
            Assert.True(Find("ShopButton").GetComponent<Toggle>().isOn);
            Assert.Equal(2, Find("Horizontal Scroll Snap").GetComponent<HorizontalScrollSnap>().CurrentPage);
            // The grid's cells of 100 and spacing of 700 stack heroes, chests, gold and gems 800 apart, each at its cell's centre.
            Assert.Equal(3 * 800 + 50, content.anchoredPosition.y);

            // Gold is one section above gems: 2 × 800 + 50 = 1650, against 2450 for gems.
            Click("GoldTab/+Button");
            Assert.Equal(2 * 800 + 50, content.anchoredPosition.y);
        }

        [Fact]
        public void TheDailyHeroOfferCountsDownAndANewDayRollsNewHeroesAndSavesThem()
        {
            // Today's offer: four heroes the player owns, with 3 cards each.
            int[] offered = { 1, 6, 9, 8 };
            Start(prefs =>
            {
                // Days from year one to now at UTC+8, rounded down; this is how the test stamps
                // the saved offer as today's so it is shown as-is.
                string today = Math.Floor((DateTime.UtcNow.AddHours(8) - new DateTime(0)).TotalDays).ToString();
                // Hero 8 has 7 cards left and the other offered heroes have 50 each.
                prefs["PlayerShopHeroes"] = "{\"timestamp\":\"" + today + "\",\"heroesForSale\":[" + string.Join(",", offered.Select(h => "{\"heroId\":" + h + ",\"cardRemaining\":" + (h == 8 ? 7 : 50) + "}")) + "]}";
                // Hero 11 is owned but not offered, and every owned hero is saved at level 1 with
                // 3 cards.
                prefs["PlayerHeroes"] = "{\"allHeroCollections\":[" + string.Join(",", offered.Append(11).Select(h => "{\"heroId\":" + h + ",\"heroLevel\":1,\"heroCardCount\":3}")) + "]}";
            });
            Assert.Equal(new[] { "Combat Wombat", "Platypus Rex", "Sonic Beluga", "Psychic Cat" }, Cards.Select(c => c.Find("NameText").GetComponent<Text>().text));
            // The first card's progress reads 3 owned cards against 4.
            Assert.Equal("3/4", Cards[0].Find("ProgressSlider/ProgressText").GetComponent<Text>().text);
            // The countdown to new heroes shows only hours and minutes.
            Assert.Matches(@"^New heroes in \d+h \d+m$", Section("Heroes").Find("ExtraInfo/ShopTimer/Text").GetComponent<Text>().text);
            PointerInput.Click(Cards[3].gameObject);
            // Hero 8, last in the offer, shows its 7 cards left after two leading spaces.
            Assert.Equal("  7", Find("CardsLeftText").GetComponent<Text>().text);
            Click("CardBuyPanel/Panel/XButton");

            // Midnight.
            var shop = Find("ShopPanel").GetComponent<ShopPanel>();
            // A fixed seed makes the new day's roll repeatable.
            UnityEngine.Random.InitState(2);
            // The coroutine is started directly on the panel, as if midnight had passed, and 0.1 s
            // of play lets it run.
            shop.StartCoroutine(shop.OnNextDayReached());
            Player.Run(0.1f);

            var rolled = C_PlayerManager.Instance.playerData.ShopHeroesData.heroesForSale;
            // The roll replaces the saved offer, and the prefs hold exactly the data's JSON.
            Assert.Equal(JsonUtility.ToJson(C_PlayerManager.Instance.playerData.ShopHeroesData), PlayerPrefs.GetString("PlayerShopHeroes"));
            Assert.Equal(rolled.Select(h => D_AllStaticDatas.GetHeroCardInfo(h.heroId).name), Cards.Select(c => c.Find("NameText").GetComponent<Text>().text));
            // FindIndex gives the first rolled hero that has no player data; its buy panel must
            // show the hero's name and a progress of 0.
            int unowned = rolled.FindIndex(h => G_FormulaOne.GetThisHeroData(h.heroId) == null);
            PointerInput.Click(Cards[unowned].gameObject);
            Assert.Equal(D_AllStaticDatas.GetHeroCardInfo(rolled[unowned].heroId).name, Find("CardBuyPanel/Panel/NameText").GetComponent<Text>().text);
            Assert.Equal("0", Find("CardBuyPanel/Panel/ProgressLevel/ProgressText").GetComponent<Text>().text);
        }

        [Fact]
        public void HeroCardsAreBoughtWithGoldOneAndTenAtATimeAndTooLittleGoldIsRefused()
        {
            // 5000 gold pays for one card and one pack of ten, but not for a second pack of ten.
            Start(prefs => prefs["PlayerGold"] = 5000);
            var sale = C_PlayerManager.Instance.playerData.ShopHeroesData.heroesForSale[0]; // a common hero, 100 in stock
            PointerInput.Click(Cards[0].gameObject);

            // One card at stock 100 costs 10, and ten more at stocks 99 down to 90 cost 2575. That
            // leaves 5000 − 10 − 2575 = 2415 gold and 100 − 11 = 89 cards in stock.
            Click("Buy1Button");
            Click("Buy10Button");
            Assert.Equal(5000 - 10 - 2575, C_PlayerManager.Instance.playerData.PlayerGold);
            Assert.Equal(89, sale.cardRemaining);
            Assert.Equal(11, G_FormulaOne.GetThisHeroData(sale.heroId).heroCardCount);
            Assert.Equal("  89", Find("CardsLeftText").GetComponent<Text>().text);
            // The card's single price follows the new stock of 89.
            Assert.Equal(G_FormulaOne.ShopHeroSinglePrice(HeroRarity.COMMON, 89).ToString(), Cards[0].Find("CoinButton/CostText").GetComponent<Text>().text);
            // Gold, the offer's stock and the hero's card count are all saved to PlayerPrefs
            // straight away.
            Assert.Equal(2415, PlayerPrefs.GetInt("PlayerGold"));
            Assert.Contains("{\"heroId\":" + (int)sale.heroId + ",\"cardRemaining\":89}", PlayerPrefs.GetString("PlayerShopHeroes"));
            Assert.Contains("{\"heroId\":" + (int)sale.heroId + ",\"heroLevel\":1,\"heroCardCount\":11", PlayerPrefs.GetString("PlayerHeroes"));

            // Ten more cost 14075 gold: refused.
            Assert.False(Find("Buy10Button").GetComponent<Button>().interactable);
            // Clicking the disabled button must change nothing.
            Click("Buy10Button");
            Assert.Equal(2415, C_PlayerManager.Instance.playerData.PlayerGold);
            Assert.Equal(89, sale.cardRemaining);
        }

        [Fact]
        public void AChestBoughtWithGemsGrantsAndSavesItsRewardsAndTheRewardPanelShowsThem()
        {
            Start();
            var player = C_PlayerManager.Instance.playerData;
            int gems = player.PlayerGems;
            // The price is read from the card, so the test does not depend on the chest's cost.
            int price = int.Parse(Items("Chests")[0].Find("GemButton/CostText").GetComponent<Text>().text);
            PointerInput.Click(Items("Chests")[0].gameObject);
            // A step lets the buy panel open.
            Player.Step();

            Click("BuyChestPanel/Panel/BuyButton");
            Assert.Equal(gems - price, player.PlayerGems); // a common chest gives no gems
            Assert.True(player.PlayerGold > 0);
            // Gold, gems and heroes are saved in step with the player data.
            Assert.Equal(player.PlayerGold, PlayerPrefs.GetInt("PlayerGold"));
            Assert.Equal(gems - price, PlayerPrefs.GetInt("PlayerGem"));
            Assert.Equal(JsonUtility.ToJson(player.PlayerHeroes), PlayerPrefs.GetString("PlayerHeroes"));
            // Half a second later the chest-opening object is active and the RootUI canvas is
            // switched off.
            Player.Run(0.5f);
            Assert.True(Find("P_OpenChest(Clone)").activeInHierarchy);
            Assert.False(GameObject.Find("RootUI").GetComponent<Canvas>().enabled);
        }

        [Fact]
        public void GoldIsBoughtWithGemsAfterTheConfirmPopUp()
        {
            Start();
            PointerInput.Click(Items("Gold")[0].gameObject); // 1 000 gold for 50 gems
            // The pop-up spells out the gold pack's deal: 1 000 gold for 50 gems.
            Assert.Equal("Buy 1 000 gold for 50 gems?", Find("ConfirmPurchasePanel/Panel/DescriptionText").GetComponent<Text>().text);
            Player.Run(0.3f);

            Click("ConfirmPurchasePanel/Panel/YesButton");
            // 0 + 1000 gold and 5000 − 50 = 4950 gems, saved at once.
            Assert.Equal(1000, PlayerPrefs.GetInt("PlayerGold"));
            Assert.Equal(4950, PlayerPrefs.GetInt("PlayerGem"));
            Assert.Null(GameObject.Find("RootUI/ConfirmPurchasePanel"));
            // The top counters are checked for the new totals after three seconds.
            Player.Run(3);
            Assert.Equal("1000", Find("GoldTab/Text").GetComponent<Text>().text);
            Assert.Equal("4950", Find("GemTab/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void GemsForMoneyShowTheirStorePricesAndOnlyAPaidPurchaseGrantsAndSavesThem()
        {
            // The store's products in another order than the shop's gem list, each with its own price.
            Start(prefs => { }, () =>
            {
                var info = Resources.Load<IAPInfo>("21_ScriptableObjects/IAPInfo");
                // The product list is reversed before login, yet each gem item must still show its
                // own store price: 0.99 on the second item and 4.99 on the third.
                Array.Reverse(info.IAPDatas);
                StoreStandIn.SetPrice("gem_pack_1", 0.99m);
                StoreStandIn.SetPrice("gem_pack_2", 4.99m);
            });
            var gems = Items("Gems");
            Assert.Equal("$0.99 USD", gems[1].Find("GemButton/CostText").GetComponent<Text>().text);
            Assert.Equal("$4.99 USD", gems[2].Find("GemButton/CostText").GetComponent<Text>().text);

            // With no payment arranged, the purchase grants nothing and gems stay at 5000.
            PointerInput.Click(gems[1].gameObject);
            Player.Run(0.1f);
            Assert.Equal(5000, C_PlayerManager.Instance.playerData.PlayerGems);

            // Once the next purchase is paid, the 4.99 item adds 500 gems and the total is saved.
            StoreStandIn.PayNextPurchase();
            PointerInput.Click(gems[2].gameObject);
            Player.Run(0.1f);
            Assert.Equal(5500, C_PlayerManager.Instance.playerData.PlayerGems);
            Assert.Equal(5500, PlayerPrefs.GetInt("PlayerGem"));
        }

        [Fact]
        public void WatchingAnAdAfterTheConfirmPopUpGrantsAndSavesGems()
        {
            Start();
            PointerInput.Click(Items("Gems")[0].gameObject);
            // The first gem item is the ad offer of 5 gems.
            Assert.Equal("Watch an ad to get 5 gems?", Find("ConfirmPurchasePanel/Panel/DescriptionText").GetComponent<Text>().text);
            Player.Run(0.3f);

            Click("ConfirmPurchasePanel/Panel/YesButton");
            // No gems have arrived 4 s into the ad; by 5.1 s the 5 gems are added and saved.
            Player.Run(4);
            Assert.Equal(5000, C_PlayerManager.Instance.playerData.PlayerGems);
            Player.Run(1.1f);
            Assert.Equal(5005, C_PlayerManager.Instance.playerData.PlayerGems);
            Assert.Equal(5005, PlayerPrefs.GetInt("PlayerGem"));
        }

        [Fact]
        public void APromotionShowsItsPricesAndCountdownAndItsBuyButtonReachesTheStore()
        {
            Start(prefs => { }, null, () =>
            {
                // What the login would hold for a player offered the starter pack until two days from now.
                var promo = C_PlayerManager.Instance.playerData.ShopPromoInfo;
                // An id plus a UTC end time two days ahead, in yyyy-MM-dd HH:mm:ss.
                promo.shopPromoItemId.Add("promo_starter_pack");
                promo.timestamp = DateTime.UtcNow.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss");
            });
            // The promotion is the content's first child, above the sections.
            var offer = Content.GetChild(0);
            Assert.Equal("Starter pack: 500 gems and 5000 gold", offer.Find("Description").GetComponent<Text>().text);
            Assert.Equal("$5.99 USD", offer.Find("BuyButton/Price").GetComponent<Text>().text);
            // The old price is twice 5.99, which is 11.98, hence the 50% discount.
            Assert.Equal(" 11.98  USD", offer.Find("PreviousPrice").GetComponent<Text>().text);
            Assert.Equal("50%", offer.Find("DiscountRate").GetComponent<Text>().text);
            // Two days minus the seconds since the timestamp was set: 1 day, 23 hours, 59 minutes
            // and some seconds.
            Assert.Matches(@"^1 D 23 H 59 M \d+ S$", offer.Find("TimeLeft").GetComponent<Text>().text);

            StoreStandIn.PayNextPurchase();
            // The buy button hands the product to the store, which logs a passed purchase for that
            // product id.
            PointerInput.Click(offer.Find("BuyButton").gameObject);
            Player.Run(0.1f);
            Assert.Contains("ProcessPurchase: PASS. Product: 'promo_starter_pack'", run.Log.ToString());
        }

        [Fact]
        public void HeroCardPriceRisesAsTheStockFalls()
        {
            // Each card sold raises the next price. Commons cost 10, 25 and 50 at stocks 100, 99
            // and 98. Rare and epic cost 100 and 1000 at their full stocks of 50 and 10, and 250
            // and 2500 after one sale.
            Assert.Equal(new[] { 10, 25, 50 }, new[] { 100, 99, 98 }.Select(left => G_FormulaOne.ShopHeroSinglePrice(HeroRarity.COMMON, left)));
            Assert.Equal(new[] { 100, 250 }, new[] { 50, 49 }.Select(left => G_FormulaOne.ShopHeroSinglePrice(HeroRarity.RARE, left)));
            Assert.Equal(new[] { 1000, 2500 }, new[] { 10, 9 }.Select(left => G_FormulaOne.ShopHeroSinglePrice(HeroRarity.EPIC, left)));
        }

        [Fact]
        public void TheDailyRollOffersTwoCommonsARareAndAnEpicOfThePlayersDimension()
        {
            Start();
            var shopHeroes = C_PlayerManager.Instance.playerData.ShopHeroesData;
            // The start has already rolled today's offer and saved it.
            Assert.Equal(G_FormulaOne.GetTodayInString(), shopHeroes.timestamp);
            Assert.Equal(JsonUtility.ToJson(shopHeroes), PlayerPrefs.GetString("PlayerShopHeroes"));
            var dimension = C_PlayerManager.Instance.Dimension;
            // Twenty rolls straight from the formula, each for the player's dimension.
            for (int roll = 0; roll < 20; roll++)
            {
                var offer = G_FormulaOne.GetNewShopHeroSets(dimension);
                var heroes = offer.heroesForSale.Select(h => D_AllStaticDatas.GetHeroCardInfo(h.heroId)).ToList();
                Assert.Equal(new[] { HeroRarity.COMMON, HeroRarity.COMMON, HeroRarity.RARE, HeroRarity.EPIC }, heroes.Select(h => h.rarity));
                // Stock for each slot: 100 for the two commons, 50 for the rare and 10 for the
                // epic.
                Assert.Equal(new[] { 100, 100, 50, 10 }, offer.heroesForSale.Select(h => h.cardRemaining));
                // No hero appears twice in one offer.
                Assert.Equal(4, heroes.Select(h => h.heroId).Distinct().Count());
                Assert.All(heroes, h => Assert.Contains(h, D_AllStaticDatas.GetHeroesInfoByDimension(dimension, h.rarity)));
                Assert.Equal(G_FormulaOne.GetTodayInString(), offer.timestamp);
            }
        }

        [Fact]
        public void TooFewGemsRefuseTheChestAndTheGold()
        {
            // 10 gems cannot pay for the 50-gem gold pack, so no confirm pop-up opens.
            Start(prefs => prefs["PlayerGem"] = 10);
            PointerInput.Click(Items("Gold")[0].gameObject);
            Assert.Null(GameObject.Find("RootUI/ConfirmPurchasePanel"));

            PointerInput.Click(Items("Chests")[0].gameObject);
            Player.Step();
            // The chest purchase is refused as well: gems stay at 10 and gold at 0.
            Click("BuyChestPanel/Panel/BuyButton");
            Assert.Equal(10, C_PlayerManager.Instance.playerData.PlayerGems);
            Assert.Equal(0, C_PlayerManager.Instance.playerData.PlayerGold);
        }

        [Fact]
        public void AChestDrawGivesNoNegativeGemsAndRollsConsumablesByTheirOwnOdds()
        {
            Start();
            // Heroes only ever common, consumables only ever epic.
            foreach (var odds in D_AllStaticDatas.GetAllChestStaticData().chanceSettings)
            {
                // The static odds are edited in place: weight 1 for the wanted rarity and 0 for
                // every other.
                foreach (var pack in odds.heroPack) pack.value = pack.heroRarity == HeroRarity.COMMON ? 1 : 0;
                foreach (var pack in odds.consumablePack) pack.value = pack.consRarity == ConsumableRarity.EPIC ? 1 : 0;
            }
            // A new ChestSystem on a new object; the step lets it start before it is used.
            var chests = new GameObject("Chests").AddComponent<ChestSystem>();
            Player.Step();
            var dimension = C_PlayerManager.Instance.Dimension;
            // The common chest's settings for the player's dimension.
            var common = chests.chestCheck(dimension, ChestRarity.COMMON);

            for (int draw = 0; draw < 10; draw++)
            {
                // Ten draws: none may give gems, and each must give consumables that are all epic.
                var chest = chests.GenerateChest(common);
                Assert.Equal(0, chest.gemAmount);
                Assert.NotEmpty(chest.consumableGains);
                Assert.All(chest.consumableGains, c => Assert.Equal(ConsumableRarity.EPIC, D_AllStaticDatas.GetConsumableStaticInfo(c.consId).rarity));
            }
        }

        // ---- the game from the start, as the command script drives it ----

        /// <summary>A player past the tutorial (5000 gems, no gold unless set) logs in as a guest in test
        /// mode and reaches the main menu with the shop built. beforeLogin runs on the started engine,
        /// afterLogin once the saved player is loaded, before the menu.</summary>
        void Start(Action<JObject> prefs = null, Action beforeLogin = null, Action afterLogin = null)
        {
            // Progress 8 is past the tutorial; prefs may add or replace keys before the file is
            // written.
            var saved = new JObject { ["PlayerTutorialProgress"] = 8, ["tutorial_mm_2"] = 0 };
            if (prefs != null) prefs(saved);
            // Written before run.Start so the starting game finds it.
            File.WriteAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"), saved.ToString());
            run.Start();
            if (beforeLogin != null) beforeLogin();
            run.WaitForScreen("LoginScreen");
            run.Click("GuestLoginButton");
            if (afterLogin != null) afterLogin();
            run.WaitForScreen("01_MainMenuScene");
            // The shop counts as built once Content has at least four children, and the test then
            // waits one more second.
            run.WaitUntil(() => Content.childCount >= 4, "the shop's sections");
            run.Wait(1);
        }

        static GameObject Find(string path) { return Commands.Find(path); }

        void Click(string path) { run.Click(path); }

        static Transform Content { get { return GameObject.Find("ShopPanel/ScrollRect/Content").transform; } }

        static Transform Section(string header)
        {
            // Returns the first child whose Header text matches, skipping children that have no
            // Header.
            return Content.Cast<Transform>().First(s => s.Find("Header") != null && s.Find("Header").GetComponent<Text>().text == header);
        }

        /// <summary>
        /// The section's offers, in the order of its Items children.
        /// </summary>
        static Transform[] Items(string header) { return Section(header).Find("Items").Cast<Transform>().ToArray(); }

        /// <summary>
        /// Hero cards, in the order of the day's offer, as the daily-offer test checks against the
        /// rolled list.
        /// </summary>
        static Transform[] Cards { get { return Items("Heroes"); } }
    }
}
