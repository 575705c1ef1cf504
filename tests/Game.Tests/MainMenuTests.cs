/*
 * Loads the main menu scene for a saved player and checks its top bar, and that going back to it
 * does not duplicate GameLogic's managers. The constructor gives each test a fresh engine and temp
 * data folder. LogIn builds the persistent managers and loads the saved player, then OpenMainMenu
 * loads the scene and steps frames until the shop has content. Console output is captured in log
 * so that logged errors or exceptions fail the tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 01_MainMenuScene as the host builds it: the main menu opens after a (test mode) login and shows the
    /// player's gold, gems and level; a return to it keeps GameLogic's managers.
    /// </summary>
    public class MainMenuTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put the console back after log captured it.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly StringWriter log = new StringWriter();

        public MainMenuTests()
        {
            Player.Reset();
            // A new data folder per test, with PlayerPrefs reloaded from it, so no saved data
            // carries over between tests.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("mainmenu").FullName);
            PlayerPrefs.Reload();
            Console.SetOut(log);
            Scenes.Register(true);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Player.Reset();
        }

        [Fact]
        public void MainMenuOpensAfterLoginAndShowsThePlayersGoldGemsAndLevel()
        {
            // Set before LogIn so LoadPlayerDataLocally reads them.
            PlayerPrefs.SetInt("PlayerGold", 1234);
            PlayerPrefs.SetInt("PlayerGem", 56);
            PlayerPrefs.SetInt("PlayerExp", 100);
            LogIn();

            OpenMainMenu();

            Assert.Equal("1234", TextAt("MainMenuPanel/TopPanel/GoldTab/Text"));
            Assert.Equal("56", TextAt("MainMenuPanel/TopPanel/GemTab/Text"));
            // 100 experience shows as level 3.
            Assert.Equal("3", TextAt("MainMenuPanel/TopPanel/EXPBar/CorePart/Text"));
            Assert.DoesNotContain("Error", log.ToString());
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void ReturningToTheMainMenuKeepsGameLogicsManagers()
        {
            LogIn();
            OpenMainMenu();
            // References taken after the first load, to compare after the second.
            var uiManager = Locator.UIManager;
            var coroutines = Locator.CoroutineController;
            var audio = Locator.AudioManager;
            // Counted so that a second load that adds AudioSources to GameLogic fails the test.
            int audioSources = GameObject.Find("GameLogic").GetComponents<AudioSource>().Length;

            OpenMainMenu();

            Assert.Same(uiManager, Locator.UIManager);
            Assert.Same(coroutines, Locator.CoroutineController);
            Assert.True(Locator.CoroutineController != null);
            Assert.Same(audio, Locator.AudioManager);
            // Reloading the scene still leaves a single GameLogic.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GameLogic>());
            Assert.Equal(audioSources, GameObject.Find("GameLogic").GetComponents<AudioSource>().Length);
            Assert.Equal(C_PlayerManager.Instance.playerData.PlayerGold.ToString(), TextAt("MainMenuPanel/TopPanel/GoldTab/Text"));
            Assert.DoesNotContain("Error", log.ToString());
        }

        /// <summary>The launcher's persistent managers in test mode, and the login's loading of the saved player.</summary>
        static void LogIn()
        {
            // Builds a scene holding only the launcher's persistent managers, with PlayFab in test
            // mode.
            Player.Build(() =>
            {
                var managers = Scenes.Root("Managers");
                Scenes.Add<C_GameManager>(managers);
                Scenes.Add<C_PlayerManager>(managers);
                Scenes.Add<C_PlayFabManager>(managers, ("testMode", true));
                Scenes.Add<ServerTimeGetter>(managers, ("TIME_URL", "http://127.0.0.1:9/"));
                Scenes.Add<C_LocalizationManager>(managers);
            });
            // One frame runs before the managers' Instance properties are used.
            Player.Step();
            // InitPlayer runs before LoadPlayerDataLocally, which reads the saved PlayerPrefs.
            C_PlayerManager.Instance.InitPlayer();
            C_PlayerManager.Instance.LoadPlayerDataLocally();
        }

        /// <summary>Loads the main menu and runs frames until its controllers are set up (the server time
        /// request answers in real time), then one more second.</summary>
        static void OpenMainMenu()
        {
            SceneManager.LoadScene("01_MainMenuScene");
            var clock = Stopwatch.StartNew();
            // The loop steps at least once and gives up after 20 real seconds, after which the
            // assert fails with its message.
            do Player.Step();
            while (!ShopBuilt() && clock.Elapsed < TimeSpan.FromSeconds(20));
            Assert.True(ShopBuilt(), "the main menu's controllers did not finish");
            // One more second of game time once the shop is built.
            Player.Run(1);
        }

        static bool ShopBuilt()
        {
            // A shop content with at least one child is taken as the sign that the controllers
            // finished.
            var content = GameObject.Find("ShopPanel/ScrollRect/Content");
            return content != null && content.transform.childCount > 0;
        }

        static string TextAt(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }
    }
}
