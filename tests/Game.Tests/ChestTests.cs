/*
 * Checks the PVP page's chest slots against the game server's data kept in a local file. Start
 * writes the player's saved data and a saved login session, starts the game and waits for the
 * menu. The tests then click slots and panels by path, read UI texts, and read back what the game
 * saved to the same file through SavedData, SavedChest and Saved. Chest times are compared on the
 * server's UTC+8 clock from Now, with AssertNear allowing five seconds either side. Reveal taps
 * through a chest opening and returns each step's title, which the reward test matches against the
 * granted rewards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The chest slots of the PVP page (S_ChestSlotData, ChestPanel, ChestRewardPanel, C_OpenChest, S_OpenChest)
    /// for a player past the tutorial whose chests are in the game server's saved data, as battles saved them.
    /// </summary>
    public class ChestTests : IDisposable
    {
        /// <summary>
        /// Key of the single player record Start writes into the server file.
        /// </summary>
        const string Login = "custom:chest-tests";
        readonly GameRun run = new GameRun();

        public void Dispose()
        {
            run.Dispose();
        }

        [Fact]
        public void UnlockingAChestWonInBattleCountsDownOnTheSlotAndThePanelAndBlocksTheOtherSlots()
        {
            // Two waiting chests in saved slots 0 and 1. The UI slot names count from 1, so they
            // are ChestSlot1 and ChestSlot2.
            Start(chests: new[] { Chest(0, ChestRarity.COMMON, null), Chest(1, ChestRarity.RARE, null) });
            Assert.Equal("Tap to unlock", TextAt("ChestSlot1/TimerText"));

            run.Click("ChestSlot1");
            // 3h is a common chest's unlock time, 10800 s.
            Assert.Equal("3h", TextAt("ChestPanel/Panel/UnlockButton/AgakAgakText"));
            run.Click("ChestPanel/Panel/UnlockButton");
            run.Wait(2.5f);

            // Just after the 2.5 s wait, the timer reads 02:59:56 to 02:59:58. The open-now price
            // is 30 gems: about 10797 s at one gem per started 360 s.
            Assert.Matches("^02:59:5[6-8]$", TextAt("ChestSlot1/TimerText"));
            Assert.Equal("30", TextAt("ChestSlot1/GemCostText"));
            // Unlocking saves the ready time, three hours ahead on the server clock, into slot 0's
            // timeStamp.
            AssertNear(Now().AddHours(3), Saved(0));
            run.Click("ChestSlot1");
            run.Wait(1);
            // The panel's timer reads the same as the slot's.
            Assert.Equal(TextAt("ChestSlot1/TimerText"), TextAt("ChestPanel/Panel/ChestTime/Text"));
            run.Click("ChestPanel/Panel/XButton");

            // While one chest unlocks, tapping another opens no panel, and its timeStamp stays
            // empty, so its unlock has not started.
            run.Click("ChestSlot2");
            Assert.Null(GameObject.Find("RootUI/ChestPanel"));
            Assert.Equal("", SavedChest(1)["timeStamp"].ToString());
        }

        [Fact]
        public void OpeningNowCostsAGemPerSixMinutesLeftAndTooFewGemsAreRefused()
        {
            // Slot 0 is ready in 1.5 h, just under 5400 s, which is 15 started six-minute periods,
            // so 15 gems. The player holds 20.
            Start(gems: 20, chests: new[] { Chest(0, ChestRarity.COMMON, 1.5), Chest(1, ChestRarity.COMMON, null) });
            run.Click("ChestSlot1");
            Assert.Equal("15", TextAt("ChestPanel/Panel/OpenButton/OpenWithGem/GemText"));

            run.Click("ChestPanel/Panel/OpenButton");
            Reveal();
            Assert.Equal("Empty slot", TextAt("ChestSlot1/TimerText"));
            // 20 - 15 = 5 gems are left.
            Assert.Equal(5, Player.PlayerGems);

            run.Click("ChestSlot2");
            run.Click("ChestPanel/Panel/UnlockButton");
            run.Click("ChestSlot2");
            // The newly unlocking chest has about 10800 s left, so it costs 30 gems, more than the
            // 5 held. The open is refused: no opening appears, and the gems and countdown are
            // unchanged.
            Assert.Equal("30", TextAt("ChestPanel/Panel/OpenButton/OpenWithGem/GemText"));
            run.Click("ChestPanel/Panel/OpenButton");
            run.Wait(1);
            Assert.Null(GameObject.Find("P_OpenChest(Clone)"));
            Assert.Equal(5, Player.PlayerGems);
            Assert.Matches("^02:59:5[0-9]$", TextAt("ChestSlot2/TimerText"));
        }

        [Fact]
        public void AnAdTakesThirtyMinutesOffTheCountdown()
        {
            Start(chests: new[] { Chest(0, ChestRarity.COMMON, 2) });
            DateTime before = Saved(0);
            run.Click("ChestSlot1");
            run.Click("ChestPanel/Panel/ChestTime/WatchAdsButton");
            // Waits the ad's full length plus five seconds, for the ad to end and its reward to
            // apply.
            run.Wait(UnityEngine.Advertisements.Advertisement.AdLength + 5);

            Assert.Null(GameObject.Find("RootUI/ChestPanel"));
            // The saved time is exactly thirty minutes earlier. The 2-hour timer drops below 1:30,
            // and the price falls to 15 gems.
            Assert.Equal(before.AddMinutes(-30), Saved(0));
            Assert.Matches("^01:29:[45][0-9]$", TextAt("ChestSlot1/TimerText"));
            Assert.Equal("15", TextAt("ChestSlot1/GemCostText"));
        }

        [Fact]
        public void AReadyChestOpensStepByStepAndItsDrawIsGrantedAndSaved()
        {
            // A rare chest whose ready time is an hour in the past, so it opens on tap.
            Start(chests: new[] { Chest(0, ChestRarity.RARE, -1) });
            var heroes = Player.PlayerHeroes.allHeroCollections.ToDictionary(h => h.heroId, h => h.heroCardCount);
            var consumables = Player.PlayerConsumables.consumablesList.ToDictionary(c => c.consumableType, c => c.consumableAmount);
            // Holdings are read before the opening, so each gain can be worked out by difference.
            int gold = Player.PlayerGold, gems = Player.PlayerGems, level = C_PlayerManager.Instance.PlayerLevel;

            run.Click("ChestSlot1");
            var steps = Reveal();

            // Heroes the player did not own before count from zero through GetValueOrDefault.
            var heroGains = Player.PlayerHeroes.allHeroCollections.Where(h => h.heroCardCount > heroes.GetValueOrDefault(h.heroId)).ToList();
            var consGains = Player.PlayerConsumables.consumablesList.Where(c => c.consumableAmount > consumables[c.consumableType]).ToList();
            // Total hero and consumable cards granted must match the formulas for a rare chest at
            // the player's level.
            Assert.Equal(G_FormulaOne.GetTotalHeroCardReward(ChestType.RARE, level), heroGains.Sum(h => h.heroCardCount - heroes.GetValueOrDefault(h.heroId)));
            Assert.Equal(G_FormulaOne.GetTotalConsCardReward(ChestType.RARE, level), consGains.Sum(c => c.consumableAmount - consumables[c.consumableType]));
            // One to six different heroes are granted, each from a dimension the player has
            // reached.
            Assert.InRange(heroGains.Count, 1, 6);
            Assert.All(heroGains, h => Assert.True(D_AllStaticDatas.GetHeroCardInfo(h.heroId).belongToDimension <= C_PlayerManager.Instance.Dimension));
            // Gold must lie between the formula's values for its middle argument 0 and 1.
            Assert.InRange(Player.PlayerGold - gold, G_FormulaOne.GetChestGoldRewardCount(ChestType.RARE, 0, level), G_FormulaOne.GetChestGoldRewardCount(ChestType.RARE, 1, level));
            Assert.Equal(gems, Player.PlayerGems);

            // Steps run gold first, then the heroes, then the consumables, then the summary. Order
            // within the hero and consumable groups is not fixed, so both are compared sorted.
            Assert.Equal("Gold", steps[0]);
            Assert.Equal(heroGains.Select(h => D_AllStaticDatas.GetHeroDataTranslation(h.heroId)).OrderBy(n => n), steps.Skip(1).Take(heroGains.Count).OrderBy(n => n));
            Assert.Equal(consGains.Select(c => D_AllStaticDatas.GetConsumableDataTranslation(c.consumableType)).OrderBy(n => n), steps.Skip(1 + heroGains.Count).Take(consGains.Count).OrderBy(n => n));
            // The summary counts the active entries in its two reward rows, one for each earlier
            // step.
            Assert.Equal("summary of " + (steps.Count - 1), steps.Last());

            Assert.Equal("Empty slot", TextAt("ChestSlot1/TimerText"));
            Assert.True(GameObject.Find("RootUI").GetComponent<Canvas>().enabled);
            // The opened chest is gone from the saved list. Gold, hero cards and consumables are
            // saved as the game serialises them.
            Assert.Null(SavedChest(0));
            Assert.Equal(Player.PlayerGold.ToString(), SavedData()["PlayerGold"].ToString());
            Assert.Equal(JsonUtility.ToJson(Player.PlayerHeroes), SavedData()["PlayerAllHeroCards"].ToString());
            Assert.Equal(JsonUtility.ToJson(Player.PlayerConsumables), SavedData()["PlayerSavedConsume"].ToString());
        }

        [Fact]
        public void FreeChestsRechargeAndTheCrownChestOpensWhenItsCounterIsFull()
        {
            // Free chests were ready an hour ago, the crown counter is full at 10, and the crown
            // chest's stamp lies five hours ahead.
            Start(freeReadyIn: -1, crowns: 10, crownCycleEndsIn: 5);
            Assert.Equal("FREE CHEST READY", TextAt("FreeChestSlot1/TimerText"));
            Assert.Equal("CELL CHEST\n10/10", TextAt("CrownChestSlot/TimerText"));

            DateTime opened = Now();
            run.Click("FreeChestSlot1");
            Reveal();
            Assert.Matches("^FREE CHEST\n03:59:[0-9]{2}$", TextAt("FreeChestSlot1/TimerText"));
            // 14401 s is the free chest's 14400 s recharge plus one second.
            AssertNear(opened.AddSeconds(14401), Saved(ChestSlotId.CHEST_SLOT_FREECHEST));
            // The second free chest is not affected by opening the first.
            Assert.Equal("FREE CHEST READY", TextAt("FreeChestSlot2/TimerText"));

            run.Click("CrownChestSlot");
            Reveal();
            // Opening the crown chest resets the counter to 0, and adding 3 right after leaves it
            // at 0. The saved crown state records the 0.
            Assert.Equal(0, Player.CrownChestCounter);
            Player.CrownChestCounter += 3;
            Assert.Equal(0, Player.CrownChestCounter);
            Assert.Matches("^CELL CHEST\n04:59:[0-9]{2}$", TextAt("CrownChestSlot/TimerText"));
            Assert.Contains("\"crownCounter\":0", SavedData()["PlayerCrownChest"].ToString());

            // Four hours on, the recharged free chest is ready and opens again.
            C_PlayerManager.Instance.GetThisChestInfo(ChestSlotId.CHEST_SLOT_FREECHEST).timeStamp = Now().AddSeconds(-1).ToString();
            // Both the saved stamp and the slot's cached _timeLeft are cleared, so the slot shows
            // the chest ready without waiting out its old countdown.
            Find("FreeChestSlot1").GetComponent<S_ChestSlotData>()._timeLeft = 0;
            run.Wait(1.5f);
            Assert.Equal("FREE CHEST READY", TextAt("FreeChestSlot1/TimerText"));
            opened = Now();
            run.Click("FreeChestSlot1");
            Reveal();
            AssertNear(opened.AddSeconds(14401), Saved(ChestSlotId.CHEST_SLOT_FREECHEST));
        }

        [Fact]
        public void ASecondStartShowsTheChestsAndTimersAsTheyWereLeft()
        {
            Start(freeReadyIn: -1, crowns: 4, chests: new[] { Chest(0, ChestRarity.EPIC, null), Chest(2, ChestRarity.COMMON, null) });
            run.Click("ChestSlot1");
            run.Click("ChestPanel/Panel/UnlockButton");
            run.Click("FreeChestSlot2");
            Reveal();
            // Seconds left on both timers just before the restart.
            double unlocking = Seconds(TextAt("ChestSlot1/TimerText")), recharging = Seconds(TextAt("FreeChestSlot2/TimerText"));

            run.Restart();
            WaitForMenu();

            // After the restart, both timers resume from the saved times, within 30 s of before.
            Assert.InRange(Seconds(TextAt("ChestSlot1/TimerText")), unlocking - 30, unlocking + 30);
            Assert.InRange(Seconds(TextAt("FreeChestSlot2/TimerText")), recharging - 30, recharging + 30);
            Assert.Equal("Tap to unlock", TextAt("ChestSlot3/TimerText"));
            Assert.Equal("CELL CHEST\n4/10", TextAt("CrownChestSlot/TimerText"));
            Assert.Equal("FREE CHEST READY", TextAt("FreeChestSlot1/TimerText"));
            // Another chest is still unlocking and the crown counter is at 4 of 10, so neither tap
            // opens anything.
            run.Click("ChestSlot3");
            run.Click("CrownChestSlot");
            Assert.Null(GameObject.Find("RootUI/ChestPanel"));
            Assert.Null(GameObject.Find("P_OpenChest(Clone)"));
        }

        [Fact]
        public void AChestWhoseRewardsCannotBeSavedShowsNoRewards()
        {
            Start(freeReadyIn: -1);
            // The server file is replaced by a directory of the same name, so the save made on
            // opening cannot write it.
            File.Delete(run.ServerFile);
            Directory.CreateDirectory(run.ServerFile);

            run.Click("FreeChestSlot1");
            run.Wait(2);

            Assert.Null(GameObject.Find("P_OpenChest(Clone)"));
            // The failed save is logged as a disconnection, and no opening is shown.
            Assert.Contains("Disconnected....", run.Log.ToString());
        }

        [Fact]
        public void ANewPlayersFreeChestsAreReadyFourHoursAfterTheFirstStartOnTheServerClock()
        {
            run.NewGuest("Newbie");
            run.WaitForScreen("01_MainMenuScene");

            // A new guest's two free chests both get a ready time 14401 s ahead, and neither is
            // ready yet.
            AssertNear(Now().AddSeconds(14401), Saved(ChestSlotId.CHEST_SLOT_FREECHEST));
            AssertNear(Now().AddSeconds(14401), Saved(ChestSlotId.CHEST_SLOT_FREECHEST2));
            Assert.Equal(0, C_PlayerManager.Instance.NumOfFreeChestUnlock());
        }

        [Fact]
        public void UnlockTimeFollowsTheChestAndTheOpenNowPriceTheTimeLeft()
        {
            // Durations are in seconds: common 3 h, rare 6 h, epic 12 h, the free chest area 4 h
            // and the crown chest area 24 h.
            Assert.Equal(10800, D_AllStaticDatas.GetThisChestUnlockDura(ChestRarity.COMMON, AreaId.DIMENSION_2));
            Assert.Equal(21600, D_AllStaticDatas.GetThisChestUnlockDura(ChestRarity.RARE, AreaId.DIMENSION_1));
            Assert.Equal(43200, D_AllStaticDatas.GetThisChestUnlockDura(ChestRarity.EPIC, AreaId.DIMENSION_3));
            Assert.Equal(14400, D_AllStaticDatas.GetThisChestUnlockDura(ChestRarity.COMMON, AreaId.AREA_FREECHEST));
            Assert.Equal(86400, D_AllStaticDatas.GetThisChestUnlockDura(ChestRarity.COMMON, AreaId.AREA_CROWCHEST));
            // One gem per started six minutes: 10800 s costs 30, 3601 s costs 11 (ten full periods
            // plus one started), 1 s costs 1, and 0 s is free.
            Assert.Equal(30, G_FormulaOne.CostToUnlockChestNow(10800));
            Assert.Equal(11, G_FormulaOne.CostToUnlockChestNow(3601));
            Assert.Equal(1, G_FormulaOne.CostToUnlockChestNow(1));
            Assert.Equal(0, G_FormulaOne.CostToUnlockChestNow(0));
        }

        static D_PlayerData Player { get { return C_PlayerManager.Instance.playerData; } }

        /// <summary>The server's UTC+8 clock the chest times are kept in.</summary>
        static DateTime Now() { return ServerTimeGetter.singleton.GetCurrentDateTimeInUTC8(); }

        /// <summary>An owned chest in a normal slot (0-3) of DIMENSION_1: waiting (null) or unlocking, ready in that many hours.</summary>
        static JObject Chest(int slot, ChestRarity rarity, double? readyIn)
        {
            return ChestEntry(slot, rarity, AreaId.DIMENSION_1, readyIn);
        }

        static JObject ChestEntry(int slot, ChestRarity rarity, AreaId area, double? readyIn)
        {
            // Server time is UTC+8, so a chest ready in readyIn hours gets UTC now plus 8 +
            // readyIn hours. An empty stamp marks a chest not yet unlocking. The stamp uses the
            // current culture's DateTime format, which Saved reads back with Convert.ToDateTime.
            string stamp = readyIn == null ? "" : DateTime.UtcNow.AddHours(8 + readyIn.Value).ToString();
            return new JObject { ["timeStamp"] = stamp, ["chestRarity"] = (int)rarity, ["areaId"] = (int)area, ["slotId"] = slot };
        }

        /// <summary>A saved session and the server's saved data of a player past the tutorial, then the start to the main menu.</summary>
        void Start(int gems = 5000, double freeReadyIn = 3, int crowns = 0, double crownCycleEndsIn = 20, JObject[] chests = null)
        {
            // Slots 4 and 5 are the two free chests, half an hour apart, and slot 6 is the crown
            // chest.
            var owned = new JArray(ChestEntry(4, ChestRarity.COMMON, AreaId.AREA_FREECHEST, freeReadyIn),
                ChestEntry(5, ChestRarity.COMMON, AreaId.AREA_FREECHEST, freeReadyIn + 0.5),
                ChestEntry(6, ChestRarity.COMMON, AreaId.AREA_CROWCHEST, crownCycleEndsIn));
            // The test's own chests follow; a null chests argument adds none.
            foreach (var chest in chests ?? new JObject[0]) owned.Add(chest);
            // Saved-data values are strings, with the chest list and crown state as compact JSON
            // inside them; progress 8 puts the player past the tutorial.
            var data = new JObject
            {
                ["PlayerTutorialProgress"] = "8",
                ["PlayerGem"] = gems.ToString(),
                ["PlayerChestList"] = new JObject { ["allOwnedChest"] = owned }.ToString(Newtonsoft.Json.Formatting.None),
                ["PlayerCrownChest"] = new JObject { ["crownCounter"] = crowns, ["canCollectCrown"] = true, ["canStartTimer"] = false }.ToString(Newtonsoft.Json.Formatting.None)
            };
            // The server file is overwritten with this one player record.
            File.WriteAllText(run.ServerFile, new JObject { [Login] = new JObject { ["PlayFabId"] = "C4E57C4E57C4E57C", ["DisplayName"] = "Tester", ["Data"] = data } }.ToString());
            // A saved device id and login session are written beside it, so the start uses them
            // rather than a new guest.
            File.WriteAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"), new JObject { ["PlayFabDeviceId"] = "chest-tests", ["CurrentLoginSession"] = 1 }.ToString());
            run.Start();
            WaitForMenu();
        }

        void WaitForMenu()
        {
            run.WaitForScreen("01_MainMenuScene");
            // An extra second after the menu loads, before the slots are read.
            run.Wait(1);
        }

        /// <summary>Taps through the chest opening until it closes: the reward title of each step, then "summary of N".</summary>
        List<string> Reveal()
        {
            var steps = new List<string>();
            run.WaitUntil(() => GameObject.Find("P_OpenChest(Clone)") != null, "the chest opening");
            // After the opening appears, 1.5 s is left between taps for each step to play.
            run.Wait(1.5f);
            while (GameObject.Find("P_OpenChest(Clone)") != null)
            {
                // A cap of 20 steps makes an opening that never closes fail the test instead of
                // looping.
                Assert.True(steps.Count < 20, "the chest opening does not end");
                run.Click("Canceller");
                run.Wait(1.5f);
                // The tap that ends the opening leaves nothing to read, so the loop stops here.
                if (GameObject.Find("P_OpenChest(Clone)") == null) break;
                var opening = GameObject.Find("P_OpenChest(Clone)");
                // A summary step is told apart from a single reward by RewardRowOne/Reward1 being
                // present.
                bool summary = GameObject.Find("P_OpenChest(Clone)/RewardRowOne/Reward1") != null;
                steps.Add(summary ? "summary of " + opening.GetComponent<S_OpenChest>().rewardRowOne.Concat(opening.GetComponent<S_OpenChest>().rewardRowTwo).Count(r => r.gameObject.activeSelf) : TextAt("P_OpenChest(Clone)/Reward/Title"));
            }
            return steps;
        }

        JObject SavedData()
        {
            // The file holds one top-level record, and Single throws if it holds more or none.
            return (JObject)JObject.Parse(File.ReadAllText(run.ServerFile)).Properties().Single().Value["Data"];
        }

        JToken SavedChest(int slot)
        {
            // PlayerChestList is a JSON string, so it is parsed again. The result is null when no
            // chest has that slot id, as after a chest is opened.
            return JObject.Parse(SavedData()["PlayerChestList"].ToString())["allOwnedChest"].FirstOrDefault(c => (int)c["slotId"] == slot);
        }

        DateTime Saved(int slot)
        {
            // Read back with the current culture, the same one the stamps are written in.
            return Convert.ToDateTime(SavedChest(slot)["timeStamp"].ToString());
        }

        DateTime Saved(ChestSlotId slot)
        {
            return Saved((int)slot);
        }

        static void AssertNear(DateTime expected, DateTime actual)
        {
            // Five seconds each way covers the time between the game saving a stamp and the test
            // reading the clock.
            Assert.InRange((actual - expected).TotalSeconds, -5, 5);
        }

        /// <summary>The seconds of a timer text ending in hh:mm:ss.</summary>
        static double Seconds(string timer)
        {
            // Only the last eight characters, hh:mm:ss, are parsed, so a label and line break in
            // front, as on the free chest slots, are ignored.
            return TimeSpan.Parse(timer.Substring(timer.Length - 8)).TotalSeconds;
        }

        static GameObject Find(string path) { return GameRun.Find(path); }

        static string TextAt(string path) { return GameRun.TextAt(path); }
    }
}
