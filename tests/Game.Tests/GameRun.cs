using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The game started from 00_Launcher for a test, as the host starts it, in a fresh data folder
    /// (PlayerPrefs and the game server's file); Click, Type and Find as the command script does them.
    /// The game's Debug output is kept in Log.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly bool testMode;

        public readonly StringWriter Log = new StringWriter();
        public readonly string DataFolder = Directory.CreateTempSubdirectory("game-run").FullName;

        public GameRun(bool testMode = false)
        {
            this.testMode = testMode;
            UnityEngine.Random.InitState(1); // the same boards and draws on every run
            Console.SetOut(Log);
            Start();
        }

        public string Scene { get { return SceneManager.GetActiveScene().name; } }

        public string ServerFile { get { return Path.Combine(DataFolder, "playfab-server.json"); } }

        /// <summary>A start of the game: the engine and the statics its managers leave behind are cleared first.</summary>
        public void Start()
        {
            Player.Reset();
            Locator.CoroutineController = null;
            Locator.AudioManager = null;
            Locator.UIManager = null;
            Locator.TutorialUIManager = null;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataFolder);
            PlayerPrefs.Reload();
            Scenes.Register(testMode);
            SceneManager.LoadScene("00_Launcher");
            Player.Step();
        }

        /// <summary>Quits (PlayerPrefs are saved) and starts again with the same data folder.</summary>
        public void Restart()
        {
            Player.Quit();
            Start();
        }

        public static GameObject Find(string path)
        {
            return Commands.Find(path);
        }

        public static string TextAt(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        public void Click(string path)
        {
            if (!Commands.Click(Find(path))) throw new InvalidOperationException("nothing at " + path + " takes a click");
        }

        public void Type(string path, string text)
        {
            var field = Find(path).GetComponent<InputField>();
            field.text = text;
            field.onEndEdit.Invoke(text);
            Player.Step();
        }

        /// <summary>Frames for that much game time.</summary>
        public void Wait(float seconds)
        {
            Player.Run(seconds);
        }

        /// <summary>Frames until the condition holds; while one of the game's web requests is out (they
        /// answer in real time) each frame takes at least a millisecond, as the host's wait does; the wait
        /// fails after 30 real seconds.</summary>
        public void WaitUntil(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(30)) throw new TimeoutException("waited in vain for " + what + "\n" + Log);
                Player.Step();
                if (WWW.InFlight > 0) Thread.Sleep(1);
            }
        }

        /// <summary>Until the scene is loaded and its screen is ready (the loading transition is gone).</summary>
        public void WaitForScreen(string scene)
        {
            WaitUntil(() => Scene == scene && C_GameManager.Instance != null && C_GameManager.Instance.loadingTransition == null, scene);
            Player.Step();
        }

        /// <summary>A new player from the login screen: guest login and the name.</summary>
        public void NewGuest(string name)
        {
            WaitForScreen("LoginScreen");
            Click("GuestLoginButton");
            WaitUntil(() => GameObject.Find("InputName") != null, "the name input");
            Type("NameInput", name);
            Click("InputName/OKButton");
        }

        /// <summary>A new player's battle against an AI of the lowest tier, the board built as the PVP page
        /// builds it when no opponent is found, of that length; returns once the consumable pick shows.</summary>
        public void LoadAiBattle(DeckInfo deck, List<ConsumablesInfo> consumables, float gameTime = 180f)
        {
            NewGuest("Tester");
            WaitForScreen("01_MainMenuScene");
            var gm = C_GameManager.Instance;
            var data = C_PlayerManager.Instance.playerData;
            var ai = D_AllStaticDatas.GetRandomAiProfile(0);
            gm.battleBoard = gm.GenerateBattleBoard(AreaId.DIMENSION_1, deck, consumables, C_PlayerManager.Instance.PlayerLevel,
                data.PlayerTrophies, data.PlayerName, ai.aiDeck, null, ai.aiLevel, data.PlayerTrophies, "Bot",
                new BattleReward { coinGain = 7, trophyGain = 20, chestRarity = ChestRarity.COMMON }, new BattlePenalty { trophyLoss = 15 }, ai);
            gm.battleBoard.gameTime = gameTime;
            gm.StartCoroutine(gm.SwitchScene(GameDefine.SceneDefine.Battle, new LoadingTransitionInfo(LoadingTransitionType.FADE_IMAGE, 1f), gm.FakeLoad(0f, 0.5f, 1f)));
            WaitUntil(() => UnityEngine.Object.FindObjectOfType<S_ConsumableSelection>() != null, "the consumable pick");
        }

        /// <summary>A level-1 hero placed on a platform of that tower, as a played card places it.</summary>
        public static S_Unit PlaceHero(C_Tower tower, HeroId id, int platform)
        {
            return tower.PlaceHero(G_FormulaOne.GenerateHeroCard(1, D_AllStaticDatas.GetHeroCardInfo(id)), platform, false, false, null, false);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Player.Reset();
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
