/*
 * Drives the game through its matchmaking paths against a server file on disk and the scene
 * objects the game builds. Most tests call Veteran to write a saved account and device preferences
 * and start the game into the menu. They then tap through the PVP page and read the outcome from
 * live objects, the run's log and the server file, which is read again on every access. xUnit
 * makes a new class instance for each test, so each test gets a fresh GameRun that is disposed
 * when the test ends. Two tests call the AI trophy formula and the network serializer directly and
 * never start the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Matchmaking from the PVP page on the Photon stand-in (no other player ever comes): the search, its
    /// cancel, the penalty for a battle left unfinished, and the consumable payloads of the network battle.
    /// </summary>
    public class MatchmakingTests : IDisposable
    {
        /// <summary>
        /// Key of the only account in the server file: Veteran writes the account under it, and
        /// Account reads it back under it.
        /// </summary>
        const string Login = "custom:matchmaking-tests";
        readonly GameRun run = new GameRun();

        public void Dispose()
        {
            run.Dispose();
        }

        /// <summary>
        /// Evaluated on every access instead of being cached, so reads after a Restart see whatever
        /// instance the manager holds at that point.
        /// </summary>
        static D_PlayerData Data { get { return C_PlayerManager.Instance.playerData; } }

        /// <summary>A saved player whose tutorials are done, with 3000 trophies (the last arena), in the menu.</summary>
        void Veteran()
        {
            // Tutorial progress is stored as a string, like the IsGameFinished value the penalty
            // test reads back from the same Data object.
            var data = new JObject { ["PlayerTutorialProgress"] = "7" };
            File.WriteAllText(run.ServerFile, new JObject { [Login] = new JObject { ["PlayFabId"] = "AA11AA11AA11AA11", ["DisplayName"] = "Tester", ["Data"] = data } }.ToString());
            // A device id with CurrentLoginSession 1 is all the start gets before the menu
            // appears, since no login button is clicked before WaitForScreen.
            File.WriteAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"), new JObject { ["PlayFabDeviceId"] = "matchmaking-tests", ["CurrentLoginSession"] = 1 }.ToString());
            run.Start();
            run.WaitForScreen("01_MainMenuScene");
        }

        /// <summary>
        /// Parses the file again on each access, so it shows what the game last wrote rather than a
        /// snapshot.
        /// </summary>
        JToken Account { get { return JObject.Parse(File.ReadAllText(run.ServerFile))[Login]; } }

        /// <summary>
        /// transform.Find reaches the panel even while it is inactive, which GameObject.Find would
        /// not, and activeSelf then says whether it is shown.
        /// </summary>
        static bool LastGamePanelShown { get { return GameObject.Find("MatchmakingManager").transform.Find("LastGameDisconnectPanel").gameObject.activeSelf; } }

        /// <summary>The search time is set shorter than the server takes to put the player in a room (as the
        /// scene could set it): the search's end must not start a new one.</summary>
        [Fact]
        public void TheLastArenasSearchShowsItsNeighboursAndAHintThenAnAiOfNearTrophiesFightsWithNoReconnect()
        {
            Veteran();
            int trophies = Data.PlayerTrophies;
            // Set once the menu is up and before BattleButton starts the search.
            Scenes.Set(Object.FindObjectOfType<MatchmakingManager>(), "timeoutDuration", 0.02f);

            run.Click("BattleButton");
            var panel = Object.FindObjectOfType<MatchmakingPanel>();
            // At 3000 trophies the last arena sits in the middle, DIMENSION_2 on the left and
            // DIMENSION_0 on the right, as these asserts expect.
            Assert.Same(D_AllStaticDatas.GetAreaInfo(AreaId.DIMENSION_3).areaSprite, panel.middleImg.sprite);
            Assert.Same(D_AllStaticDatas.GetAreaInfo(AreaId.DIMENSION_2).areaSprite, panel.leftImg.sprite);
            Assert.Same(D_AllStaticDatas.GetAreaInfo(AreaId.DIMENSION_0).areaSprite, panel.rightImg.sprite);
            Assert.Equal("Moon Base", panel.areaName.text);
            // The shown hint only has to be one of the static match-making hint strings; which one
            // is not fixed.
            Assert.Contains(GameRun.TextAt("MatchmakingPanel/Hint/Text"), D_AllStaticDatas.GetMatchMakeHints().Select(h => h.hintString));

            // No second player ever joins, so reaching the battle screen means an AI took the
            // other seat.
            run.WaitUntil(() => run.Scene == "10_BattleScreen", "the battle");
            var opponent = C_GameManager.Instance.battleBoard.players[1];
            Assert.Equal(ControlPanelType.AI, opponent.controlType);
            // Within 50 either way of the player's trophies: at 3000 that is 2950 to 3050, both
            // ends allowed.
            Assert.InRange(opponent.playerTrophy, trophies - 50, trophies + 50);
            // Three seconds leave room for a reconnect to happen; exactly one OnConnectedToMaster
            // in the log shows that the search's end started none.
            run.Wait(3);
            Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
            Assert.Single(Regex.Matches(run.Log.ToString(), "OnConnectedToMaster"));
        }

        [Fact]
        public void ACancelBeforeTheConnectionStopsTheSearchForGoodAndTheBattleButtonSearchesAgain()
        {
            Veteran();
            var battleButton = GameRun.Find("BattleButton");

            // Both clicks are made with no frame stepped between them, so the cancel lands before
            // any connection completes.
            PointerInput.Click(battleButton);
            PointerInput.Click(GameRun.Find("MatchmakingPanel/CancelButton"));
            // Twelve seconds would leave room for a late connection or the search's end to reach
            // the log.
            run.Wait(12);
            Assert.Equal("01_MainMenuScene", run.Scene);
            Assert.Null(Object.FindObjectOfType<MatchmakingPanel>());
            Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
            Assert.DoesNotContain("OnConnectedToMaster", run.Log.ToString());
            Assert.DoesNotContain("match making end", run.Log.ToString());
            Assert.True(battleButton.GetComponent<Button>().interactable);

            // The same button must start a fresh search afterwards, and that search is logged.
            run.Click("BattleButton");
            Assert.NotNull(Object.FindObjectOfType<MatchmakingPanel>());
            Assert.Contains("Find match on random", run.Log.ToString());
        }

        [Fact]
        public void ABattleLeftUnfinishedCostsTheDeductedTrophiesOnceAtTheNextStartTellsTheServerAndShowsThePanel()
        {
            Veteran();
            // The expected trophies after the penalty come from the manager's own deduction
            // amount, not from a fixed number.
            int left = Data.PlayerTrophies - Object.FindObjectOfType<MatchmakingManager>().trophyDeductAmount;
            Assert.False(LastGamePanelShown);
            run.Click("BattleButton");
            // GameFinished drops to 0 once the battle starts, and the short wait before Restart
            // leaves the battle running and unfinished.
            run.WaitUntil(() => Data.GameFinished == 0, "the battle start");
            run.Wait(0.1f);

            // Restarting mid-battle is how this test leaves the battle unfinished.
            run.Restart();
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal(left, Data.PlayerTrophies);
            Assert.Equal(left.ToString(), GameRun.TextAt("PVPPanel/ProfileButton/TrophyBG/Text"));
            Assert.True(LastGamePanelShown);
            // The server must hold the lowered trophies and IsGameFinished set back to "1", which
            // marks the penalty as already charged.
            Assert.Equal(left, (int)Account["Statistics"]["Trophy"]);
            Assert.Equal("1", (string)Account["Data"]["IsGameFinished"]);

            // A second start must neither deduct again nor show the panel, so the penalty is
            // charged once.
            run.Restart();
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal(left, Data.PlayerTrophies);
            Assert.False(LastGamePanelShown);
        }

        [Fact]
        public void TheAiOpponentsTrophiesAreThePlayersWithinTheRangeBothEndsIncluded()
        {
            // 2000 draws over the 101 values from 950 to 1050. The test expects both ends to
            // appear, which shows that both are included.
            var drawn = Enumerable.Range(0, 2000).Select(_ => G_FormulaOne.GetAiTrophyValue(1000, 50)).ToList();
            Assert.Equal(950, drawn.Min());
            Assert.Equal(1050, drawn.Max());
        }

        [Fact]
        public void TheConsumableArgumentsSentToTheOtherPlayerReadBackAsSent()
        {
            // Sends an object array through the helper and back, then casts its single element to
            // the sent type.
            var calling = (CallingCardInitInfo)NetworkHelper.Deserialize<object[]>(NetworkHelper.Serialize(new object[] { new CallingCardInitInfo { unitType = CallingUnitType.ROBOMAN_HEAVY } }))[0];
            Assert.Equal(CallingUnitType.ROBOMAN_HEAVY, calling.unitType);

            // The lists and arrays are compared by their contents after the round trip.
            var sent = new UndyingHeroInitInfo { platformId = 3, allHeroesInHand = new List<HeroId> { HeroId.SQUARREL, HeroId.PENGUINATOR }, heroId = new[] { 1, 0 }, heroLevel = new[] { 4, 6 } };
            var undying = (UndyingHeroInitInfo)NetworkHelper.Deserialize<object[]>(NetworkHelper.Serialize(new object[] { sent }))[0];
            Assert.Equal(3, undying.platformId);
            Assert.Equal(sent.allHeroesInHand, undying.allHeroesInHand);
            Assert.Equal(sent.heroId, undying.heroId);
            Assert.Equal(sent.heroLevel, undying.heroLevel);

            // An empty array must also come back empty.
            Assert.Empty(NetworkHelper.Deserialize<object[]>(NetworkHelper.Serialize(new object[0])));
        }
    }
}
