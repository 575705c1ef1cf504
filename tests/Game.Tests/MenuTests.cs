/*
 * Drives the main menu with taps, clicks and key presses, then checks what it shows, what it
 * writes to PlayerPrefs or the server file, and what survives a restart. Most tests go through
 * Menu, which seeds test-mode PlayerPrefs and then uses LogIn to click the guest button into the
 * menu. A few tests build the run themselves so they can seed other prefs or server accounts
 * first. Tests that restart call LogIn again, because the run comes back at the login screen. The
 * run is assigned inside each test rather than at construction, so Dispose checks it for null.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main menu's bottom bar, settings, profile, leaderboard, arenas and tooltips, achievements, quit
    /// dialog, level-up pop-up and loading hints, from the start of the game.
    /// </summary>
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// Not readonly: each test chooses its own constructor arguments and seeds prefs around
        /// creating it.
        /// </summary>
        GameRun run;

        public void Dispose()
        {
            // Guards against a test that ends before run is assigned.
            if (run != null) run.Dispose();
        }

        /// <summary>A returning player of test mode (data in PlayerPrefs) in the main menu.</summary>
        void Menu(int tutorialProgress = 8, int trophies = 3000)
        {
            // Prefs are set after the run is created and before LogIn, so they are in place when
            // the guest login loads the player.
            run = new GameRun(testMode: true);
            PlayerPrefs.SetInt("PlayerTutorialProgress", tutorialProgress);
            PlayerPrefs.SetInt("PlayerSavedTrophy", trophies);
            LogIn();
        }

        void LogIn()
        {
            // Also called after Restart, which these tests expect to land on the login screen.
            run.WaitForScreen("LoginScreen");
            run.Click("GuestLoginButton");
            run.WaitForScreen("01_MainMenuScene");
        }

        static bool Shown(string path)
        {
            var go = GameObject.Find(path);
            // GameObject.Find returns null for objects that are missing or inactive, so both cases
            // count as not shown.
            return go != null && go.activeInHierarchy;
        }

        /// <summary>A tap as a finger makes it: the press in one frame, the release and click in the next.</summary>
        static void Tap(GameObject target)
        {
            // The mouse goes down at the target's position in the first frame, and the click in
            // the next frame must be accepted.
            Input.SetMouse(target.transform.position, true);
            Player.Step();
            Assert.True(PointerInput.Click(target));
            Player.Step();
        }

        [Fact]
        public void BottomTogglesSwitchPagesAndDeckAndShopStayLockedBeforeTutorialProgressTwo()
        {
            // At progress 0 the lock overlays cover Deck and Shop, and the Deck toggle refuses
            // input.
            Menu(tutorialProgress: 0);
            Assert.True(Shown("ToggleGroup/DeckButton/LockButton"));
            Assert.True(Shown("ToggleGroup/ShopButton/LockButton"));
            Assert.False(GameRun.Find("ToggleGroup/DeckButton").GetComponent<Toggle>().interactable);

            // The new progress is only picked up after a restart and a fresh login, which then
            // unlocks the buttons at 2.
            PlayerPrefs.SetInt("PlayerTutorialProgress", 2);
            run.Restart();
            LogIn();
            var snap = UnityEngine.Object.FindObjectOfType<HorizontalScrollSnap>();
            Assert.False(Shown("ToggleGroup/DeckButton/LockButton"));
            // Pages of the scroll snap: PVP is 0, Deck is 1 and Shop is 2.
            run.Click("ToggleGroup/DeckButton");
            Assert.Equal(1, snap.CurrentPage);
            run.Click("ToggleGroup/ShopButton");
            Assert.Equal(2, snap.CurrentPage);
            // The toggles behave as a group, so choosing Shop turns Deck off.
            Assert.False(GameRun.Find("ToggleGroup/DeckButton").GetComponent<Toggle>().isOn);
            run.Click("ToggleGroup/PVPButton");
            Assert.Equal(0, snap.CurrentPage);
        }

        [Fact]
        public void SettingsTogglesAreSavedAndKeptAcrossARestart()
        {
            Menu();
            run.Click("SettingButton");
            run.Click("SettingPanel/Panel/MusicToggle");
            run.Click("SettingPanel/Panel/SFXToggle");
            run.Click("SettingPanel/Panel/VibrateToggle");
            // The -1 default tells a missing key apart from a saved 0, and all three keys must be
            // saved as 0.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { "music_active", "sfx_active", "vibrate_active" }.Select(k => PlayerPrefs.GetInt(k, -1)));
            Assert.True(Locator.AudioManager.LoopAudioSource.mute);

            // After the restart the mute state comes from the saved keys, both for the loop source
            // and for every effect source.
            run.Restart();
            LogIn();
            Assert.True(Locator.AudioManager.LoopAudioSource.mute);
            Assert.True(Locator.AudioManager.EffectAudioSourceQueue.All(s => s.mute));
            run.Click("SettingButton");
            // The labels follow the saved state: music reads Off and vibrate is unchecked.
            Assert.Equal("Off", GameRun.TextAt("SettingPanel/Panel/MusicToggle/Text"));
            Assert.False(GameRun.Find("SettingPanel/Panel/VibrateToggle").GetComponent<Toggle>().isOn);
            // Turning music back on saves 1 and unmutes the loop source straight away.
            run.Click("SettingPanel/Panel/MusicToggle");
            Assert.Equal(1, PlayerPrefs.GetInt("music_active"));
            Assert.False(Locator.AudioManager.LoopAudioSource.mute);
        }

        [Fact]
        public void SettingsSwitchTheLanguageRateTheGameShowTheCreditsAndSignOut()
        {
            Menu();
            run.Click("SettingButton");
            run.Click("SettingPanel/Panel/LanguageButton");
            // One click shows Spanish text and a second brings English back, so the button
            // switches between these two languages.
            Assert.Equal("Ajustes", GameRun.TextAt("SettingPanel/Panel/Title"));
            Assert.Equal("Sí", GameRun.TextAt("SettingPanel/Panel/MusicToggle/Text"));
            run.Click("SettingPanel/Panel/LanguageButton");
            Assert.Equal("Settings", GameRun.TextAt("SettingPanel/Panel/Title"));

            run.Click("SettingPanel/Panel/RateUsButton");
            // The rate button's store link is checked through the log line of the URL it opens.
            Assert.Contains("OpenURL: market://details?id=", run.Log.ToString());

            run.Click("SettingPanel/Panel/CreditButton");
            var content = GameRun.Find("CreditPanel/Panel/ScrollRect/Content").GetComponent<RectTransform>();
            // The credits scroll by themselves: after one second the content's y has risen above
            // where it started.
            float start = content.anchoredPosition.y;
            run.Wait(1);
            Assert.True(content.anchoredPosition.y > start);
            run.Click("CreditPanel/Panel/XButton");
            Assert.False(Shown("CreditPanel"));

            // This toggle signs the player out, returning to the login screen and deleting
            // CurrentLoginSession.
            run.Click("SettingPanel/Panel/GoogleConnectToggle");
            run.WaitForScreen("LoginScreen");
            Assert.False(PlayerPrefs.HasKey("CurrentLoginSession"));

            // Signing in again brings back the menu's music, which the sign-out stopped.
            LogIn();
            Assert.True(Locator.AudioManager.LoopAudioSource.isPlaying);
        }

        [Fact]
        public void ProfileShowsThePlayersRecordAndArena()
        {
            // Built by hand so the test can also seed the highest trophies and the JSON of wins
            // and matches played.
            run = new GameRun(testMode: true);
            PlayerPrefs.SetInt("PlayerTutorialProgress", 8);
            PlayerPrefs.SetInt("PlayerSavedTrophy", 450);
            PlayerPrefs.SetInt("PlayerHighestTrophy", 1200);
            PlayerPrefs.SetString("PlayerAdditionalInfo", "{\"totalWins\":7,\"matchPlayed\":12}");
            LogIn();

            run.Click("PVPPanel/ProfileButton");

            // 450 trophies give Dimension 2, Frozen Lab, in line with the theory below, where 400
            // is the first count that reaches arena 2.
            Assert.Equal(new[] { "450", "1200", "7", "12", "1/12", "0/12", "Dimension 2", "Frozen Lab" },
                new[] { "Trophies/Value", "HighestTrophies/Value", "Wins/Value", "MatchesPlayed/Value", "CardsFound/Value", "ItemsFound/Value",
                    "LeftPanel/DimensionNumber", "LeftPanel/DimensionName" }.Select(p => GameRun.TextAt("ProfilePanel/Panel/Content/" + p)));
            run.Click("ProfilePanel/Panel/XButton");
            Assert.False(Shown("ProfilePanel"));
        }

        [Fact]
        public void LeaderboardRanksTheServersPlayersByTrophiesWithMedalsAndAPrizeIsClaimed()
        {
            // Not in test mode: the accounts live in the server file, which the test edits and
            // then restarts the game to reload.
            run = new GameRun();
            run.NewGuest("Alice");
            run.WaitForScreen("01_MainMenuScene");
            var server = JObject.Parse(File.ReadAllText(run.ServerFile));
            // Only the new guest's account exists so far, so Single finds it. The other accounts
            // are added after it, so First further down still reads the guest.
            var alice = (JObject)server.Properties().Single().Value;
            alice["Statistics"] = new JObject { ["Trophy"] = 900 };
            // A rank-2 prize item waits in the inventory, with 40 gems already saved for the prize
            // to add to.
            alice["Inventory"] = new JArray { new JObject { ["ItemId"] = "LB_RANK_2", ["ItemInstanceId"] = "prize-1" } };
            alice["Data"]["PlayerGem"] = "40";
            // Four more accounts with only a name and a trophy count, spread above and below the
            // guest's 900.
            foreach (var (name, trophies) in new[] { ("Bob", 1500), ("Carol", 300), ("Dave", 2000), ("Erin", 1000) })
                server["custom:" + name] = JObject.FromObject(new { PlayFabId = name, DisplayName = name, Statistics = new { Trophy = trophies } });
            File.WriteAllText(run.ServerFile, server.ToString());
            run.Restart();
            run.WaitForScreen("01_MainMenuScene");

            run.Click("LeaderboardButton");
            // The list is done loading once there are five rows, one per account.
            run.WaitUntil(() => GameObject.Find("LeaderboardPanel/Panel/ScrollRect/Content").transform.childCount == 5, "the leaderboard");

            var content = GameRun.Find("LeaderboardPanel/Panel/ScrollRect/Content").transform;
            var rows = Enumerable.Range(0, 5).Select(i => content.GetChild(i).GetComponent<S_LeaderboardPrefabInfo>()).ToList();
            // Rows are sorted by trophies, highest first.
            Assert.Equal(new[] { "Dave 2000", "Bob 1500", "Erin 1000", "Alice 900", "Carol 300" }, rows.Select(r => r.playerName.text + " " + r.playerTrophy.text));
            // The top three rows get medals in order; the first hides its number, while the fourth
            // shows 4.
            Assert.Equal(new[] { "Medal_1", "Medal_2", "Medal_3" }, rows.Take(3).Select(r => r.rankImage.sprite.name));
            Assert.False(rows[0].number.gameObject.activeSelf);
            Assert.Equal("4", rows[3].number.text);
            run.Click("LeaderboardPanel/XButton");

            // Closing the board brings up the prize: rank 2 is worth 300 gems.
            Assert.Equal("Rank 2 of the season: 300 gems", GameRun.TextAt("RewardSpawnPoint/LeaderboardRewardPrefab(Clone)/Description"));
            run.Click("LeaderboardRewardPrefab(Clone)/OKButton");
            run.WaitUntil(() => GameObject.Find("LeaderboardRewardPrefab(Clone)") == null, "the claimed prize to go");
            // The 40 saved gems plus 300 make 340 on the counter and later in the server file, and
            // claiming the prize empties the inventory.
            Assert.Equal("340", GameRun.TextAt("MainMenuPanel/TopPanel/GemTab/Text"));
            run.WaitUntil(() => (string)JObject.Parse(File.ReadAllText(run.ServerFile)).Properties().First().Value["Data"]["PlayerGem"] == "340", "the prize's gems saved");
            Assert.Empty((JArray)JObject.Parse(File.ReadAllText(run.ServerFile)).Properties().First().Value["Inventory"]);
        }

        [Theory]
        [InlineData(399, 1)]
        [InlineData(400, 2)]
        [InlineData(1000, 3)]
        public void ThePvpPageShowsTheHighestArenaTheTrophiesReachAndLocksTheOneAbove(int trophies, int arena)
        {
            // 399 trophies stay in arena 1 and 400 reach arena 2, so 400 is the boundary; 1000
            // trophies reach arena 3.
            Menu(trophies: trophies);
            var pvp = UnityEngine.Object.FindObjectOfType<PVPPanel>();
            var battleButton = GameRun.Find("PVPPanel/BattleButton").GetComponent<Button>();
            Assert.Equal(arena, pvp.dimensionIndex);
            Assert.True(battleButton.interactable);
            // For arena 3 the test stops here and does not step right.
            if (arena == 3) return;

            // The arena one step to the right is locked, so the battle button turns off, and
            // stepping back left turns it on again.
            run.Click("PVPPanel/RightButton");
            // The test waits half a second before reading dimensionIndex.
            run.Wait(0.5f);
            Assert.Equal(arena + 1, pvp.dimensionIndex);
            Assert.False(battleButton.interactable);
            run.Click("PVPPanel/LeftButton");
            Assert.True(battleButton.interactable);
        }

        [Fact]
        public void CountersAndArenasShowTheirTooltips()
        {
            Menu(trophies: 500);
            // Each tip is checked only by its opening words, so the rest of the text is free to
            // change.
            var tips = new[] { ("TopPanel/GoldTab", "Gold. "), ("TopPanel/GemTab", "Gems. "), ("TopPanel/EXPBar", "Your level."), ("ProfileButton/TrophyBG", "Trophies. ") };
            foreach (var (counter, tip) in tips)
            {
                // Each counter is tapped in turn, and the one shared tooltip must show that
                // counter's text.
                Tap(GameRun.Find(counter));
                Assert.StartsWith(tip, GameRun.TextAt("Tooltip/P_Tooltip(Clone)/Content"));
            }

            // Child 2 of the arena list is Dimension 2, the arena that 500 trophies reach. Its
            // image opens an arena tooltip instead of the plain one.
            Tap(GameRun.Find("PVPPanel/Scroll View/Viewport/Content").transform.GetChild(2).Find("Image").gameObject);
            Assert.False(Shown("Tooltip/P_Tooltip(Clone)"));
            Assert.Equal(new[] { "Dimension 2", "Frozen Lab", "400+" },
                new[] { "Dimension", "DimensionName", "Trophies/Text" }.Select(p => GameRun.TextAt("P_Dimension_Tooltip(Clone)/" + p)));
            // A press at screen position (0, 0), away from the tooltip, closes it.
            Input.SetMouse(Vector2.zero, true);
            Player.Step();
            Assert.False(Shown("Tooltip/P_Dimension_Tooltip(Clone)"));
        }

        [Fact]
        public void AchievementsButtonOpensTheAchievementsPanel()
        {
            Menu();
            run.Click("AchievementsButton");
            Assert.True(Shown("RootUI/AchievementPanel"));
            run.Click("AchievementPanel/Panel/XButton");
            Assert.False(Shown("RootUI/AchievementPanel"));
        }

        [Fact]
        public void EscapeOpensTheQuitDialogNoClosesItAndYesQuits()
        {
            Menu();
            run.Wait(0.5f);
            // A stepped frame is needed after each Escape for the key to be read.
            Input.PressKey(KeyCode.Escape);
            Player.Step();
            Assert.True(Shown("RootUI/QuitGamePanel"));
            run.Click("QuitGamePanel/Panel/NoButton/Button");
            Assert.False(Shown("RootUI/QuitGamePanel"));
            // No closes the dialog and keeps the game running; Yes below quits.
            Assert.False(Player.HasQuit);

            Input.PressKey(KeyCode.Escape);
            Player.Step();
            run.Click("QuitGamePanel/Panel/YesButton/Button");
            Assert.True(Player.HasQuit);
        }

        [Fact]
        public void LevelUpPopUpShowsTheOldAndNewTowerHealthAndEnergy()
        {
            run = new GameRun(testMode: true);
            PlayerPrefs.SetInt("PlayerTutorialProgress", 8);
            // 24 exp, 1000 gold and a level-1 hero with 10 cards: upgrading that hero is expected
            // to take the player from level 1 to 2.
            PlayerPrefs.SetInt("PlayerExp", 24);
            PlayerPrefs.SetInt("PlayerGold", 1000);
            PlayerPrefs.SetString("PlayerHeroes", "{\"allHeroCollections\":[{\"heroId\":11,\"heroLevel\":1,\"heroCardCount\":10}]}");
            LogIn();
            // The saved exp alone brings up no pop-up at login.
            Assert.Null(GameObject.Find("LevelUpPanel(Clone)"));

            // The Squarrel card is found by its shown name among the deck's cards and then opened
            // to its details.
            var squarrel = UnityEngine.Object.FindObjectsOfType<CurrentCardPrefab>().Single(c => c.transform.Find("NameText").GetComponent<Text>().text == "Squarrel");
            PointerInput.Click(squarrel.gameObject);
            PointerInput.Click(squarrel.transform.Find("Buttons/InfoButton").gameObject);
            // A step lets the detail panel open before its upgrade button is clicked.
            Player.Step();
            run.Click("HeroDetailPanel/Panel/UpgradeButton");

            // The pop-up first shows the old level and its tower health; after five seconds it
            // shows the new values.
            Assert.Equal("1", GameRun.TextAt("LevelUpPanel(Clone)/Level/Text"));
            Assert.Equal("HP: " + (int)G_FormulaOne.GetNormalBatteryHealth(1), GameRun.TextAt("LevelUpPanel(Clone)/Tower/Total"));
            run.Wait(5);
            Assert.Equal("2", GameRun.TextAt("LevelUpPanel(Clone)/Level/Text"));
            // The increment is the normal tower's gain from level 1 to 2, with each health value
            // cast to int before subtracting.
            Assert.Equal(new[] { "HP: " + (int)G_FormulaOne.GetNormalBatteryHealth(2), "HP: " + (int)G_FormulaOne.GetMainBatteryHealth(2), "EN: " + G_FormulaOne.GetMaxEnergy(2),
                " + " + ((int)G_FormulaOne.GetNormalBatteryHealth(2) - (int)G_FormulaOne.GetNormalBatteryHealth(1)) },
                new[] { "Tower/Total", "MainTower/Total", "Energy/Total", "Tower/Increment" }.Select(p => GameRun.TextAt("LevelUpPanel(Clone)/" + p)));
            // The pop-up takes two clicks before it is gone.
            run.Click("LevelUpPanel(Clone)");
            run.Click("LevelUpPanel(Clone)");
            Assert.Null(GameObject.Find("LevelUpPanel(Clone)"));
        }

        [Fact]
        public void TheLoadingScreenShowsAHint()
        {
            run = new GameRun();
            // A single frame is enough for the loading transition to show a hint, before any
            // login.
            Player.Step();
            // Hints are compared after translation, because the screen shows the localized term.
            var hints = D_AllStaticDatas.GetMatchMakeHints().Select(h => I2.Loc.LocalizationManager.GetTranslation(h.hintLocalizeTerm));
            Assert.Contains(GameRun.TextAt("P_LoadingTransition(Clone)/Hint"), hints);
        }
    }
}
