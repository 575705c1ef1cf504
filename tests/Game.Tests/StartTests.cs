/*
 * Drives the game's start through a GameRun harness and checks what the player ends up with: the
 * screen shown, the player data, the saved PlayerPrefs, the on-screen text and the log. Each test
 * gets its own GameRun, waits for a named screen, clicks and types by object path, and can Restart
 * the run to simulate a later launch. The tests expect PlayerPrefs and the server file at
 * run.ServerFile to survive a Restart, so a save must have time to finish before the restart.
 * Saves go through C_PlayerManager.Instance, and results are read back from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start as the host joins it: launcher, login, name, the saved session, test mode, and the
    /// server's refusals; and the rules these rest on.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so every test starts on a fresh
        /// GameRun, and Dispose tears it down afterwards.
        /// </summary>
        readonly GameRun run = new GameRun();

        public void Dispose()
        {
            run.Dispose();
        }

        /// <summary>
        /// Read through the singleton on every access, so the value comes from the latest login and
        /// not from an object held over a Restart.
        /// </summary>
        static D_PlayerData PlayerData { get { return C_PlayerManager.Instance.playerData; } }

        [Fact]
        public void FirstStartWithoutSessionSyncsTimeOnTheLocalClockAndOpensTheLoginScreen()
        {
            run.WaitForScreen("LoginScreen");

            Assert.False(ServerTimeGetter.singleton.serverTimeReceived);
            // The server time was never received, so the time must come from the local clock; a
            // tolerance of one minute absorbs the test's own running time.
            Assert.True(Math.Abs((ServerTimeGetter.singleton.GetCurrentDateTime() - DateTime.UtcNow).TotalMinutes) < 1);
            Assert.True(GameRun.Find("GuestLoginButton").activeInHierarchy);
            Assert.Equal("Google Play", GameRun.TextAt("SocialLoginButton/Text"));
        }

        [Fact]
        public void GuestLoginOfANewPlayerAsksForTheNameThenOpensTheMainMenuWithThePlayersData()
        {
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");

            Assert.Equal("Alice", PlayerData.PlayerName);
            // A guest login stores session type 1; the Google Play test below expects 0 for a
            // social login.
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentLoginSession"));
            Assert.Equal(PlayerData.PlayerGold.ToString(), GameRun.TextAt("MainMenuPanel/TopPanel/GoldTab/Text"));
            Assert.Equal(PlayerData.PlayerGems.ToString(), GameRun.TextAt("MainMenuPanel/TopPanel/GemTab/Text"));
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        [Fact]
        public void StartingAgainLogsTheSamePlayerInWithTheSameData()
        {
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");
            PlayerData.PlayerGold = 777;
            // The wait gives this save time to reach the server file before Restart reads it back;
            // the test expects 777 in both the data and the gold label.
            C_PlayerManager.Instance.SaveGoldAndGem(true);
            run.Wait(0.1f);

            run.Restart();
            run.WaitForScreen("01_MainMenuScene");

            Assert.Equal("Alice", PlayerData.PlayerName);
            Assert.Equal(777, PlayerData.PlayerGold);
            Assert.Equal("777", GameRun.TextAt("MainMenuPanel/TopPanel/GoldTab/Text"));
        }

        [Fact]
        public void GooglePlayLoginSignsInThroughGooglePlayAndSavesTheSocialSession()
        {
            run.WaitForScreen("LoginScreen");
            run.Click("SocialLoginButton");
            run.WaitUntil(() => GameObject.Find("InputName") != null, "the name input");
            run.Type("NameInput", "Gwen");
            run.Click("InputName/OKButton");
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentLoginSession"));

            run.Restart();
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal("Gwen", PlayerData.PlayerName);
        }

        [Fact]
        public void TestModeLogsInWithoutTheServerWithTheDataInPlayerPrefs()
        {
            // The class's own run is disposed first, so only the test-mode run is live while this
            // test runs.
            run.Dispose();
            using (var offline = new GameRun(testMode: true))
            {
                // Set before the login completes, so the offline login has this value to read.
                PlayerPrefs.SetInt("PlayerGold", 1234);
                offline.WaitForScreen("LoginScreen");
                offline.Click("GuestLoginButton");
                offline.WaitForScreen("01_MainMenuScene");

                Assert.Equal(1234, PlayerData.PlayerGold);
                // No server file is created, which shows that the login never touched the server.
                Assert.False(File.Exists(offline.ServerFile));
            }
        }

        [Fact]
        public void ATakenOrEmptyNameShowsUpdateNameFailedAndKeepsTheNameInput()
        {
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");
            PlayerPrefs.DeleteAll(); // another device: a new guest on the same server

            run.Restart();
            // A lowercase "alice" is refused as taken, so the expected check treats names that
            // differ only in case as the same name.
            run.NewGuest("alice");
            run.Wait(0.1f);

            Assert.Equal("Update name failed: Name not available", GameRun.TextAt("P_PopUpMessage/Content"));
            run.Click("P_PopUpMessage/OKButton");
            // An empty name breaks the length rule of 3 to 25 characters and gives the second
            // message.
            run.Type("NameInput", "");
            run.Click("InputName/OKButton");
            run.Wait(0.1f);
            Assert.Equal("Update name failed: The display name must be 3 to 25 characters long", GameRun.TextAt("P_PopUpMessage/Content"));
            run.Click("P_PopUpMessage/OKButton");
            // After each refusal the name input stays active, so the player can try again without
            // logging in anew.
            Assert.True(GameRun.Find("NameInput").activeInHierarchy);
            run.Type("NameInput", "Bob");
            run.Click("InputName/OKButton");
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal("Bob", PlayerData.PlayerName);
        }

        [Fact]
        public void ASaveTheServerCannotStoreShowsDisconnectedAndOkLogsInAgainFromTheLauncher()
        {
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");
            File.Delete(run.ServerFile);
            Directory.CreateDirectory(run.ServerFile); // the server's file cannot be written

            C_PlayerManager.Instance.SaveCurrentDeck(true);
            run.Wait(0.1f);
            Assert.Equal("You've been disconnected!", GameRun.TextAt("P_PopUpMessage/Content"));

            // The directory is removed before OK is clicked, so the login that the launcher starts
            // again can use the server file.
            Directory.Delete(run.ServerFile);
            run.Click("P_PopUpMessage/OKButton");
            Assert.Equal("00_Launcher", run.Scene);
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal("Alice", PlayerData.PlayerName);
        }

        [Fact]
        public void ALoginLoadsEveryKeyTheSavesWrite()
        {
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");
            var manager = C_PlayerManager.Instance;
            var data = PlayerData;
            // A distinct value is set for each saved key, so a key that is not loaded back shows
            // up as a mismatch.
            data.PlayerGold = 4321;
            data.PlayerGems = 99;
            data.PlayerExperience = 100;
            data.PlayerHighestTrophy = 3500;
            data.PlayerTrophies = 3210;
            data.TutorialProgress = 5;
            data.GameFinished = 0;
            data.CrownChestData.crownCounter = 7;
            data.PlayerAddInfo.totalWins = 12;
            data.CurrentDeck.currentDeckHeroes = new List<HeroId> { HeroId.SQUARREL, HeroId.COMBATWOMBAT };
            manager.AddCardToCollection(HeroId.COMBATWOMBAT, 3);
            data.ChestOwned.allOwnedChest[0].timeStamp = "1/1/2030 00:00:00";
            data.ShopHeroesData.heroesForSale[0].cardRemaining = 3;
            data.PlayerConsumables.consumablesList[0].consumableAmount = 6;
            // Each save method is called once, so every group of keys reaches the server file
            // before the wait and the restart.
            manager.SaveChestRewards(false, null, null);
            manager.SaveCurrentDeck(false);
            manager.SaveHeroCard();
            manager.SaveWinResult(false);
            manager.SaveShopHeroCard();
            manager.SaveTutorialProgress(false);
            run.Wait(0.1f);

            run.Restart();
            run.WaitUntil(() => C_PlayerManager.Instance.playerData != null, "the login"); // before the main menu plays on

            data = PlayerData;
            // The nine plain numbers are compared as a single array, in the same order as the
            // values set above.
            Assert.Equal(new[] { 4321, 99, 100, 3500, 3210, 5, 0, 7, 12 }, new[] {
                data.PlayerGold, data.PlayerGems, data.PlayerExperience, data.PlayerHighestTrophy, data.PlayerTrophies,
                data.TutorialProgress, data.GameFinished, data.CrownChestData.crownCounter, data.PlayerAddInfo.totalWins });
            Assert.Equal(new[] { HeroId.SQUARREL, HeroId.COMBATWOMBAT }, data.CurrentDeck.currentDeckHeroes);
            Assert.Equal(3, data.GetHeroDataByHeroId(HeroId.COMBATWOMBAT).heroCardCount);
            Assert.Equal("1/1/2030 00:00:00", data.ChestOwned.allOwnedChest[0].timeStamp);
            Assert.Equal(3, data.ShopHeroesData.heroesForSale[0].cardRemaining);
            Assert.Equal(6, data.PlayerConsumables.consumablesList[0].consumableAmount);
            // A save that failed would have shown the disconnect message, so its absence from the
            // log shows that every save was stored.
            Assert.DoesNotContain("disconnected", run.Log.ToString());
        }

        [Fact]
        public void APlayerWhoNeverPickedANameIsAskedAgainOnTheNextLogin()
        {
            run.WaitForScreen("LoginScreen");
            run.Click("GuestLoginButton");
            // The name input is reached but never submitted, so no name is saved and the next
            // login must ask again.
            run.WaitUntil(() => GameObject.Find("InputName") != null, "the name input");

            run.Restart();
            run.WaitForScreen("LoginScreen");
            run.Click("GuestLoginButton");
            run.WaitUntil(() => GameObject.Find("InputName") != null, "the name input on the second login");
        }

        [Fact]
        public void AnUnknownSavedSessionTypeGoesToTheLoginScreen()
        {
            // 7 is not a known session type, so the start must fall back to the login screen
            // without loading player data.
            PlayerPrefs.SetInt("CurrentLoginSession", 7);
            run.Restart();

            run.WaitForScreen("LoginScreen");
            Assert.Null(C_PlayerManager.Instance.playerData);
        }

        [Fact]
        public void ASceneSwitchRunsThePreloadsInOrderThenInitializesTheScreenUnderTheTransitionAndTellsItReadyAfterTheFadeOut()
        {
            var steps = new List<string>();
            // The builder makes a scene whose root carries an OrderScreen, with an empty
            // controller array and the shared steps list put into its fields.
            SceneManager.RegisterBuilder("OrderTest", () => Scenes.Add<OrderScreen>(Scenes.Root("ScreenManager", "ScreenManager"),
                ("gameControllers", new C_GameController[0]), ("steps", steps)));
            run.WaitForScreen("LoginScreen");
            // A 1-second image fade covers the switch, and the two preload coroutines are passed
            // in the order they are expected to run.
            C_GameManager.Instance.StartCoroutine(C_GameManager.Instance.SwitchScene("OrderTest",
                new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f), Step(steps, "first"), Step(steps, "second")));

            run.WaitForScreen("OrderTest");

            // The expected order is: both preloads first, then initialization while the image
            // still covers the screen, then the ready call after the fade has cleared.
            Assert.Equal(new[] { "first", "second", "initialize under the transition", "ready after its fade-out" }, steps);
        }

        static IEnumerator Step(List<string> steps, string name)
        {
            // Yielding once means each step ends on a later frame, so "second" comes after "first"
            // only if the switch waits for each preload in turn.
            yield return null;
            steps.Add(name);
        }

        /// <summary>
        /// Records at each screen callback whether the loading transition was covering the screen
        /// at that moment.
        /// </summary>
        class OrderScreen : C_ScreenManager
        {
            List<string> steps;

            public override IEnumerator InitializeScreen()
            {
                // Records the state before the base initialization runs, so the entry reflects
                // when the callback started.
                steps.Add(Covered() ? "initialize under the transition" : "initialize uncovered");
                yield return base.InitializeScreen();
            }

            public override void OnScreenReady()
            {
                steps.Add(Covered() ? "ready under the transition" : "ready after its fade-out");
            }

            static bool Covered()
            {
                var transition = C_GameManager.Instance.loadingTransition;
                // The screen counts as covered while the first loading image is still visible;
                // after the fade-out its alpha is 0, which reads as uncovered.
                return transition != null && transition.loadingImages[0].color.a > 0;
            }
        }
    }
}
