/*
 * Plays the tutorials through a GameRun started from a hand-written save. Each test writes the
 * player's server data and device prefs, starts to the main menu, then works a tutorial with taps,
 * swipes, clicks and card drags. Between steps it waits on the tutorial Animator's clip states.
 * Battle tutorials are won by breaking the enemy's main core, and the saved progress is then read
 * back from the server file. Menu tutorials are read through the TutorialPanel's text and stepped
 * either by taps or by the dispatcher's OnNextStep event.
 */
using System;
using System.IO;
using System.Linq;
using Framework.Common.Event;
using static Framework.Common.Event.Events;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The tutorials as a new player meets them: the scripted battles of the first arena (C_Tutorial and
    /// S_Tutorial_*, stepped by their clips' events and the player's taps, swipes and cards) and the
    /// main-menu tutorials (TutorialUIManager and TutorialPanel); and the rules they rest on.
    /// </summary>
    public class TutorialTests : IDisposable
    {
        /// <summary>
        /// The key under which the server file stores this player; Saved writes it and SavedData
        /// reads it back.
        /// </summary>
        const string Login = "custom:tutorial-tests";
        readonly GameRun run = new GameRun();

        /// <summary>A menu tutorial left running is released, so that its manager stops listening to the
        /// dispatcher's events, which outlive the run.</summary>
        public void Dispose()
        {
            if (Locator.TutorialUIManager != null && Locator.TutorialUIManager.IsTutorialRunning) Locator.TutorialUIManager.Release();
            run.Dispose();
        }

        static C_Battle Battle { get { return Object.FindObjectOfType<C_Battle>(); } }
        static C_Grid Grid { get { return Object.FindObjectOfType<C_Grid>(); } }
        static C_Tower Tower(int id) { return Battle.controllerTowerPlayers[id]; }
        static D_PlayerData Data { get { return C_PlayerManager.Instance.playerData; } }
        static Animator Clips { get { return Object.FindObjectOfType<S_Tutorial>().GetComponent<Animator>(); } }
        /// <summary>
        /// The text of the menu tutorial's current step, as the TutorialPanel shows it.
        /// </summary>
        static string Step { get { return GameRun.TextAt("TutorialPanel/P_Tutorial_Text/Txt_Value"); } }

        /// <summary>A saved session of a player at that tutorial progress (and any other saved data), started to the menu.</summary>
        void Saved(int progress, JObject data = null)
        {
            data = data ?? new JObject();
            // Progress is stored as a string, and the tests compare it as one when reading it
            // back.
            data["PlayerTutorialProgress"] = progress.ToString();
            // The server file maps the login to the player's id, display name and saved data.
            File.WriteAllText(run.ServerFile, new JObject { [Login] = new JObject { ["PlayFabId"] = "7070707070707070", ["DisplayName"] = "Tester", ["Data"] = data } }.ToString());
            // Both files are written before Start, so the run finds the session and the device
            // prefs at launch.
            File.WriteAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"), new JObject { ["PlayFabDeviceId"] = "tutorial-tests", ["CurrentLoginSession"] = 1 }.ToString());
            run.Start();
            run.WaitForScreen("01_MainMenuScene");
        }

        JToken SavedData(string key)
        {
            // The file is read anew on each call, so it shows whatever the game has saved since.
            return JObject.Parse(File.ReadAllText(run.ServerFile))[Login]["Data"][key];
        }

        /// <summary>The battle button of the first arena at that saved progress, to the tutorial's prefab in the battle.</summary>
        void TutorialBattle(int progress)
        {
            Saved(progress);
            run.Click("BattleButton");
            run.WaitForScreen("10_BattleScreen");
            // Waits for the tutorial prefab itself, not just the screen, since its clips drive
            // every later step.
            run.WaitUntil(() => Object.FindObjectOfType<S_Tutorial>() != null, "the tutorial");
        }

        /// <summary>Frames until the tutorial's clip of that state has played to its end.</summary>
        void AfterClip(string state)
        {
            // normalizedTime counts plays of the clip, so 0.999 or more means it has played
            // through; the state name check keeps an earlier clip's end from matching.
            run.WaitUntil(() => { var info = Clips.GetCurrentAnimatorStateInfo(0); return info.IsName(state) && info.normalizedTime >= 0.999f; }, "the end of " + state);
        }

        static S_Tile TileAt(int x, int y)
        {
            // Every TileType but COUNT is searched; null when no tile sits at (x, y).
            foreach (TileType type in Enum.GetValues(typeof(TileType)))
                if (type != TileType.COUNT)
                    foreach (var tile in Grid.GetPiecesOfType(type))
                        if (tile.XInfo == x && tile.YInfo == y) return tile;
            return null;
        }

        /// <summary>The player's finger from one tile onto its neighbour, as OnMouse* deliver it.</summary>
        void Swipe(int x, int y, int toX, int toY)
        {
            Vector2 from = TileAt(x, y).transform.position, to = TileAt(toX, toY).transform.position;
            MouseEvents.Down(from);
            MouseEvents.Move(to);
            // The 0.05 s between move and release lets the move be seen over frames before the
            // finger lifts.
            run.Wait(0.05f);
            MouseEvents.Up(to);
        }

        /// <summary>A press and release at a world point (a tile, a platform), or at the screen's centre as a tap anywhere.</summary>
        static void Touch(Vector2 point)
        {
            MouseEvents.Down(point);
            // A step after the press and another after the release, so each reaches the game in
            // its own frame.
            Player.Step();
            MouseEvents.Up(point);
            Player.Step();
        }

        static GameObject SquarrelCard { get { return ((C_TowerControl_Player)Tower(0).towerControl).GetBattleCardByHeroId(HeroId.SQUARREL).gameObject; } }

        /// <summary>Squarrel's card, then the platform of that index.</summary>
        void PlaceSquarrel(int platform)
        {
            // The tutorial makes the card usable only in its placing phase; Click must also report
            // that it hit.
            run.WaitUntil(() => SquarrelCard.GetComponent<S_BattleCard>().CardInteractable, "Squarrel's card");
            Assert.True(Commands.Click(SquarrelCard));
            // Own platforms sit at x -5.5 and y = 2 - index: platform 0 at y 2, platform 2 at y 0,
            // platform 4 at y -2.
            Touch(new Vector2(-5.5f, 2 - platform));
        }

        void Cancel()
        {
            run.Click("TutorialCanceller");
        }

        /// <summary>The enemy's main core falls (as to the player's shots); the saved progress is then the next tutorial's.</summary>
        void WinAndAssertSavedProgress(int next)
        {
            // 1e6 damage to battery 2, the main core, ends the battle; 0.1 s gives the save time
            // to reach the server file.
            Tower(1).battleBatteries[2].TakeDamage(1e6);
            run.Wait(0.1f);
            Assert.Equal(next.ToString(), SavedData("PlayerTutorialProgress").ToString());
        }

        [Fact]
        public void TutorialZeroGuidesASwipeAndSquarrelOntoTheOpenPlatformThenTheWinSavesProgressAndTheMenuTutorialStarts()
        {
            TutorialBattle(0);
            AfterClip("Phase_1");
            Assert.Equal("Welcome to the arena! Your tower is on the left, the enemy's on the right. Tap to go on.", GameRun.TextAt("Txt_Center"));
            Cancel();
            AfterClip("Phase_2");
            Cancel();
            AfterClip("Phase_4");
            // In this phase only platform 2, the middle one, is open.
            Assert.Equal(new[] { false, false, true, false, false }, Tower(0).GetTowerPlatforms().Select(p => p.PlatformAvailable));
            // Tiles stay blocked while the guide runs and become pressable only in Phase_10.
            Assert.False(TileAt(0, 0).pressable);
            Swipe(7, 2, 8, 2);
            AfterClip("ShowQuickTips");
            Cancel();
            AfterClip("Phase_6");
            PlaceSquarrel(2);
            AfterClip("Phase_8");
            Assert.Equal(HeroId.SQUARREL, Tower(0).GetTowerUnitAtPlatform(2).heroId);
            Cancel();
            AfterClip("Phase_9");
            Cancel();
            AfterClip("Phase_10");
            Assert.True(TileAt(0, 0).pressable);

            // The win saves 1; once the chest tutorial starts in the menu, progress reads 2.
            WinAndAssertSavedProgress(1);
            run.WaitUntil(() => GameObject.Find("ConfirmButton") != null, "the result");
            run.Click("ConfirmButton");
            run.WaitForScreen("01_MainMenuScene");
            run.WaitUntil(() => Locator.TutorialUIManager.IsTutorialRunning, "the chest tutorial");
            Assert.Equal("2", SavedData("PlayerTutorialProgress").ToString());
            // The chest list is saved as a JSON string, so it is parsed again; the chest in slot 0
            // must come from DIMENSION_0.
            Assert.Equal((int)AreaId.DIMENSION_0, (int)JObject.Parse(SavedData("PlayerChestList").ToString())["allOwnedChest"].Single(c => (int)c["slotId"] == 0)["areaId"]);
        }

        [Fact]
        public void TutorialTwoGuidesTwoSwipesAndSquarrelAgainstTheEnemysThenWaitsForTheSpecial()
        {
            TutorialBattle(2);
            // A tap while the board still fills does not skip the first phase.
            run.WaitUntil(() => Grid != null && Grid.IsFilling, "the first fill");
            Cancel();
            AfterClip("Phase_1");
            Cancel();
            AfterClip("Phase_2");
            // The first swipe and its reverse, each guided by its own blackout clip.
            Swipe(5, 3, 5, 4);
            run.WaitUntil(() => Clips.GetCurrentAnimatorStateInfo(0).IsName("GridBlackout2"), "the second guide");
            Swipe(5, 4, 5, 3);
            run.WaitUntil(() => Tower(1).GetTowerUnitAtPlatform(2) != null, "the enemy's hero");
            PlaceSquarrel(2);
            AfterClip("Phase_5");
            Cancel();
            var squarrel = Tower(0).GetTowerUnitAtPlatform(2);
            // Bullets are fed only once Squarrel's beam-in immunity ends.
            run.WaitUntil(() => !squarrel.Immune, "Squarrel's beam");
            // Five batches of three attacker bullets are expected to fill Squarrel's special.
            for (int shot = 0; shot < 5; shot++) Tower(0).DistributeBullets(HeroType.HERO_TYPE_ATTACKER, 3);
            run.WaitUntil(() => squarrel.SpecialReady, "Squarrel's special");
            AfterClip("Phase_6");
            Cancel();
            // Platform 1 opens only after the special phase.
            Assert.True(Tower(0).GetTowerPlatforms()[1].PlatformAvailable);
            WinAndAssertSavedProgress(3);
        }

        [Fact]
        public void TutorialThreeMakesACrossTileOfFiveThenMatchesItAndStartsTheEnemyAndTheClock()
        {
            TutorialBattle(3);
            AfterClip("ShowQuickTips");
            Cancel();
            AfterClip("GridBlackout1");
            Swipe(5, 2, 6, 2);
            AfterClip("GridBlackout2");
            // The swipe is expected to make a cross tile at (6, 4); the next match clears it back
            // to NORMAL.
            Assert.Equal(TileType.CLEAR_LINE_CROSS, TileAt(6, 4).TypeInfo);
            Swipe(8, 5, 8, 4);
            AfterClip("Phase_4");
            Assert.Equal(TileType.NORMAL, TileAt(6, 4).TypeInfo);
            Cancel();
            AfterClip("Phase_5");
            Cancel();
            AfterClip("Phase_6");
            run.Wait(0.2f);
            Cancel();
            AfterClip("Phase_7");
            // A clock below 59 s shows it has started running.
            run.WaitUntil(() => Battle.gameTime < 59f, "the clock");
            WinAndAssertSavedProgress(4);
        }

        [Fact]
        public void TutorialFourMakesAColourTileOfFourAndItsTapClearsTheColourThenTheBattleStarts()
        {
            TutorialBattle(4);
            AfterClip("Phase_1");
            Cancel();
            run.Wait(0.1f);
            Swipe(5, 2, 6, 2);
            run.WaitUntil(() => Clips.GetCurrentAnimatorStateInfo(0).IsName("GridBlackout2"), "the colour tile's guide");
            var colourTile = TileAt(6, 3);
            Assert.Equal(TileType.CLEAR_COLOR, colourTile.TypeInfo);
            // Only the colour tile can be pressed while the guide shows; (1, 5) unblocks once the
            // battle starts.
            Assert.True(colourTile.pressable);
            Assert.False(TileAt(1, 5).pressable);
            Touch(colourTile.transform.position);
            run.WaitUntil(() => Battle.timeStarted, "the battle");
            Assert.True(TileAt(1, 5).pressable);
            WinAndAssertSavedProgress(5);
        }

        [Fact]
        public void TutorialFiveOpensOnlyTheTopPlatformForSquarrelThenTheEnemyAnswersAndALossMovesOnToo()
        {
            TutorialBattle(5);
            AfterClip("Phase_1");
            // Only the top platform is open for Squarrel.
            Assert.Equal(new[] { true, false, false, false, false }, Tower(0).GetTowerPlatforms().Select(p => p.PlatformAvailable));
            Cancel();
            PlaceSquarrel(0);
            run.WaitUntil(() => Battle.timeStarted, "the battle");
            Assert.Equal(HeroId.SQUARREL, Tower(0).GetTowerUnitAtPlatform(0).heroId);
            Assert.Equal(HeroId.SQUARREL, Tower(1).GetTowerUnitAtPlatform(2).heroId);
            // Once the battle starts, every own platform opens.
            Assert.All(Tower(0).GetTowerPlatforms(), p => Assert.True(p.PlatformAvailable));

            // A lost tutorial moves on too, also when the menu still holds the record of an earlier tutorial's win.
            C_GameManager.Instance.prevBattleRecord = new PrevBattleRecord { tags = new[] { new KeyTag { tagName = "tutorialEnd", tagValue = "4" } } };
            // Breaking the player's own main core loses the battle.
            Tower(0).battleBatteries[2].TakeDamage(1e6);
            run.WaitUntil(() => GameObject.Find("ConfirmButton") != null, "the result");
            run.Click("ConfirmButton");
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal(6, Data.TutorialProgress);
            Assert.Equal("6", SavedData("PlayerTutorialProgress").ToString());
        }

        [Fact]
        public void TutorialSixHandsABombThatKnocksOutTheEnemysWeakHeroThenTheBattleStarts()
        {
            TutorialBattle(6);
            run.WaitUntil(() => GameObject.Find("ConsSelection") != null && Clips.GetCurrentAnimatorStateInfo(0).IsName("Phase_1"), "the pick");
            // The enemy's batteries stay immune while the pick is shown.
            Assert.All(Tower(1).GetTowerBatteries(), b => Assert.True(b.immune));
            run.Click("ConsSelection");
            AfterClip("Phase_2");
            run.Click("ReadyButton");
            run.WaitUntil(() => Tower(1).GetTowerUnitAtPlatform(2) != null && !Tower(1).GetTowerUnitAtPlatform(2).Immune, "the enemy's hero");
            var card = Object.FindObjectOfType<S_ConCard_JollyBomb>().gameObject;
            // Dropped at the screen point of the enemy hero on platform 2; the bomb must knock it
            // out.
            PointerInput.Drag(card, card.transform.position, Camera.main.WorldToScreenPoint(Tower(1).GetTowerUnitAtPlatform(2).transform.position));
            run.WaitUntil(() => Battle.timeStarted, "the battle");
            Assert.Null(Tower(1).GetTowerUnitAtPlatform(2));
            Assert.All(Tower(1).GetTowerBatteries(), b => Assert.False(b.immune));
            WinAndAssertSavedProgress(7);
        }

        static void Tap()
        {
            Touch(Vector2.zero);
        }

        static JObject ChestEntry(ChestSlotId slot, AreaId area, string stamp)
        {
            // One chest entry as the save stores it: stamp, rarity, area and slot.
            return new JObject { ["timeStamp"] = stamp, ["chestRarity"] = (int)ChestRarity.COMMON, ["areaId"] = (int)area, ["slotId"] = (int)slot };
        }

        /// <summary>The menu after tutorial battle 0: the chest it gave in the first slot, free chests later.</summary>
        void AfterTheFirstBattle()
        {
            // Free and crown chests are stamped 11 hours ahead so none comes due during the test;
            // the tutorial's chest has an empty stamp.
            string later = DateTime.UtcNow.AddHours(11).ToString();
            var chests = new JArray(ChestEntry(ChestSlotId.CHEST_SLOT_FREECHEST, AreaId.AREA_FREECHEST, later), ChestEntry(ChestSlotId.CHEST_SLOT_FREECHEST2, AreaId.AREA_FREECHEST, later),
                ChestEntry(ChestSlotId.CHEST_SLOT_CROWNCHEST, AreaId.AREA_CROWCHEST, later), ChestEntry(ChestSlotId.CHEST_SLOT_NORMAL1, AreaId.DIMENSION_0, ""));
            // The chest list goes in as a JSON string inside the data, the same form test zero
            // parses back.
            Saved(1, new JObject { ["PlayerChestList"] = new JObject { ["allOwnedChest"] = chests }.ToString(Newtonsoft.Json.Formatting.None) });
            run.WaitUntil(() => Locator.TutorialUIManager.IsTutorialRunning, "the chest tutorial");
        }

        [Fact]
        public void TheChestTutorialStepsOnTapsAndTheChestsButtonsIgnoresTapsOnBlockedStepsAndSavesItsGems()
        {
            AfterTheFirstBattle();
            Assert.Equal("You won a chest! Tap to go on.", Step);
            Tap();
            Assert.Equal("Tap the chest.", Step);
            Tap();
            // A tap on a step that waits for the chest leaves the text unchanged.
            Assert.Equal("Tap the chest.", Step);
            run.Click("ChestSlot1");
            Assert.Equal("Tap Unlock to start opening it.", Step);
            run.Click("UnlockButton");
            Assert.Equal("Chests take a while to unlock.", Step);
            Tap();
            Assert.Equal("Here are some gems: use them to open the chest right now!", Step);
            run.Wait(0.1f);
            // The gem grant is checked both in the player data and in the server file once the 0.1
            // s wait is over.
            Assert.Equal(5018, Data.PlayerGems);
            Assert.Equal("5018", SavedData("PlayerGem").ToString());
            Tap();
            Assert.Equal("Tap the chest again.", Step);
            run.Click("ChestSlot1");
            Assert.Equal("Tap Open to open it with gems.", Step);
            run.Click("OpenButton");
            run.Wait(0.1f);
            Assert.False(Locator.TutorialUIManager.IsTutorialRunning);
            // After Open, the grey panel and the tutorial panel are gone and the deck panel's
            // raycaster takes input again.
            Assert.Null(GameObject.Find("RootUI/GreyPanel"));
            Assert.Null(GameObject.Find("TutorialPanel"));
            Assert.NotNull(GameObject.Find("P_OpenChest(Clone)"));
            Assert.True(Object.FindObjectOfType<DeckPanel>().GetComponent<GraphicRaycaster>().enabled);
            Assert.Equal("2", SavedData("PlayerTutorialProgress").ToString());
        }

        [Fact]
        public void EachNextStepShowsTheFollowingStepTheLastEndsTheTutorialAndAReplayGrantsNoMoreGems()
        {
            Saved(2);
            Assert.False(Locator.TutorialUIManager.IsTutorialRunning);
            for (int replay = 0; replay < 2; replay++)
            {
                // The tutorial is replayed twice from progress 2, where it does not start by
                // itself.
                GameLogic.Instance.StartMainMenuTutorial(1);
                run.WaitUntil(() => Locator.TutorialUIManager.IsTutorialRunning, "the tutorial");
                Assert.Equal("You won a chest! Tap to go on.", Step);
                // Four OnNextStep events move from the first step to the fifth, the gem step.
                for (int step = 1; step <= 4; step++) EventDispatcher.TriggerEvent(TutorialEvent.OnNextStep);
                Assert.Equal("Here are some gems: use them to open the chest right now!", Step);
                // Three more end the tutorial.
                for (int step = 5; step <= 7; step++) EventDispatcher.TriggerEvent(TutorialEvent.OnNextStep);
                Assert.False(Locator.TutorialUIManager.IsTutorialRunning);
                run.Wait(0.1f);
                // The gem total is the same after both replays, so a replay grants no more gems.
                Assert.Equal(5018, Data.PlayerGems);
                Assert.Equal("5018", SavedData("PlayerGem").ToString());
            }
        }

        [Fact]
        public void TheTutorialAfterTheBattlesUpgradesSquarrelFromTheDeckAndLeadsBackToBattle()
        {
            Saved(6, new JObject { ["PlayerGold"] = "20" });
            var gm = C_GameManager.Instance;
            // A record of tutorial 6's end, read when the menu loads, starts the deck tutorial.
            gm.prevBattleRecord = new PrevBattleRecord { tags = new[] { new KeyTag { tagName = "tutorialEnd", tagValue = "6" } } };
            // Reloads the menu through the game manager's scene switch with a fake load, as if
            // coming back from the battle.
            gm.StartCoroutine(gm.SwitchScene("01_MainMenuScene", new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f), gm.FakeLoad()));
            run.Wait(0.1f);
            run.WaitForScreen("01_MainMenuScene");
            run.WaitUntil(() => Locator.TutorialUIManager.IsTutorialRunning, "the deck tutorial");
            // Progress 7 is saved as soon as the deck tutorial starts.
            Assert.Equal("7", SavedData("PlayerTutorialProgress").ToString());
            Tap();
            Assert.Equal("Tap Deck.", Step);
            run.Click("DeckButton");
            Assert.Equal("Tap Squarrel.", Step);
            var squarrel = Object.FindObjectsOfType<CurrentCardPrefab>().Single(c => c.thisSavedInfo.heroId == HeroId.SQUARREL);
            Assert.True(Commands.Click(squarrel.gameObject));
            Assert.Equal("Tap Info.", Step);
            Assert.True(Commands.Click(squarrel.transform.Find("Buttons/InfoButton").gameObject));
            Assert.Equal("Squarrel has enough cards: tap Upgrade!", Step);
            run.Click("UpgradeButton");
            Assert.Equal("Stronger already! Close the panel.", Step);
            run.Click("HeroDetailPanel/Panel/XButton");
            Assert.Equal("Now back to battle!", Step);
            run.Click("PVPButton");
            Assert.False(Locator.TutorialUIManager.IsTutorialRunning);
            run.Wait(0.1f);
            // The upgrade takes 8 gold: 20 down to 12.
            Assert.Equal(12, Data.PlayerGold);
            Assert.Contains("\"heroLevel\":2", SavedData("PlayerAllHeroCards").ToString());
        }

        [Fact]
        public void TheFirstArenasBattleButtonLoadsTheBoardOfTheProgressAndTheBoardItsTutorial()
        {
            Saved(0);
            var gm = C_GameManager.Instance;
            // Progress 1 is skipped; the other values each go through the battle button.
            foreach (int progress in new[] { 0, 2, 3, 4, 5, 6, 7 })
            {
                Data.TutorialProgress = progress;
                run.Click("BattleButton");
                // Math.Min caps the tag at 6, so progress 7 still loads board 6.
                Assert.Equal(Math.Min(progress, 6).ToString(), gm.battleBoard.GetTagValue("tutorial"));
                // Stops the search so no battle loads, and the button is made clickable again for
                // the next progress.
                gm.StopCoroutine(gm.searchGameRoutine);
                GameRun.Find("BattleButton").GetComponent<Button>().interactable = true;
            }
            // The last click keeps progress 7, so tutorial 6's prefab loads, with exactly one
            // C_Tutorial.
            run.Click("BattleButton");
            run.WaitForScreen("10_BattleScreen");
            run.WaitUntil(() => Object.FindObjectOfType<S_Tutorial_Six>() != null, "tutorial 6's prefab");
            Assert.Single(Object.FindObjectsOfType<C_Tutorial>());
        }
    }
}
