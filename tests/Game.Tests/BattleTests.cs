/*
 * Drives a whole game run into the AI battle and checks what the live scene does. Each test starts
 * through StartBattle (the first one goes through the main menu instead) and waits on scene state
 * with run.WaitUntil. It then reads C_Battle, C_Grid and the two tower controls through the static
 * lookups, which find the objects afresh on each access. Board tests repaint the grid with Layout
 * before swiping, so their outcome does not rest on the random fill. CountClears sums the grid's
 * clear events into the shared cleared array that several tests read. Tests that need a still
 * opponent set Ai.stopAi once the battle has started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The battle against the AI (10_BattleScreen) as the scene joins C_Battle, C_Grid, the towers and
    /// their controls: the start, the board, swaps, energy, cards, shots, the AI, the clock and the end;
    /// and the rules these rest on.
    /// </summary>
    public class BattleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own run and Dispose
        /// tears it down afterwards.
        /// </summary>
        readonly GameRun run = new GameRun();
        /// <summary>
        /// Clear counts indexed by the colour's enum value (the five colours CountClears adds),
        /// summed by the handler CountClears installs.
        /// </summary>
        readonly int[] cleared = new int[5];

        public void Dispose()
        {
            // Called by xUnit after each test; it releases the run this instance started.
            run.Dispose();
        }

        /// <summary>
        /// These lookups search the scene on every access, so after a restart or scene load they
        /// return the current objects. Battle is null while no battle scene is loaded, which the
        /// first test waits on.
        /// </summary>
        static C_Battle Battle { get { return Object.FindObjectOfType<C_Battle>(); } }
        static C_Grid Grid { get { return Object.FindObjectOfType<C_Grid>(); } }
        /// <summary>
        /// Index 0 is the player's tower and 1 the AI's, as the casts in Me and Ai expect; a cast
        /// throws if a tower holds the other control type.
        /// </summary>
        static C_Tower Tower(int id) { return Battle.controllerTowerPlayers[id]; }
        static C_TowerControl_Player Me { get { return (C_TowerControl_Player)Tower(0).towerControl; } }
        static C_TowerControl_AI Ai { get { return (C_TowerControl_AI)Tower(1).towerControl; } }
        static D_PlayerData Data { get { return C_PlayerManager.Instance.playerData; } }

        /// <summary>
        /// A level-1 card of the given hero, for the fixed test deck.
        /// </summary>
        static CardInfo Card(HeroId id) { return new CardInfo { heroId = id, level = 1 }; }

        /// <summary>A new player's battle as the PVP page builds it when no opponent is found (an AI
        /// opponent), of that length; pick chooses the consumable, else the ready button is pressed.</summary>
        void StartBattle(float gameTime = 180f, List<ConsumablesInfo> consumables = null, Action pick = null)
        {
            // Five fixed heroes form the deck. A null consumables argument becomes an empty stock
            // list.
            var deck = new DeckInfo { cards = new[] { Card(HeroId.SQUARREL), Card(HeroId.HAPPYHORSIE), Card(HeroId.COMBATWOMBAT), Card(HeroId.PENGUINATOR), Card(HeroId.PLATYPUSREX) } };
            run.LoadAiBattle(deck, consumables ?? new List<ConsumablesInfo>(), gameTime);
            // A pick action must finish the selection itself, as the consumable test does by
            // clicking a frame and then ReadyButton. Without one, ReadyButton skips the choice.
            if (pick != null) pick();
            else run.Click("ReadyButton");
            // Returns only once the battle clock has started, so every caller begins with time
            // running.
            run.WaitUntil(() => Battle.timeStarted, "the battle start");
        }

        void WaitForFullBoard()
        {
            // The board counts as settled when no fill is in progress and no EMPTY cell is left.
            // Tests call this before reading or repainting tiles, so a running cascade does not
            // change them underneath.
            run.WaitUntil(() => !Grid.IsFilling && Grid.GetPiecesOfType(TileType.EMPTY).Count == 0, "a full board");
        }

        void CountClears()
        {
            // Each call adds another handler to the current grid, so calling it twice in a test
            // would double every count. Tests call it once, after the first fill.
            Grid.OnTilesCleared += (sender, e) =>
            {
                cleared[(int)ColorType.RED] += e.red;
                cleared[(int)ColorType.BLUE] += e.blue;
                cleared[(int)ColorType.GREEN] += e.green;
                cleared[(int)ColorType.PURPLE] += e.purple;
                cleared[(int)ColorType.YELLOW] += e.yellow;
            };
        }

        /// <summary>The grid's tiles of every type.</summary>
        static IEnumerable<S_Tile> AllTiles()
        {
            // Queries every TileType except COUNT and concatenates the results, giving each tile
            // on the board as long as each tile reports one type.
            return Enum.GetValues(typeof(TileType)).Cast<TileType>().Where(t => t != TileType.COUNT).SelectMany(Grid.GetPiecesOfType);
        }

        /// <summary>Normal tiles coloured (x + 2y) % 5 everywhere, which never puts three alike in a row or
        /// a column, then the given colours; the tiles by position.</summary>
        static S_Tile[,] Layout(params (int x, int y, ColorType color)[] colors)
        {
            // 9 columns by 6 rows, the board size the tests rely on (54 cells).
            var tiles = new S_Tile[9, 6];
            // Indexes tiles by their own coordinates. A cell without a tile stays null and the
            // TypeInfo read below would throw, so callers wait for a full board first.
            foreach (var tile in AllTiles()) tiles[tile.XInfo, tile.YInfo] = tile;
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 6; y++)
                {
                    // Special tiles are destroyed and replaced by fresh normal ones, so every cell
                    // can take a plain colour.
                    if (tiles[x, y].TypeInfo != TileType.NORMAL)
                    {
                        Object.Destroy(tiles[x, y].gameObject);
                        tiles[x, y] = Grid.SpawnNewTile(x, y, TileType.NORMAL, ColorType.ANY);
                    }
                    // Along a row the colour steps by 1 and down a column by 2 (mod 5), so no two
                    // neighbours share a colour. Row y = 0 reads 0,1,2,3,4,0,1,2,3 and column x =
                    // 0 reads 0,2,4,1,3,0.
                    tiles[x, y].ColoredInfo.SetColor((ColorType)((x + 2 * y) % 5));
                }
            // Overrides are applied last, so a test can build a match or a near-match on top of
            // the matchless base.
            foreach (var (x, y, color) in colors) tiles[x, y].ColoredInfo.SetColor(color);
            return tiles;
        }

        /// <summary>The player's finger from one tile onto its neighbour, as OnMouse* deliver it.</summary>
        void Swipe(S_Tile from, S_Tile to)
        {
            Player.Step();
            MouseEvents.Down(from.transform.position);
            MouseEvents.Move(to.transform.position);
            // The release comes on the target tile after a short pause, so the move is handled
            // before the finger lifts.
            run.Wait(0.05f);
            MouseEvents.Up(to.transform.position);
        }

        S_Unit PlaceHero(int tower, HeroId id, int platform)
        {
            // tower indexes controllerTowerPlayers: 0 for the player, 1 for the AI.
            return GameRun.PlaceHero(Tower(tower), id, platform);
        }

        [Fact]
        public void TheBattleButtonOfANormalArenaFindsNoOpponentSoTheAiFightsAfterTheIntroAndThePickTimer()
        {
            // This test takes the real menu path instead of StartBattle: a new guest, then saved
            // tutorial progress, then a restart.
            run.NewGuest("Tester");
            run.WaitForScreen("01_MainMenuScene");
            Data.TutorialProgress = 7;
            // The progress is saved and the run restarted, so the menu the test then uses is built
            // from the saved value.
            C_PlayerManager.Instance.SaveTutorialProgress(false);
            run.Wait(0.5f);
            run.Restart();
            run.WaitForScreen("01_MainMenuScene");

            run.Click("BattleButton");
            // Battle is null until the battle scene loads, so it is checked before anything is
            // read from it.
            run.WaitUntil(() => Battle != null && Object.FindObjectOfType<S_PreBattle>() != null, "the intro");

            // players[1] is the opponent. An AI control type, no network connection and an AI
            // tower control together show that no opponent was found.
            Assert.Equal(ControlPanelType.AI, Battle.battleBoardData.players[1].controlType);
            Assert.False(PhotonNetwork.connected);
            Assert.IsType<C_TowerControl_AI>(Tower(1).towerControl);
            // The clock must still be stopped during the intro. Nobody clicks here, so it starts
            // only when the pick's timer runs out.
            Assert.False(Battle.timeStarted);
            run.WaitUntil(() => Object.FindObjectOfType<S_ConsumableSelection>() != null, "the consumable pick");
            run.WaitUntil(() => Battle.timeStarted, "the pick's timer");
            WaitForFullBoard();
            // After the first fill, no normal tile may already sit in a match.
            foreach (var tile in Grid.GetPiecesOfType(TileType.NORMAL))
                Assert.Null(Grid.GetMatch(tile, tile.XInfo, tile.YInfo));
            // The log of the whole path from the menu into the battle must contain no exception
            // text.
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        [Fact]
        public void PickingAConsumableTakesOneFromStockAndPutsItsCardInTheSlot()
        {
            // A stock of two jolly bombs; this same object is passed in, so the decrement the pick
            // makes is visible here.
            var jollyBombs = new ConsumablesInfo(ConsumableType.JOLLY_BOMB, 2);
            StartBattle(consumables: new List<ConsumablesInfo> { jollyBombs }, pick: () =>
            {
                // Frame_0 is the first consumable frame and holds the only stock entry.
                run.Click("Frame_0");
                run.Click("ReadyButton");
            });

            Assert.Equal(1, jollyBombs.consumableAmount);
            var card = Object.FindObjectOfType<S_ConCard_JollyBomb>();
            // The picked card ends up parented under the player's consumable card slot.
            Assert.Same(Me.transformConsCard, card.transform.parent);
            Assert.True(NetworkBattleController.instance.matchStart);
        }

        [Fact]
        public void ASwapThatMatchesClearsTheTilesThenTheColumnsDropAndRefillAndTheCascadeClearsToo()
        {
            StartBattle();
            WaitForFullBoard();
            // Counting starts after the first fill, so only the swipe and its cascade are summed.
            CountClears();
            // Red at (0,5), (1,5) and above (2,5); the purples fall into a row of three once the reds go.
            var tiles = Layout((0, 5, ColorType.RED), (1, 5, ColorType.RED), (2, 4, ColorType.RED), (2, 5, ColorType.PURPLE),
                (3, 5, ColorType.PURPLE), (1, 4, ColorType.PURPLE), (0, 4, ColorType.GREEN));

            // The swipe moves red to (2,5), completing reds at x 0 to 2 of row 5, while the purple
            // goes to (2,4). When the reds clear, (1,4) and (2,4) drop beside the purple at (3,5)
            // to make the cascade's row of three. The green falls to (0,5) and stays out of it.
            Swipe(tiles[2, 4], tiles[2, 5]);
            // The board is still full right after the swipe, so the test first waits for a clear;
            // otherwise WaitForFullBoard could return before anything moved.
            run.WaitUntil(() => cleared[(int)ColorType.RED] > 0, "the clear");
            WaitForFullBoard();

            // These are lower bounds, because refills can bring further matches of either colour.
            Assert.True(cleared[(int)ColorType.RED] >= 3);
            Assert.True(cleared[(int)ColorType.PURPLE] >= 3);
            foreach (var tile in Grid.GetPiecesOfType(TileType.NORMAL))
                Assert.Null(Grid.GetMatch(tile, tile.XInfo, tile.YInfo));
        }

        [Fact]
        public void ASwapWithoutAMatchBouncesBack()
        {
            StartBattle();
            WaitForFullBoard();
            CountClears();
            // The base layout has no neighbours of equal colour. Swapping (4,2) (colour 3) with
            // (5,2) (colour 4) gives each moved tile new neighbours of other colours, so no match
            // forms.
            var tiles = Layout();
            var (a, b) = (tiles[4, 2], tiles[5, 2]);
            // The position is taken before the swipe, so the return to the exact same spot can be
            // checked.
            var at = a.transform.position;

            Swipe(a, b);
            // A second is left for the swap to be tried and undone before the checks.
            run.Wait(1f);

            Assert.Equal((4, 2), (a.XInfo, a.YInfo));
            Assert.Equal((5, 2), (b.XInfo, b.YInfo));
            Assert.Equal(at, a.transform.position);
            // Input must be enabled again after the bounce.
            Assert.True(Grid.gridInteractable);
            Assert.Equal(0, cleared.Sum());
        }

        [Theory]
        [InlineData(4, TileType.CLEAR_COLOR)]
        [InlineData(5, TileType.CLEAR_LINE_CROSS)]
        [InlineData(6, TileType.CLEAR_COLOR)]
        public void FourFiveOrSixInARowLeaveTheirSpecialTile(int count, TileType special)
        {
            StartBattle();
            WaitForFullBoard();
            // count reds start at x = 0 on row 5, with a yellow at x = count closing the run. For
            // example, count 5 gives reds at x 0 to 4 and a yellow at x 5. Count 6 still fits,
            // since the yellow lands at x 6 of 9.
            var colors = Enumerable.Range(0, count).Select(x => (x, 5, ColorType.RED)).ToList();
            colors.Add((count, 5, ColorType.YELLOW));
            var tiles = Layout(colors.ToArray());

            // GetMatch on the first red returns the whole run, so its size confirms the layout
            // before the clear.
            Assert.Equal(count, Grid.GetMatch(tiles[0, 5], 0, 5).Count);
            // The match is cleared directly, without a swipe; the call reports that a match was
            // found.
            Assert.True(Grid.ClearAllValidMatches());

            // Exactly one tile of the expected special type must result. It must lie on the run's
            // row, within its span and in its colour.
            var made = Grid.GetPiecesOfType(special).Single();
            Assert.Equal(5, made.YInfo);
            Assert.InRange(made.XInfo, 0, count - 1);
            Assert.Equal(ColorType.RED, made.ColoredInfo.color);
        }

        [Fact]
        public void ALineTileClearsItsRowAndAColourTileItsColour()
        {
            StartBattle();
            WaitForFullBoard();
            CountClears();
            var tiles = Layout();
            Object.Destroy(tiles[4, 2].gameObject);
            // A red horizontal line tile replaces the normal tile at (4,2).
            Grid.SpawnNewTile(4, 2, TileType.CLEAR_LINE_HORIZONTAL, ColorType.RED);

            Grid.ClearTile(4, 2);
            Player.Step();
            // One step after the clear, the reported total is 9, the board's width: the whole row
            // including the line tile itself.
            Assert.Equal(9, cleared.Sum());
            // The cleared row is refilled at once, and the full-board wait lets any cascade end
            // before the counts are reset.
            Grid.FillNow(null);
            WaitForFullBoard();

            // The counts are reset so only the colour tile's clear is measured.
            Array.Clear(cleared, 0, 5);
            tiles = Layout();
            // Blue normal tiles are counted on the freshly repainted board; the colour tile's
            // clear must take at least that many.
            int blues = Grid.GetPiecesOfType(TileType.NORMAL).Count(t => t.ColoredInfo.color == ColorType.BLUE);
            Object.Destroy(tiles[4, 2].gameObject);
            var crystal = Grid.SpawnNewTile(4, 2, TileType.CLEAR_COLOR, ColorType.BLUE);
            Player.Step();
            // A press and release on the same spot, with no drag, is the tap that sets the colour
            // tile off.
            MouseEvents.Down(crystal.transform.position);
            MouseEvents.Up(crystal.transform.position);
            run.WaitUntil(() => cleared[(int)ColorType.BLUE] > 0, "the colour clear");

            Assert.True(cleared[(int)ColorType.BLUE] >= blues);
            WaitForFullBoard();
        }

        [Fact]
        public void ABattleOfManySwipesAndAReshuffleWithAColourTileKeepsOneTileInEachCell()
        {
            StartBattle();
            // The AI is stopped so that only the test's swipes act on the battle.
            Ai.stopAi = true;
            WaitForFullBoard();
            var tiles = Layout();
            Object.Destroy(tiles[4, 2].gameObject);
            Grid.SpawnNewTile(4, 2, TileType.CLEAR_COLOR, (ColorType)3); // the colour the layout has there
            Grid.FillNow(null); // the board has no move left: every cell is cleared and filled again

            // The seed fixes the choice among the listed moves; the refills themselves can still
            // differ between runs.
            var random = new System.Random(1);
            for (int swipes = 0; swipes < 40; swipes++)
            {
                WaitForFullBoard();
                var all = AllTiles().ToList();
                // Every ordered pair of orthogonal neighbours (Manhattan distance 1) where a would
                // match in b's cell; both directions of a pair are kept. If no move exists, the
                // list is empty and indexing it throws.
                var moves = (from a in all from b in all
                             where Math.Abs(a.XInfo - b.XInfo) + Math.Abs(a.YInfo - b.YInfo) == 1 && Grid.GetMatch(a, b.XInfo, b.YInfo) != null
                             select (a, b)).ToList();
                var (from, to) = moves[random.Next(moves.Count)];
                Swipe(from, to);
            }
            WaitForFullBoard();
            run.Wait(1f);

            // 9 × 6 = 54. After all the clears, swaps and refills, the scene must still hold
            // exactly one tile per cell in total.
            Assert.Equal(54, Object.FindObjectsOfType<S_Tile>().Length);
        }

        [Fact]
        public void ClearedTilesGiveEnergyAndOnlyTheHeroesOfTheirColourShots()
        {
            StartBattle();
            WaitForFullBoard();
            var squarrel = PlaceHero(0, HeroId.SQUARREL, 0);
            // Energy is read after the hero is placed, so any effect of placing it is excluded.
            var energy = Me.CurrentEnergyCount;
            var reds = new ClearedTiles();
            reds.Init();
            // A hand-built clear of three reds at one position, fed straight to the player's
            // control as if the grid had raised it.
            for (int i = 0; i < 3; i++) reds.AddRed();
            reds.AddTilePosition(new TileClearInfo(ColorType.RED, new Vector2(4, 2)));

            Me.OnTilesCleared(Grid, reds);
            // Time for the clear's effects to arrive before the checks.
            run.Wait(1.5f);

            // One energy per cleared tile: the three reds give +3, and the three greens later
            // bring the total to +6.
            Assert.Equal(energy + 3, Me.CurrentEnergyCount);
            Assert.Equal(1, squarrel.SpecialCount);

            var greens = new ClearedTiles();
            greens.Init();
            for (int i = 0; i < 3; i++) greens.AddGreen();
            greens.AddTilePosition(new TileClearInfo(ColorType.GREEN, new Vector2(4, 2)));
            Me.OnTilesCleared(Grid, greens);
            run.Wait(1.5f);

            Assert.Equal(energy + 6, Me.CurrentEnergyCount);
            // The green clear leaves the hero's SpecialCount at 1, so only the red clear fed it.
            Assert.Equal(1, squarrel.SpecialCount);
        }

        [Fact]
        public void CardsAreDrawnAndOneOnAFreePlatformCostsItsEnergyAndBeamsItsHeroInButAnUnaffordableOneIsRefused()
        {
            StartBattle();
            Ai.stopAi = true;
            // Waits for a full hand with four playable cards before playing one.
            run.WaitUntil(() => Me.controllerBattleHand.HandsFull && Object.FindObjectsOfType<S_BattleCard>().Count(c => c.CardInteractable) == 4, "a full hand");
            // High energy makes the first card affordable.
            Me.SetEnergyValue(100);
            var card = Object.FindObjectsOfType<S_BattleCard>().First(c => c.CardInteractable);
            // Platform 2 of the player's tower, where no hero was placed.
            var platform = Tower(0).battlePlatforms[2];

            // The card is selected, then a press and release on the platform plays it there.
            PointerInput.Click(card.gameObject);
            MouseEvents.Down(platform.transform.position);
            MouseEvents.Up(platform.transform.position);

            Assert.Equal(100 - card.cardInfo.energyCost, Me.CurrentEnergyCount);
            Assert.Equal(card.cardInfo.heroId, platform.Unit.heroId);
            // The hero exists at once but is inactive, and appears within a second, no longer
            // immune.
            Assert.False(platform.Unit.gameObject.activeSelf);
            run.Wait(1f);
            Assert.True(platform.Unit.gameObject.activeSelf);
            Assert.False(platform.Unit.Immune);
            run.Wait(3f);
            // The hand is full again after the waits, so the played card has been replaced.
            Assert.True(Me.controllerBattleHand.HandsFull);

            // With zero energy the play is refused: platform 3 stays empty and no energy is spent.
            Me.SetEnergyValue(0);
            card = Object.FindObjectsOfType<S_BattleCard>().First(c => c.CardInteractable);
            PointerInput.Click(card.gameObject);
            MouseEvents.Down(Tower(0).battlePlatforms[3].transform.position);
            MouseEvents.Up(Tower(0).battlePlatforms[3].transform.position);
            Assert.False(Tower(0).battlePlatforms[3].UnitExists);
            Assert.Equal(0, Me.CurrentEnergyCount);
        }

        [Fact]
        public void ShotsHitTheEnemyBatteriesAndHeroesADestroyedBatteryGivesACoreAndTheMainCoreRegenerates()
        {
            StartBattle();
            Ai.stopAi = true;
            var squarrel = PlaceHero(0, HeroId.SQUARREL, 4);
            var battery = Tower(1).battleBatteries[4];

            // A bullet is added directly rather than earned from a clear.
            squarrel.AddBullet(new BulletInfo(1), false);
            run.WaitUntil(() => battery.GetBatteryValue() < battery.BatteryMaxHealth, "the hit on the battery");

            // The battery is left at 1 so the next hit destroys it.
            battery.SetBatteryValue(1);
            squarrel.AddBullet(new BulletInfo(1), false);
            run.WaitUntil(() => battery.BatteryStateDestroyed, "the battery's end");
            // One destroyed battery gives the player one core, which the left core count on the
            // HUD then shows.
            Assert.Equal(1, Tower(0).GetPlayerCoreGain());
            Assert.False(Tower(1).battleBatteryLinks[3].activeSelf);
            run.WaitUntil(() => GameRun.TextAt("CoreCount_Left/Text") == "1", "the core on the HUD");

            // An AI hero on platform 4 then takes the next shot.
            var horsie = PlaceHero(1, HeroId.HAPPYHORSIE, 4);
            squarrel.AddBullet(new BulletInfo(1), false);
            run.WaitUntil(() => horsie.Health < horsie.MaxHealth, "the hit on the enemy hero");

            var core = Tower(0).battleBatteries[2];
            // The player's battery 2 is damaged by 100 and given two seconds to regenerate.
            core.TakeDamage(100);
            run.Wait(2f);
            // Health regained since the hit is the value now minus (max - 100). It must be
            // positive and a multiple of 20 to 3 decimals; for example, two steps give 40.
            double regained = core.GetBatteryValue() - (core.BatteryMaxHealth - 100);
            Assert.True(regained > 0);
            Assert.Equal(0, regained % 20, 3);
        }

        [Fact]
        public void TheAiDrawsPlaysOnItsScheduleGivesBulletsGainsEnergyAndRefillsItsHand()
        {
            StartBattle();
            float firstPlay = -1f;
            int gains = 0, shots = 0;
            // Records the clock at the AI's first play only. gameTime counts down from 180.
            Tower(1).OnHeroPlayed += (sender, e) => { if (firstPlay < 0f) firstPlay = Battle.gameTime; };
            Tower(1).OnHeroSpawned += (sender, e) => e.unit.OnUnitGainSpecialAmmo += (unit, ammo) => shots++;
            Ai.OnEnergyValueChanged += (sender, e) => gains++;
            // 36 seconds of battle with the AI running.
            run.Wait(36f);

            // The first play must come exactly after the first configured wait, read on the
            // count-down clock as 180 minus that wait.
            Assert.Equal(180f - Battle.battleBoardData.players[1].aiSettings.playCardWaitTime[0].value, firstPlay);
            Assert.True(gains >= 20);
            Assert.NotEmpty(Tower(1).unitList);
            Assert.True(shots > 0);

            run.WaitUntil(() => Ai.HandsFull, "the AI's full hand");
            // With energy set, the AI plays from its full hand. The hand is one card short right
            // after and must be full again within 2.5 seconds.
            Ai.SetEnergyValue(100);
            Ai.PlayCard();
            Assert.False(Ai.HandsFull);
            run.Wait(2.5f);
            Assert.True(Ai.HandsFull);
        }

        [Fact]
        public void TheClockCountsDownAndOvertimeDoublesEnergyAndSpecialAmmo()
        {
            // A 62-second battle reads 1:02 at the start (minutes:seconds) and 1:01 a second
            // later.
            StartBattle(gameTime: 62f);
            Assert.Equal("1:02", GameRun.TextAt("GameTime"));
            run.Wait(1f);
            Assert.Equal("1:01", GameRun.TextAt("GameTime"));
            run.WaitUntil(() => Tower(0).overtime, "overtime");

            // Overtime is set on both controls and both towers.
            Assert.True(Me.overtime && Ai.overtime && Tower(1).overtime);
            Assert.True(GameRun.Find("OvertimeIcons").activeSelf);
            // The grid's fill wait in overtime is 0.1 halved, 0.05, checked to 4 decimal places.
            Assert.Equal(0.1f * 0.5f, Grid.FillTimeWait, 4);
            var energy = Me.CurrentEnergyCount;
            // An arrival of 3 gives +6, twice the one per tile seen outside overtime.
            Me.OnTileParticleReachedEnergy(3);
            Assert.Equal(energy + 6, Me.CurrentEnergyCount);
            var squarrel = PlaceHero(0, HeroId.SQUARREL, 0);
            // One normal shot gives two special ammo in overtime.
            Tower(0).OnHeroDoNormalShoot(squarrel, null);
            Assert.Equal(2, squarrel.SpecialCount);
        }

        [Fact]
        public void APauseKeepsTheClockOnItsQuarterSecondsAndTheAiPlaying()
        {
            StartBattle();
            int gains = 0;
            run.Wait(0.1f);
            // The pause starts a tenth of a second in and lasts 1.3 s, neither of which is a
            // multiple of a quarter second.
            Player.Pause(true);
            run.Wait(1.3f);
            Player.Pause(false);
            run.Wait(0.5f);
            // The handler is added after the pause, so gains counts only the AI's energy after it
            // resumes.
            Ai.OnEnergyValueChanged += (sender, e) => gains++;
            run.Wait(3f);

            // gameTime × 4 must be whole, meaning the clock still sits on quarter seconds; for
            // example, 176.75 × 4 = 707.
            Assert.Equal(0f, Battle.gameTime * 4f % 1f);
            Assert.True(gains > 0);
        }

        [Fact]
        public void DestroyingTheMainCoreWinsAtOnceSavesTheRewardsAndConfirmShowsThemInTheMenu()
        {
            StartBattle();
            Ai.stopAi = true;
            // Rewards are read before the win, so they can be compared by difference.
            int trophies = Data.PlayerTrophies, gold = Data.PlayerGold, crowns = Data.CrownChestCounter, chests = Data.ChestOwned.allOwnedChest.Count;
            int wins = Data.TotalWinCount;

            // Destroying AI batteries 0 and 2 ends the battle at once; the player's batteries then
            // turn immune.
            Tower(1).battleBatteries[0].TakeDamage(1e6);
            Tower(1).battleBatteries[2].TakeDamage(1e6);

            Assert.All(Tower(0).battleBatteries, b => Assert.True(b.immune));
            // Two destroyed batteries count as two cores, which the score shows as 2 to 0.
            Assert.Equal(2, Tower(0).GetPlayerCoreGain());
            run.WaitUntil(() => Object.FindObjectOfType<C_BattleResult>() != null && Object.FindObjectOfType<C_BattleResult>().confirmButton.activeSelf, "the confirm button");
            Assert.Equal("2", GameRun.TextAt("ScoreLeft"));
            Assert.Equal("0", GameRun.TextAt("ScoreRight"));
            var result = Object.FindObjectOfType<C_BattleResult>();
            Assert.Equal(result.playerRightResultBoard.GetComponent<RectTransform>().sizeDelta, result.playerLeftResultBoard.GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(trophies + 20, Data.PlayerTrophies);
            Assert.Equal(gold + G_FormulaOne.GetGoldRewardForWinMatch(C_PlayerManager.Instance.PlayerLevel), Data.PlayerGold);
            Assert.Equal(crowns + 2, Data.CrownChestCounter);
            Assert.Equal(chests + 1, Data.ChestOwned.allOwnedChest.Count);
            Assert.Equal(wins + 1, Data.TotalWinCount);
            Assert.Equal(1, Data.GameFinished);

            // Confirm returns to the menu, whose profile button must show the new trophy total.
            run.Click("ConfirmButton");
            run.WaitForScreen("01_MainMenuScene");
            Assert.Equal((trophies + 20).ToString(), GameRun.TextAt("PVPPanel/ProfileButton/TrophyBG/Text"));
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        [Theory]
        [InlineData(1, 0, 20, "+20")]
        [InlineData(0, 0, 0, "0")]
        [InlineData(0, 1, -15, "-15")]
        public void AtTimeOutMoreCoresWinAndEqualCoresDraw(int myCores, int aiCores, int trophyChange, string trophyText)
        {
            // A 3-second battle, so time runs out soon after the cores are taken.
            StartBattle(gameTime: 3f);
            Ai.stopAi = true;
            int trophies = Data.PlayerTrophies, gold = Data.PlayerGold;
            // Destroying one AI battery gives the player a core; destroying the player's battery 0
            // gives the AI one.
            if (myCores > 0) Tower(1).battleBatteries[0].TakeDamage(1e6);
            if (aiCores > 0) Tower(0).battleBatteries[0].TakeDamage(1e6);

            run.WaitUntil(() => Object.FindObjectOfType<C_BattleResult>() != null && Object.FindObjectOfType<C_BattleResult>().confirmButton.activeSelf, "the confirm button");

            Assert.Equal(trophies + trophyChange, Data.PlayerTrophies);
            Assert.Equal(trophyText, GameRun.TextAt("Rewards/Trophy/Text"));
            Assert.Equal(myCores.ToString(), GameRun.TextAt("ScoreLeft"));
            Assert.Equal(aiCores.ToString(), GameRun.TextAt("ScoreRight"));
            // A draw gives 7 gold; gold for a win or loss is not checked here.
            if (trophyChange == 0) Assert.Equal(gold + 7, Data.PlayerGold);
        }
    }
}
