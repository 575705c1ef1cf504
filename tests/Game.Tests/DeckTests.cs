/*
 * Drives the deck page through clicks on live UI objects after seeding PlayerPrefs and logging in
 * as a guest, then checks texts, active flags and the saved JSON. Start writes a fixed player
 * before the login reads it: five heroes, a deck of four heroes and two empty slots, one
 * consumable, gold and experience. Every UI test calls Start first; the formula test alone skips
 * it. Slots, Card, Detail, Tabs and Texts look the hierarchy up by path on each call, so they see
 * the latest frame. Click steps one frame after each click so the page has reacted before the next
 * lookup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The deck page (DeckPanel with its deck and collection cards, HeroDetailPanel, ItemDetailPanel) as the
    /// main menu opens it for a player past the tutorial, set up through the saved data (test mode PlayerPrefs).
    /// </summary>
    public class DeckTests : IDisposable
    {
        /// <summary>
        /// Created by Start and disposed after each test; it stays null in the formula test, which
        /// is why Dispose uses the null-conditional call.
        /// </summary>
        GameRun game;

        public void Dispose()
        {
            game?.Dispose();
        }

        [Fact]
        public void DeckPageShowsTheSixSlotsAndTheCollectionByDimension()
        {
            Start();

            // Slot 0 is Combat Wombat at level 2 with 3 of the 9 cards it needs; slot 1 is
            // Platypus Rex at the top level, where the progress text reads Maxed instead of a
            // count.
            Assert.Equal(6, Slots().Length);
            Assert.Equal(new[] { "Lv. 2", "3/9" }, Texts(Slots()[0].gameObject, "Image/ColorPanel/LevelText", "ProgressSlider/ProgressText"));
            Assert.Equal("Maxed", Texts(Slots()[1].gameObject, "ProgressSlider/ProgressText")[0]);
            var sections = GameObject.Find("DeckPanel/ScrollRect/Viewport/Content/CollectionPanel/CardLayout").transform;
            // Collection cards are grouped into one section per dimension, in this order, each
            // with its own Header text.
            Assert.Equal(new[] { "Training Grounds", "Oogly Town", "Frozen Lab" },
                Enumerable.Range(0, 3).Select(i => sections.GetChild(i).Find("Header").GetComponent<Text>().text));
            // An owned hero can hold more cards than the next level needs, so Squarrel shows
            // 20/16.
            Assert.Equal(new[] { "Lv. 3", "20/16" }, Texts(Card(HeroId.SQUARREL).gameObject, "Image/ColorPanel/LevelText", "ProgressSlider/ProgressText"));
            // A hero that is not owned shows its lock icon and hides its progress slider, while an
            // owned one keeps the icon off.
            Assert.True(Card(HeroId.PSYCHICCAT).transform.Find("Image/LockIcon").gameObject.activeInHierarchy);
            Assert.False(Card(HeroId.SQUARREL).transform.Find("Image/LockIcon").gameObject.activeSelf);
            Assert.False(Card(HeroId.PSYCHICCAT).transform.Find("ProgressSlider").gameObject.activeSelf);
            // The only saved consumable has amount 3, which appears as x3 on the first item, while
            // other items show x0.
            var items = UnityEngine.Object.FindObjectsOfType<CollectionItemPrefab>();
            Assert.Equal(12, items.Length);
            Assert.Equal("x3", items[0].consumableCount.text);
            Assert.Equal("x0", items[2].consumableCount.text);
            // game.Log holds the game's console output, so an exception logged while the page was
            // built fails the test.
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }

        [Fact]
        public void UsingACollectionHeroOnADeckSlotSavesTheDeckAndReturnsTheReplacedHero()
        {
            Start();
            // Clicking a collection card reveals its Buttons; Use then holds the hero as selected,
            // shown by the SelectedPanel, until a slot is clicked.
            Click(Card(HeroId.SQUARREL).gameObject);
            Click(Card(HeroId.SQUARREL).transform.Find("Buttons/UseButton").gameObject);
            Assert.True(GameObject.Find("DeckPanel/SelectedPanel") != null);

            Click(Slots()[0].gameObject);

            // Only slot 0 changes, from hero 1 to 11, and the whole deck is saved at once.
            Assert.Equal("{\"currentDeckHeroes\":[11,6,3,9,0,0]}", PlayerPrefs.GetString("PlayerCurrentDeck"));
            Assert.Equal("Squarrel", Texts(Slots()[0].gameObject, "NameText")[0]);
            // The replaced Combat Wombat returns to the collection as the first card of the
            // section that holds Psychic Cat.
            Assert.Same(Card(HeroId.COMBATWOMBAT).transform, Card(HeroId.PSYCHICCAT).transform.parent.GetChild(0));
            // Squarrel leaves the collection once it is in the deck, so Card(HeroId.SQUARREL)
            // would now throw.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CollectionCardPrefab>(), c => c.thisStaticInfo.heroId == HeroId.SQUARREL);

            // Into the last of two empty slots: that slot, not the first empty one, is saved.
            Click(Card(HeroId.COMBATWOMBAT).gameObject);
            // Combat Wombat, just returned to the collection, can be used again at once.
            Click(Card(HeroId.COMBATWOMBAT).transform.Find("Buttons/UseButton").gameObject);
            Click(Slots()[5].gameObject);
            Assert.Equal("{\"currentDeckHeroes\":[11,6,3,9,0,1]}", PlayerPrefs.GetString("PlayerCurrentDeck"));
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }

        [Fact]
        public void CancellingTheSelectionLeavesTheDeckAsItWas()
        {
            Start();
            Click(Card(HeroId.SQUARREL).gameObject);
            Click(Card(HeroId.SQUARREL).transform.Find("Buttons/UseButton").gameObject);

            // Clicking the SelectedPanel itself cancels the selection, so the slot click after it
            // places nothing.
            Click(GameObject.Find("DeckPanel/SelectedPanel"));
            Click(Slots()[0].gameObject);

            // The saved deck is still the one Start wrote.
            Assert.Equal("{\"currentDeckHeroes\":[1,6,3,9,0,0]}", PlayerPrefs.GetString("PlayerCurrentDeck"));
            Assert.Equal("Combat Wombat", Texts(Slots()[0].gameObject, "NameText")[0]);
            Assert.True(GameObject.Find("DeckPanel/ScrollRect/Viewport/Content/CollectionPanel") != null);
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }

        [Fact]
        public void HeroDetailsOpenFromADeckCardAndFromACollectionCardWhoseUseSelectsIt()
        {
            Start();
            // A deck slot's info button sits under Buttons/InfoButtonOld and shows only after the
            // slot is clicked.
            Click(Slots()[0].gameObject);
            Click(Slots()[0].transform.Find("Buttons/InfoButtonOld").gameObject);

            // Combat Wombat at level 2 has 605 HP, 33 damage, special rate 6 and 3 of 9 cards; the
            // next level adds +61 and +3, about ten percent of each. Because it is already in the
            // deck, the button reads In Use and is disabled.
            Assert.Equal(new[] { "2", "605", "33", "6", "3/9", "+61", "+3", "-0", "In Use" }, Detail());
            Assert.False(GameRun.Find("HeroDetailPanel/Panel/UseButton").GetComponent<Button>().interactable);
            Assert.Equal(new[] { "TabBody/DESCTab", "TypeBody/DescPanel" }, Tabs());
            game.Click("HeroDetailPanel/Panel/TabBody/ATKTab");
            Assert.Equal(new[] { "TabBody/ATKTab", "TypeBody/AtkPanel" }, Tabs());
            // A second click on the tab that is already on leaves it on rather than toggling it
            // off.
            game.Click("HeroDetailPanel/Panel/TabBody/ATKTab");
            Assert.Equal(new[] { "TabBody/ATKTab", "TypeBody/AtkPanel" }, Tabs());
            game.Click("HeroDetailPanel/Panel/XButton");

            // From a collection card the same panel shows Squarrel: 484 HP gains +48 and 48 damage
            // gains +5, and the button reads Use.
            Click(Card(HeroId.SQUARREL).gameObject);
            Click(Card(HeroId.SQUARREL).transform.Find("Buttons/InfoButton").gameObject);
            Assert.Equal(new[] { "3", "484", "48", "5", "20/16", "+48", "+5", "-0", "Use" }, Detail());
            Assert.Equal(new[] { "TabBody/DESCTab", "TypeBody/DescPanel" }, Tabs());
            // Use in the panel closes it and starts the same selection as the card's own Use
            // button.
            game.Click("HeroDetailPanel/Panel/UseButton");

            Assert.Null(GameObject.Find("HeroDetailPanel"));
            Assert.Equal("Squarrel", GameRun.TextAt("DeckPanel/SelectedPanel/Content/CurrentCardPrefab(Clone)/NameText"));
        }

        [Fact]
        public void UpgradingAHeroSpendsCardsAndGoldGivesExperienceAndIsSaved()
        {
            Start();
            // A detail panel opened from a collection card before must not take the deck card's place.
            Click(Card(HeroId.SQUARREL).gameObject);
            Click(Card(HeroId.SQUARREL).transform.Find("Buttons/InfoButton").gameObject);
            game.Click("HeroDetailPanel/Panel/XButton");
            // Slot 3 holds hero 9, Sonic Beluga, with 4 of the 4 cards its level 1 needs.
            var beluga = Slots()[3];
            Click(beluga.gameObject);
            Click(beluga.transform.Find("Buttons/InfoButton").gameObject);

            // The upgrade spends the 4 cards and 9 gold (500 to 491), adds 16 experience (100 to
            // 116) and raises Beluga to level 2.
            game.Click("HeroDetailPanel/Panel/UpgradeButton");

            // Level 2 needs 9 cards, so the count restarts at 0/9 and the upgrade button turns
            // off.
            Assert.Equal(new[] { "2", "660", "44", "6", "0/9" }, Detail().Take(5));
            Assert.False(GameRun.Find("HeroDetailPanel/Panel/UpgradeButton").GetComponent<Button>().interactable);
            // The slot card refreshes straight away, and its InfoButton is hidden again.
            Assert.Equal(new[] { "Lv. 2", "0/9" }, Texts(beluga.gameObject, "Image/ColorPanel/LevelText", "ProgressSlider/ProgressText"));
            Assert.False(beluga.transform.Find("Buttons/InfoButton").gameObject.activeSelf);
            Assert.Equal("491", GameRun.TextAt("MainMenuPanel/TopPanel/GoldTab/Text"));
            // Hero, gold and experience are written to PlayerPrefs, not only changed in memory.
            Assert.Contains("{\"heroId\":9,\"heroLevel\":2,\"heroCardCount\":0", PlayerPrefs.GetString("PlayerHeroes"));
            Assert.Equal(491, PlayerPrefs.GetInt("PlayerGold"));
            Assert.Equal(116, PlayerPrefs.GetInt("PlayerExp"));
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }

        [Fact]
        public void UpgradeIsRefusedWithTooFewCardsTooLittleGoldOrAtTheTopLevel()
        {
            // 63 gold is below every level-3 cost in the formula test: 64, 74 or 84.
            Start(gold: 63);
            // Slot -1 stands for a collection card. Each hero fails for its own reason: Combat
            // Wombat has 3 of 9 cards, Platypus Rex is at the top level 13, and Squarrel has 20 of
            // 16 cards, so only the gold stops it.
            foreach (var (slot, hero) in new[] { (0, HeroId.COMBATWOMBAT), (1, HeroId.PLATYPUSREX), (-1, HeroId.SQUARREL) })
            {
                var card = slot < 0 ? Card(hero).gameObject : Slots()[slot].gameObject;
                Click(card);
                Click(card.transform.Find(slot < 0 ? "Buttons/InfoButton" : "Buttons/InfoButtonOld").gameObject);
                game.Click("HeroDetailPanel/Panel/UpgradeButton");
                game.Click("HeroDetailPanel/Panel/XButton");
            }

            // No gold is spent, and 2, 13 and 3 are still the levels Start saved.
            Assert.Equal(63, C_PlayerManager.Instance.playerData.PlayerGold);
            Assert.Equal(new[] { 2, 13, 3 }, new[] { HeroId.COMBATWOMBAT, HeroId.PLATYPUSREX, HeroId.SQUARREL }.Select(h => G_FormulaOne.GetThisHeroData(h).heroLevel));
        }

        [Fact]
        public void AConsumablesDetailsShowItsEffects()
        {
            Start();
            Click(UnityEngine.Object.FindObjectsOfType<CollectionItemPrefab>()[0].gameObject);

            // Name, effect descriptions and rarity all come from the first consumable's data.
            Assert.Equal(new[] { "Jolly Bomb", "Drop on the enemy side", "50% of max HP", "Small area", "8s", "Common" },
                new[] { "Name/Text", "Effects/Activation/Description", "Effects/DamagePower/Description", "Effects/AreaOfEffect/Description",
                    "Effects/Cooldown/Description", "Panel/RarityText" }.Select(p => GameRun.TextAt("ItemDetailPanel/" + p)));
            // GameObject.Find returns active objects only, so this item's Duration row is missing
            // or hidden.
            Assert.Null(GameObject.Find("ItemDetailPanel/Effects/Duration"));
        }

        [Fact]
        public void UpgradeNeedsCardsAndGoldByLevelAndRarityAndStatsGrowTenPercentALevel()
        {
            // Cards needed grow with rarity and level: 4 for a common hero at level 1, 16 for a
            // rare one at 3, and 169 for an epic one at 12.
            Assert.Equal(new[] { 4, 16, 169 }, new[] { G_FormulaOne.CardRequiredToUpgrade(HeroRarity.COMMON, 1),
                G_FormulaOne.CardRequiredToUpgrade(HeroRarity.RARE, 3), G_FormulaOne.CardRequiredToUpgrade(HeroRarity.EPIC, 12) });
            // Gold needed at level 3 rises by ten per rarity step: 64, 74, 84.
            Assert.Equal(new[] { 64, 74, 84 }, new[] { HeroRarity.COMMON, HeroRarity.RARE, HeroRarity.EPIC }.Select(r => G_FormulaOne.GoldRequiredToUpgrade(r, 3)));
            // With 1, the experience gain rises by six per rarity step: 10, 16, 22.
            Assert.Equal(new[] { 10, 16, 22 }, new[] { HeroRarity.COMMON, HeroRarity.RARE, HeroRarity.EPIC }.Select(r => G_FormulaOne.ExpGainFromCard(r, 1)));
            // Level 1 keeps the base value, and growth compounds, so damage 100 at level 3 is 100
            // × 1.1 × 1.1 = 121.
            Assert.Equal(400, G_FormulaOne.HeroHp(1, 400));
            Assert.Equal(121, G_FormulaOne.HeroDamage(3, 100), 6);
            // The static tables are loaded here because this test starts no game that would load
            // them.
            D_AllStaticDatas.InitializeStaticData();
            // The special charge rate drops by one every ten levels: 5 up to level 9, 4 from 10 to 19.
            Assert.Equal(new[] { 5, 4, 4, 3 }, new[] { 9, 10, 13, 20 }.Select(l => D_AllStaticDatas.UnitSpecialGainRate(HeroType.HERO_TYPE_ATTACKER, l)));
        }

        /// <summary>Squarrel 20/16 cards at level 3, Combat Wombat 3/9 at 2, Platypus Rex at the top level 13, Happy
        /// Horsie, Sonic Beluga 4/4; Psychic Cat and the rest not owned; 500 gold; past the tutorial.</summary>
        void Start(int gold = 500)
        {
            // A fresh game in its own data folder, seeded before the login reads the saved player.
            game = new GameRun(testMode: true);
            // In the same order as the summary: 11 Squarrel, 1 Combat Wombat, 6 Platypus Rex, 3
            // Happy Horsie, 9 Sonic Beluga.
            PlayerPrefs.SetString("PlayerHeroes", "{\"allHeroCollections\":[{\"heroId\":11,\"heroLevel\":3,\"heroCardCount\":20},"
                + "{\"heroId\":1,\"heroLevel\":2,\"heroCardCount\":3},{\"heroId\":6,\"heroLevel\":13,\"heroCardCount\":5},"
                + "{\"heroId\":3,\"heroLevel\":1,\"heroCardCount\":2},{\"heroId\":9,\"heroLevel\":1,\"heroCardCount\":4}]}");
            // Four heroes in slots 0 to 3, and 0 in the last two, the empty slots.
            PlayerPrefs.SetString("PlayerCurrentDeck", "{\"currentDeckHeroes\":[1,6,3,9,0,0]}");
            PlayerPrefs.SetString("PlayerSavedConsume", "{\"consumablesList\":[{\"consumableType\":4,\"consumableAmount\":3,\"consumableUnlock\":true}]}");
            PlayerPrefs.SetInt("PlayerGold", gold);
            PlayerPrefs.SetInt("PlayerExp", 100);
            PlayerPrefs.SetInt("PlayerTutorialProgress", 8);
            game.WaitForScreen("LoginScreen");
            game.Click("GuestLoginButton");
            // Polls until all six slots and the three dimension sections exist; before the page is
            // built, Slots returns an empty array, so polling never throws.
            game.WaitUntil(() => Slots().Length == 6 && UnityEngine.Object.FindObjectsOfType<S_CollectionPrefab>().Length == 3, "the deck page");
            game.Wait(1);
        }

        static void Click(GameObject go)
        {
            // PointerInput.Click returns false when nothing takes the click, which fails the test
            // here; the frame after it lets the UI react.
            Assert.True(PointerInput.Click(go));
            Player.Step();
        }

        static CurrentCardPrefab[] Slots()
        {
            // When the deck panel is absent, an empty array is returned instead of null.
            var content = GameObject.Find("DeckPanel/ScrollRect/Viewport/Content/CurrentDeckPanel/BGFor6/Content");
            return content == null ? new CurrentCardPrefab[0]
                : Enumerable.Range(0, content.transform.childCount).Select(i => content.transform.GetChild(i).GetComponent<CurrentCardPrefab>()).ToArray();
        }

        static CollectionCardPrefab Card(HeroId hero)
        {
            // Single throws when the hero has no collection card or more than one, for example
            // after it was moved into the deck.
            return UnityEngine.Object.FindObjectsOfType<CollectionCardPrefab>().Single(c => c.thisStaticInfo.heroId == hero);
        }

        /// <summary>The detail panel's level, HP, damage, special rate, cards, next-level gains and Use button.</summary>
        static string[] Detail()
        {
            return Texts(GameObject.Find("HeroDetailPanel"), "Panel/LevelText", "HPPart/HPAmount", "AttackPart/AttackAmount", "SpeedPart/SpeedAmount",
                "Panel/HeroPart/EXPSlider/CardText", "HPPart/HPAmount/NextHPAmount", "AttackPart/AttackAmount/NextAttackAmount",
                "SpeedPart/SpeedAmount/NextSpeedAmount", "Panel/UseButton/ButtonText");
        }

        /// <summary>The detail panel's tabs that are on, then the panels of its TypeBody that are shown.</summary>
        static string[] Tabs()
        {
            var panel = GameObject.Find("HeroDetailPanel").transform.Find("Panel");
            // Tabs whose toggle is on come first, then TypeBody panels that are active themselves,
            // so one pair shows which tab and panel are open together.
            return new[] { "TabBody/ATKTab", "TabBody/SUPTab", "TabBody/DESCTab" }.Where(t => panel.Find(t).GetComponent<Toggle>().isOn)
                .Concat(new[] { "TypeBody/AtkPanel", "TypeBody/SupPanel", "TypeBody/DescPanel" }.Where(p => panel.Find(p).gameObject.activeSelf)).ToArray();
        }

        static string[] Texts(GameObject go, params string[] paths)
        {
            // Throws if a path is missing or its object has no Text.
            return paths.Select(p => go.transform.Find(p).GetComponent<Text>().text).ToArray();
        }
    }
}
