/*
 * Plays battles against an idle AI through a GameRun and checks each hero special and each
 * consumable by what it leaves on units, batteries and the field. Two table-driven tests walk the
 * Specials and Consumables arrays inside a single battle. FreshField resets the field before each
 * entry so one entry's shots, damage or objects cannot reach the next. A Round carries the placed
 * units into each entry's lambdas. Further tests drag a picked card through pointer input, draw an
 * undying hero from both decks, count health bars and measure a charged shot. UnitRuleTests builds
 * one Squarrel outside any battle and steps time with Player to check modifiers, damage, healing,
 * immunity and stuns.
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
    /// Every hero's attack and support specials and every consumable in a battle against the AI, as the
    /// battle's own classes join them: a special fired by a tap on a full platform, a consumable card
    /// dragged from its slot, and the objects each leaves on the field.
    /// </summary>
    public class HeroAndConsumableTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own run, torn down in
        /// Dispose.
        /// </summary>
        readonly GameRun run = new GameRun();

        public void Dispose()
        {
            run.Dispose();
        }

        /// <summary>
        /// Looked up anew on each access, so it follows whichever battle is loaded; Unity's
        /// FindObjectOfType returns null before one exists.
        /// </summary>
        static C_Battle Battle { get { return Object.FindObjectOfType<C_Battle>(); } }
        /// <summary>
        /// Tower 0 is the player's side and tower 1 the AI's, as the casts in Me and Ai show.
        /// </summary>
        static C_Tower Tower(int id) { return Battle.controllerTowerPlayers[id]; }
        /// <summary>
        /// A control of another type makes the cast throw, which fails the test at the first use.
        /// </summary>
        static C_TowerControl_Player Me { get { return (C_TowerControl_Player)Tower(0).towerControl; } }
        static C_TowerControl_AI Ai { get { return (C_TowerControl_AI)Tower(1).towerControl; } }

        /// <summary>A new player's battle against an AI of the lowest tier, the consumable picked in the pick screen; the
        /// AI stays idle. The deck holds every hero unless given, so that the battle loads every unit.</summary>
        void StartBattle(ConsumableType? consumable = null, params HeroId[] heroes)
        {
            // With no heroes given, ids 1 through 12 are each cast to HeroId and dealt as a
            // level-1 card.
            if (heroes.Length == 0) heroes = Enumerable.Range(1, 12).Select(i => (HeroId)i).ToArray();
            var deck = new DeckInfo { cards = heroes.Select(id => new CardInfo { heroId = id, level = 1 }).ToArray() };
            // The chosen consumable is the only owned entry; with none the owned list is empty and
            // the pick screen is skipped.
            var owned = consumable == null ? new List<ConsumablesInfo>() : new List<ConsumablesInfo> { new ConsumablesInfo(consumable.Value, 2) };
            run.LoadAiBattle(deck, owned);
            // Frame_0 is clicked only when a consumable is owned, picking it before Ready.
            if (consumable != null) run.Click("Frame_0");
            run.Click("ReadyButton");
            run.WaitUntil(() => Battle.timeStarted, "the battle start");
            // Set only once timeStarted is true, so the AI stays idle and only the heroes the
            // tests place act on the field.
            Ai.stopAi = true;
        }

        static S_Unit Place(int tower, HeroId id, int platform)
        {
            return GameRun.PlaceHero(Tower(tower), id, platform);
        }

        /// <summary>The field cleared of shots, walls and consumables, every battery full, enemy Squarrels on all five
        /// enemy platforms and the own platforms empty.</summary>
        static S_Unit[] FreshField()
        {
            // Object.Destroy takes effect at the end of the frame, so the Player.Step below lets
            // the removals land before the enemy platforms are filled again.
            foreach (var o in Object.FindObjectsOfType<S_UnitBullet>()) Object.Destroy(o.gameObject);
            foreach (var o in Object.FindObjectsOfType<S_Consumable>()) Object.Destroy(o.gameObject);
            foreach (var o in Object.FindObjectsOfType<S_CallingUnit>()) Object.Destroy(o.gameObject);
            for (int i = 0; i < 5; i++)
            {
                // Only own heroes are removed; enemy platforms get a new Squarrel each from the
                // Place calls below.
                if (Tower(0).battlePlatforms[i].UnitExists) Tower(0).RemoveHero(i);
                // Both towers' batteries go back to their maximum, so Hurt on a battery in a later
                // entry sees only that entry's damage.
                foreach (var t in new[] { Tower(0), Tower(1) }) t.battleBatteries[i].SetBatteryValue(t.battleBatteries[i].BatteryMaxHealth);
            }
            Player.Step();
            // Returned in platform order, so enemies[i] stands in lane i.
            return Enumerable.Range(0, 5).Select(i => Place(1, HeroId.SQUARREL, i)).ToArray();
        }

        static void Tap(S_Unit unit)
        {
            // A press and release at the platform's position, which the tests use as the tap that
            // fires a full special.
            MouseEvents.Down(unit.unitPlatform.transform.position);
            MouseEvents.Up(unit.unitPlatform.transform.position);
        }

        /// <summary>
        /// Compared with the maximum, so any damage counts, and a heal back to full hides it.
        /// </summary>
        static bool Hurt(S_Unit u) { return u.Health < u.MaxHealth; }
        /// <summary>
        /// Reads the Animator's Stunned bool, the same flag UnitRuleTests checks.
        /// </summary>
        static bool Stunned(S_Unit u) { return u.GetComponent<Animator>().GetBool("Stunned"); }
        static bool Hurt(S_BattleBattery b) { return b.GetBatteryValue() < b.BatteryMaxHealth; }
        static S_BattleBattery EnemyBattery(int i) { return Tower(1).battleBatteries[i]; }

        /// <summary>
        /// Holds one Specials entry's units so the table's lambdas can reach them; Check puts the
        /// hero's name in front of each message so a failing entry names itself.
        /// </summary>
        class Round
        {
            public HeroId hero;
            public S_Unit attacker, supporter, ally;
            public S_Unit[] enemies;
            public void Check(bool ok, string what) { Assert.True(ok, hero + ": " + what); }
        }

        // Per hero: what shows a while after the two taps (when the shots have flown), and whether the support
        // special stops an enemy shot fired at the same time in lane 3. The attacker is on platform 0, the
        // supporter on 1, a hurt ally on 2; a Squarrel on every enemy platform.
        static readonly (HeroId hero, float midAt, Action<Round> mid, float lateAt, Action<Round> late, bool blocks)[] Specials =
        {
            (HeroId.SQUARREL, 0.5f, r => r.Check(r.enemies.All(Stunned), "stunrels stun every enemy"),
                1.6f, r => r.Check(Hurt(r.enemies[0]) && r.enemies.All(Hurt), "three nuts hit the lane, stunrels hurt all"), false),
            (HeroId.COMBATWOMBAT, 0f, null, 1.9f, r => r.Check(Hurt(EnemyBattery(2)) && !Hurt(EnemyBattery(0)), "the blast hits the enemy main core"), true),
            (HeroId.GUERRILIPHANT, 0f, null, 2.2f, r =>
            {
                // By the rule UnitRuleTests shows, a damage-taken value of 0.5 turns 100 damage
                // into 50.
                r.Check(r.attacker.statsModContainer.DamageTakenModValue == 0.5, "the attacker takes half damage");
                r.Check(Hurt(r.enemies[0]), "three ghosts hit the lane");
                r.Check(Stunned(r.enemies[1]) && Hurt(r.enemies[1]), "the roar stuns and hurts the supporter's lane");
            }, false),
            (HeroId.HAPPYHORSIE, 0f, null, 0.5f, r =>
            {
                // The attacker lost 100 before the tap, so health above max - 100 shows a heal
                // landed, not that health is full.
                r.Check(r.attacker.Health > r.attacker.MaxHealth - 100, "the attack special heals the attacker");
                // The ally on platform 2 also lost 100, so any rise shows the heal went past the
                // supporter on platform 1.
                r.Check(r.ally.Health > r.ally.MaxHealth - 100, "the large heal reaches the next platform");
            }, false),
            (HeroId.LAZYLARVAE, 0f, null, 2.3f, r =>
            {
                // Battery 0 sits behind lane 0, so its damage shows the shot went through the
                // enemy Squarrel.
                r.Check(Hurt(r.enemies[0]) && Hurt(EnemyBattery(0)), "the power shot pierces the enemy hero to its battery");
                // Immune is read after the wait, when the lift must be over while stun and damage
                // remain.
                r.Check(r.enemies.All(u => Stunned(u) && Hurt(u) && !u.Immune), "webs lift, stun and drop every enemy");
            }, false),
            (HeroId.PENGUINATOR, 1f, r =>
                {
                    // Five barrage shots: four at the Squarrels on platforms 0 to 3 and one at the
                    // battery behind platform 4, emptied and locked for this hero.
                    r.Check(Object.FindObjectsOfType<S_UnitBullet>().Count(b => b.name.StartsWith("P_Barrage")) == 5, "the barrage flies at four heroes and the battery behind the locked empty platform");
                    r.Check(Object.FindObjectOfType<S_H_Penguinator_Support>() != null, "the homing rocket flies");
                },
                2.4f, r =>
                {
                    // enemies[4] was taken off platform 4 for Penguinator, so only the first four
                    // are checked.
                    r.Check(r.enemies.Take(4).All(Hurt), "the barrage hits every hero");
                    // The rocket object is gone by the later check, which shows it has struck.
                    r.Check(Object.FindObjectOfType<S_H_Penguinator_Support>() == null, "the homing rocket hit");
                }, false),
            (HeroId.PLATYPUSREX, 0.7f, r => r.Check(Stunned(r.enemies[1]) && Hurt(r.enemies[1]), "the stun shot hits the supporter's lane"),
                1.9f, r => r.Check(Hurt(r.enemies[0]), "three shots hit the lane"), false),
            (HeroId.PONYTALE, 0f, null, 0.9f, r =>
            {
                r.Check(r.enemies.All(Hurt), "the array hurts every enemy");
                r.Check(r.attacker.Health > r.attacker.MaxHealth - 100 && r.ally.Health > r.ally.MaxHealth - 100, "allies are healed");
                // The supporter was at full health before the tap, so any loss comes from its own
                // special.
                r.Check(Hurt(r.supporter), "the supporter pays with its own health");
            }, false),
            (HeroId.PSYCHICCAT, 0f, null, 2.3f, r =>
            {
                // FreshField refilled all five enemy batteries for this round, so each one hurt
                // shows the sweep reached every lane.
                r.Check(r.enemies.All(Hurt) && Enumerable.Range(0, 5).All(i => Hurt(EnemyBattery(i))), "the laser sweeps every enemy hero and battery");
                r.Check(new[] { r.attacker, r.supporter, r.ally }.All(u => u.statsModContainer.DamageTakenModValue == 0.5), "allies take half damage");
            }, false),
            (HeroId.SONICBELUGA, 0f, null, 2.2f, r => r.Check(r.enemies.All(u => Stunned(u) && Hurt(u)), "the wave stuns every enemy"), true),
            (HeroId.SPACEMONKEY, 0f, null, 2.3f, r => r.Check(r.enemies.Count(u => Stunned(u) && Hurt(u)) == 2, "two throws stun two enemies"), true),
            (HeroId.STRANGECREATURE, 0f, null, 2.3f, r =>
            {
                r.Check(Hurt(r.enemies[0]), "the ghost hits the lane");
                // Negative means more damage: with -0.5, 100 damage lands as 150 by the same rule.
                r.Check(r.enemies.All(u => u.statsModContainer.DamageTakenModValue == -0.5), "marked enemies take more damage");
            }, false),
        };

        [Fact]
        public void EveryHeroFiresItsAttackSpecialFromAnAttackPlatformAndItsSupportSpecialFromASupportPlatform()
        {
            // One battle serves all twelve entries; each round rebuilds the field, not the battle.
            StartBattle();
            foreach (var (hero, midAt, mid, lateAt, late, blocks) in Specials)
            {
                var r = new Round { hero = hero, enemies = FreshField() };
                // The same hero stands on platform 0 and platform 1, so only the platform decides
                // which special a tap fires.
                r.attacker = Place(0, hero, 0);
                r.supporter = Place(0, hero, 1);
                r.ally = Place(0, HeroId.SQUARREL, 2);
                // Attacker and ally lose 100 so heals show; the supporter stays full so a special
                // that costs its own health shows.
                r.attacker.TakeDamage(100);
                r.ally.TakeDamage(100);
                if (hero == HeroId.PENGUINATOR)
                {
                    // The Penguinator barrage check needs enemy platform 4 empty and locked; the
                    // lock is lifted again at the end of the round.
                    Tower(1).RemoveHero(4);
                    Tower(1).battlePlatforms[4].SetPlatformLockedState(true);
                }
                // Both copies are the same hero type, so one share of 20 special bullets is
                // expected to fill both bars; the check below fails the round otherwise.
                Tower(0).DistributeSpecialBullets(r.attacker.heroType, 20);
                r.Check(r.attacker.SpecialReady && r.supporter.SpecialReady, "the bars are full");

                Tap(r.attacker);
                Tap(r.supporter);
                // A count of 0 right after the taps shows each tap spent its bar at once.
                r.Check(r.attacker.SpecialCount == 0 && r.supporter.SpecialCount == 0, "a tap spends the bar");
                // Only for heroes whose support special blocks: enemy Squarrel 3 fires into lane 3
                // just after the taps.
                if (blocks) r.enemies[3].AddBullet(new BulletInfo(3), false);
                if (mid != null)
                {
                    run.Wait(midAt);
                    mid(r);
                }
                run.Wait(lateAt - midAt);
                late(r);
                if (blocks)
                    r.Check(!Hurt(Tower(0).battleBatteries[3]) && Object.FindObjectsOfType<S_UnitBullet>().All(b => b.towerId == 0), "the support special stops an enemy shot");
                // Run in every round, not only Penguinator's, so the next FreshField finds
                // platform 4 open.
                Tower(1).battlePlatforms[4].SetPlatformLockedState(false);
            }

            // Three ghosts or a barrage can reach a battery in the same step: it counts as one core.
            EnemyBattery(1).SetBatteryValue(1);
            // A battery at 1 health takes two hits of 50: the first empties it, the second falls
            // on an empty battery and must not add a second core, so the gain stays 1.
            EnemyBattery(1).TakeDamage(50);
            EnemyBattery(1).TakeDamage(50);
            Assert.Equal(1, Tower(0).GetPlayerCoreGain());

            // A hero that leaves while its bar still fills leaves the bar empty.
            Place(0, HeroId.SQUARREL, 0).AddSpecialBullet(new BulletInfo(10));
            // AddSpecialBullet starts the new Squarrel's bar filling; the hero leaves 0.2 s into
            // the fill, and 0.5 s more gives any leftover fill time to show.
            run.Wait(0.2f);
            Tower(0).RemoveHero(0);
            run.Wait(0.5f);
            Assert.Equal(0f, Tower(0).battlePlatforms[0].platformIndicator.fillImage.fillAmount);
            // Errors inside the game's own code are logged rather than thrown into the test, so
            // the run's log is scanned for them.
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        // Per consumable: where it is dropped (an enemy platform, an own platform, the board), what the card passes
        // on, and what shows once it has acted. The own Squarrel is on platform 0, a Squarrel on every enemy platform.
        static readonly (ConsumableType type, Vector3 at, Func<object[]> args, float after, Action<S_Unit, S_Unit[]> check)[] Consumables =
        {
            (ConsumableType.CALLING_CARD, new Vector3(-5.5f, -2f), () => new object[] { new CallingCardInitInfo { unitType = CallingUnitType.ROBOMAN_HEAVY } }, 2.4f,
                (mine, e) => Assert.True(Object.FindObjectOfType<S_CU_RobomanHeavy>().transform.parent == Tower(0).battlePlatforms[4].transform
                    && e[4].Health == e[4].MaxHealth * 0.75, "a Roboman beams onto the nearest platform and shoots a quarter of a hero's health")),
            (ConsumableType.ENERGY_BAR, Vector3.zero, () => new object[0], 0.2f,
                (mine, e) => Assert.Equal(1, mine.statsModContainer.SkillGainModValue)),
            (ConsumableType.FLASH_BANG, new Vector3(5.5f, 0f), () => new object[0], 0.2f,
                (mine, e) => Assert.True(Stunned(e[1]) && Stunned(e[2]) && Stunned(e[3]) && !Stunned(e[0]) && !Stunned(mine), "the flash stuns the heroes it covers")),
            (ConsumableType.HONEYCOMB_BARRIER, Vector3.zero, () => new object[] { Vector3.zero }, 2.8f, (mine, e) =>
                Assert.True(Hurt(e[3]) && !Hurt(Tower(0).battleBatteries[3]) && Hurt(e[0]), "the barrier sends an enemy shot back and lets the own shot through")),
            (ConsumableType.JOLLY_BOMB, new Vector3(5.5f, 0f), () => new object[0], 0.2f,
                (mine, e) => Assert.True(e[2].Health == e[2].MaxHealth / 2 && !Hurt(e[0]), "the bomb takes half a hero's health where it lands")),
            (ConsumableType.MAGIC_CUBE, Vector3.zero, () => new object[] { Vector3.zero }, 2.2f,
                (mine, e) => Assert.Equal(20, Me.CurrentEnergyCount)),
            (ConsumableType.OOGLITAR, Vector3.zero, () => new object[] { Vector3.zero }, 2.2f,
                (mine, e) => Assert.True(Hurt(e[0]) && mine.SpecialCount == 5 && mine.GetComponentInChildren<S_ConFireBuff_Ogglitar>() == null, "the fire buff gives five shots, then goes")),
            (ConsumableType.OOGLY_STATUE, new Vector3(0f, 0f), () => new object[0], 1.5f,
                (mine, e) => Assert.True(Me.CurrentEnergyCount >= 5, "the statue clears the tiles under it")),
            (ConsumableType.REPLICATOR_3000, new Vector3(-5.5f, 2f), () => new object[0], 1f,
                (mine, e) => Assert.All(Tower(0).battlePlatforms, p => Assert.Equal(HeroId.SQUARREL, p.Unit.heroId))),
            (ConsumableType.SKUNK, new Vector3(5.5f, 0f), () => new object[0], 2.2f,
                (mine, e) => Assert.True(Math.Abs(e[2].Health - e[2].MaxHealth * 0.9) < 0.01 && e[2].GetComponentInChildren<S_ConBullet_Skunk>() != null && !Hurt(e[0]), "the poison takes 5 % a second")),
            (ConsumableType.THE_CLAW, new Vector3(5.5f, 0.1f), () => new object[0], 1.7f,
                (mine, e) => Assert.True(!Tower(1).battlePlatforms[2].UnitExists && Tower(0).battlePlatforms[2].Unit.heroId == HeroId.SQUARREL, "the claw steals the enemy hero onto the free own platform")),
            (ConsumableType.THE_CLAW, new Vector3(-5.5f, 2.1f), () => new object[0], 1.7f,
                (mine, e) => Assert.True(mine != null && Tower(0).unitList.Count == 1, "the claw leaves an own hero alone")),
            // An immune enemy hero (as one webbed, or grabbed by another claw) is left alone too.
            (ConsumableType.THE_CLAW, new Vector3(5.5f, 0.1f), () => { Tower(1).battlePlatforms[2].Unit.SetUnitImmunity(true); return new object[0]; }, 1.7f,
                (mine, e) => Assert.True(e[2] != null && Tower(0).unitList.Count == 1, "the claw leaves an immune enemy hero alone")),
            // With every own platform taken the hook still pulls the enemy hero away, and the claw goes.
            (ConsumableType.THE_CLAW, new Vector3(5.5f, 0.1f), () => { for (int p = 1; p < 5; p++) Place(0, HeroId.SQUARREL, p); return new object[0]; }, 1.7f,
                (mine, e) => Assert.True(e[2] == null && Object.FindObjectOfType<S_ConObj_TheClaw>() == null, "the claw with no free platform goes")),
            (ConsumableType.UNDYING_HERO, new Vector3(-5.5f, -2f), () => new object[] { new UndyingHeroInitInfo { platformId = 4,
                    allHeroesInHand = new List<HeroId> { HeroId.SPACEMONKEY, HeroId.PONYTALE }, heroId = new[] { 0, 1 }, heroLevel = new[] { 1, 1 } } }, 0.2f,
                (mine, e) =>
                {
                    // The first hero in allHeroesInHand, SPACEMONKEY, is expected on platform 4,
                    // the platformId the init info names.
                    var undying = Tower(0).battlePlatforms[4].Unit;
                    Assert.Equal(HeroId.SPACEMONKEY, undying.heroId);
                    // Max health is half what HeroHp gives for level 1 and the hero's base health.
                    Assert.Equal(G_FormulaOne.HeroHp(1, D_AllStaticDatas.GetHeroCardInfo(HeroId.SPACEMONKEY).baseStats.health) / 2, undying.MaxHealth);
                    // 1e6 is far above any hero's maximum, so the unit dies; two steps give the
                    // next hero in hand, PONYTALE, time to take the platform.
                    undying.TakeDamage(1e6);
                    Player.Step();
                    Player.Step();
                    Assert.Equal(HeroId.PONYTALE, Tower(0).battlePlatforms[4].Unit.heroId);
                }),
        };

        [Fact]
        public void EveryConsumableDoesWhatItsObjectDoesWhereItIsDropped()
        {
            // One battle for every entry; each round adds the consumable's object, refreshes the
            // field and places one own Squarrel on platform 0.
            StartBattle();
            foreach (var (type, at, args, after, check) in Consumables)
            {
                // The coroutine runs on the battle's MonoBehaviour and gets one step before the
                // consumable is placed.
                Battle.StartCoroutine(Battle.AddConsumableObject(type));
                Player.Step();
                var enemies = FreshField();
                var mine = Place(0, HeroId.SQUARREL, 0);
                // Energy starts at 0, so MAGIC_CUBE's 20 and the statue's at least 5 count only
                // what that consumable gave.
                Me.SetEnergyValue(0);
                // args() runs here, after the field is fresh, so the Claw entries' setup (an
                // immune hero, filled platforms) acts on this round's units.
                Tower(0).PlaceConsumable(type, at).InitializeConsumableObject(args());
                if (type == ConsumableType.HONEYCOMB_BARRIER)
                {
                    // Enemy Squarrel 3 fires into lane 3 and the own Squarrel into lane 0, so the
                    // barrier check sees one shot sent back and one let through.
                    enemies[3].AddBullet(new BulletInfo(3), false);
                    mine.AddBullet(new BulletInfo(3), false);
                }
                run.Wait(after);
                check(mine, enemies);
            }
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        /// <summary>
        /// Drags take screen points while MouseEvents take world points; the main camera converts
        /// world to screen.
        /// </summary>
        static Vector2 ScreenPoint(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y)); }

        [Fact]
        public void APickedCardDraggedOntoTheFieldDoesItsWorkThenCoolsDownAndOneDraggedBackShortReturnsToItsSlot()
        {
            StartBattle(ConsumableType.JOLLY_BOMB);
            var enemies = FreshField();
            var card = Object.FindObjectOfType<S_ConCard_JollyBomb>();
            var rect = card.GetComponent<RectTransform>();
            // The card's slot position, used after each drag to show the card came back.
            var slot = rect.anchoredPosition;
            // The card begins in cooldown; drags start only once it has ended.
            run.WaitUntil(() => !Me.cooldownMask.enabled, "the first cooldown");

            // A drag of 40 by 30 screen pixels ends off the field: the card goes back with no bomb
            // object and no cooldown.
            PointerInput.Drag(card.gameObject, card.transform.position, (Vector2)card.transform.position + new Vector2(40f, 30f));
            Player.Step();
            Assert.Equal(slot, rect.anchoredPosition);
            Assert.Null(Object.FindObjectOfType<S_ConObj_JollyBomb>());
            Assert.False(Me.cooldownMask.enabled);

            // World point (5.5, 0) lies over enemy platform 2, the same drop as the JOLLY_BOMB
            // table entry, which halves that hero.
            PointerInput.Drag(card.gameObject, card.transform.position, ScreenPoint(5.5f, 0f));
            Player.Step();
            Assert.Equal(slot, rect.anchoredPosition);
            Assert.Equal(enemies[2].MaxHealth / 2, enemies[2].Health);
            Assert.True(Me.cooldownMask.enabled);

            // (5.5, 2) lies over enemy platform 0; during the cooldown this drop does nothing, and
            // the same drop after it halves enemies[0].
            PointerInput.Drag(card.gameObject, card.transform.position, ScreenPoint(5.5f, 2f));
            Player.Step();
            Assert.False(Hurt(enemies[0]));
            run.WaitUntil(() => !Me.cooldownMask.enabled, "the cooldown");
            PointerInput.Drag(card.gameObject, card.transform.position, ScreenPoint(5.5f, 2f));
            Player.Step();
            Assert.Equal(enemies[0].MaxHealth / 2, enemies[0].Health);
        }

        [Fact]
        public void TheUndyingHeroCardOfAnAiMatchDrawsOnBothDecksAndKeepsAHeroOnTheFreePlatformNearestTheDrop()
        {
            // The player's deck holds only Squarrel, so every other hero in the card's list must
            // come from the AI deck.
            StartBattle(ConsumableType.UNDYING_HERO, HeroId.SQUARREL);
            var card = Object.FindObjectOfType<S_ConCard_UndyingHero>();
            var aiHeroes = Battle.battleBoardData.players[1].playerDeck.cards.Select(c => c.heroId);
            // Union yields the first sequence, then only new items of the second, so the expected
            // list is Squarrel followed by the AI heroes not already in it.
            Assert.Equal(new[] { HeroId.SQUARREL }.Union(aiHeroes), card.allHeroInDeck);

            // Readies the card at once instead of waiting out its cooldown.
            card.SetCardReady();
            Player.Step();
            // Own platforms sit at y = 2 - index, so y -1.8 is nearest platform 4 at y -2, where
            // the hero is expected.
            PointerInput.Drag(card.gameObject, card.transform.position, ScreenPoint(-5.7f, -1.8f));
            run.Wait(0.1f);
            var undying = Tower(0).battlePlatforms[4].Unit;
            Assert.Contains(undying.heroId, card.allHeroInDeck);
            // The level comes from the unit's own card, so the half-health rule holds for
            // whichever hero was drawn.
            Assert.Equal(undying.MaxHealth, G_FormulaOne.HeroHp(undying.GetHeroCardFromCurrent().level, D_AllStaticDatas.GetHeroCardInfo(undying.heroId).baseStats.health) / 2);
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }

        [Fact]
        public void TwoHeroesBeamedInTogetherHaveABarEach()
        {
            StartBattle(null, HeroId.SQUARREL);
            // Waits out the board's first fill so its bullets do not hurt a hero before the bars
            // are read.
            run.WaitUntil(() => !Object.FindObjectOfType<C_Grid>().IsFilling, "the board's first fill and its bullets");
            FreshField();
            var card = G_FormulaOne.GenerateHeroCard(1, D_AllStaticDatas.GetHeroCardInfo(HeroId.SQUARREL));
            // The same card object is placed twice, two steps apart, the second while the first is
            // still arriving.
            var first = Tower(0).PlaceHero(card, 0);
            Player.Step();
            Player.Step();
            Tower(0).PlaceHero(card, 1);
            run.Wait(1.5f);
            first.TakeDamage(100);
            run.Wait(0.5f);

            var bars = Object.FindObjectsOfType<S_HeroHealthBar>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.sliderHeroHealthBar).ToList();
            // Seven active bars: the two own Squarrels and the five enemy Squarrels from
            // FreshField; only the first own hero, hurt by 100, is below its maximum.
            Assert.Equal(7, bars.Count);
            Assert.Single(bars, b => b.value < b.maxValue);
        }

        [Fact]
        public void AGhostHerosChargedNormalShotTakesItsChargesOnce()
        {
            StartBattle(null, HeroId.COMBATWOMBAT);
            run.WaitUntil(() => !Object.FindObjectOfType<C_Grid>().IsFilling, "the board's first fill and its bullets");
            var enemies = FreshField();
            var wombat = Place(0, HeroId.COMBATWOMBAT, 0);

            // A normal shot of one charge is queued on the Combat Wombat.
            wombat.AddBullet(new BulletInfo(1), false);
            run.WaitUntil(() => Hurt(enemies[0]), "the ghost's shot");

            // The loss must equal the card's damage times GetBulletFinalDamage(1), to 3 decimal
            // places; charges counted twice would give a larger loss.
            Assert.Equal(wombat.GetHeroCardFromCurrent().stats.damage * G_FormulaOne.GetBulletFinalDamage(1), enemies[0].MaxHealth - enemies[0].Health, 3);
        }
    }

    /// <summary>The rules the specials and consumables rest on: stats modifiers and their stacking, damage with
    /// modifiers, healing, immunity and stuns, on a Squarrel unit as the battle makes it.</summary>
    public class UnitRuleTests : IDisposable
    {
        readonly S_Unit unit;
        /// <summary>
        /// Collects every damage value OnUnitTakeDamage reports, in order, so tests can check both
        /// what was reported and what was skipped.
        /// </summary>
        readonly List<double> reported = new List<double>();

        public UnitRuleTests()
        {
            // Player is reset before the static data and the unit exist, so the unit's time starts
            // from a clean state; Dispose resets it again.
            Player.Reset();
            D_AllStaticDatas.InitializeStaticData();
            unit = Object.Instantiate(Resources.Load<GameObject>("Battle/Units/P_Unit_Squarrel")).GetComponent<S_Unit>();
            // A level-1 Squarrel card, with no tower or third argument, is enough for the rules
            // checked here.
            unit.InitializeUnit(null, G_FormulaOne.GenerateHeroCard(1, D_AllStaticDatas.GetHeroCardInfo(HeroId.SQUARREL)), null);
            unit.OnUnitTakeDamage += (sender, e) => reported.Add(e.damage);
        }

        public void Dispose()
        {
            Player.Reset();
        }

        [Fact]
        public void DamageTakenModifiersAddUpUntilTheyEndAndASkillGainModifierReplacesTheLastOne()
        {
            var mods = new StatsModifierContainer();
            var ended = new List<string>();
            // 0.2 and 0.3 add to 0.5; the second SkillGainSM replaces the first and fires its end
            // callback, leaving three modifiers.
            mods.AddStatsModifier(new DamageTakenSM(0.2, 1f, null, () => ended.Add("0.2")));
            mods.AddStatsModifier(new DamageTakenSM(0.3, 2f, null, () => ended.Add("0.3")));
            mods.AddStatsModifier(new SkillGainSM(1, 5f, null, null, () => ended.Add("replaced 1")));
            mods.AddStatsModifier(new SkillGainSM(2, 5f, null, null, null));
            Assert.Equal(0.5, mods.DamageTakenModValue, 6);
            Assert.Equal(2, mods.SkillGainModValue);
            Assert.Equal(3, mods.ModCount);

            // After 1 s the 1 s modifier ends: 0.5 - 0.2 = 0.3; after 1 s more the 2 s one ends
            // too, leaving 0.
            mods.UpdateStatsModList(1f);
            Assert.Equal(0.3, mods.DamageTakenModValue, 6);
            mods.UpdateStatsModList(1f);
            Assert.Equal(0, mods.DamageTakenModValue);
            // The replaced modifier ends first, on replacement; the others follow in the order
            // they expire.
            Assert.Equal(new[] { "replaced 1", "0.2", "0.3" }, ended);
            // The 5 s skill-gain modifier is still live after 2 s.
            Assert.Equal(2, mods.SkillGainModValue);
        }

        [Fact]
        public void DamageIsLessenedOrRaisedByTheModifiersForTheirTimeAHealStopsAtTheMaximumAndAnImmuneUnitTakesNothing()
        {
            double max = unit.MaxHealth;
            // 0.5 and -0.25 add up to 0.25, so 100 damage lands as 100 × (1 - 0.25) = 75.
            unit.AddStatsModifier(new DamageTakenSM(0.5, 1f, null, null));
            unit.AddStatsModifier(new DamageTakenSM(-0.25, 1f, null, null));
            unit.TakeDamage(100);
            Assert.Equal(max - 75, unit.Health);
            // 1.1 s runs past both 1 s modifiers, so the next 100 lands in full and health stands
            // at max - 175.
            Player.Run(1.1f);
            unit.TakeDamage(100);
            Assert.Equal(max - 175, unit.Health);

            // Negative damage heals: -1000 from max - 175 is capped at the maximum, and the event
            // reports -175, the amount actually healed.
            unit.TakeDamage(-1000);
            Assert.True(unit.HealthFull);
            Assert.Equal(new[] { 75.0, 100.0, -175.0 }, reported.Select(d => Math.Round(d)));

            unit.SetUnitImmunity(true);
            // An immune unit takes nothing and raises no event, so the report count stays at 3.
            unit.TakeDamage(100);
            Assert.True(unit.HealthFull);
            Assert.Equal(3, reported.Count);
        }

        [Fact]
        public void AStunHoldsTheUnitAndItsSpecialTillItEndsAndOnlyALongerStunExtendsIt()
        {
            // Ten special bullets fill the bar, which the stun must then hold back.
            unit.AddSpecialBullet(new BulletInfo(10));
            Assert.True(unit.SpecialReady);
            var anim = unit.GetComponent<Animator>();

            unit.StunUnit(false, 2f);
            Player.Run(1f);
            // At 1 s into a 2 s stun, a 0.5 s stun would end sooner than the 1 s left, so it
            // changes nothing; at 2.1 s the unit is free and its bar ready again.
            unit.StunUnit(false, 0.5f);
            Assert.True(anim.GetBool("Stunned"));
            Assert.False(unit.SpecialReady);
            Player.Run(1.1f);
            Assert.False(anim.GetBool("Stunned"));
            Assert.True(unit.SpecialReady);

            // A 3 s stun after a 1 s stun extends it: still stunned at 2 s, free by 3.1 s.
            unit.StunUnit(false, 1f);
            unit.StunUnit(false, 3f);
            Player.Run(2f);
            Assert.True(anim.GetBool("Stunned"));
            Player.Run(1.1f);
            Assert.False(anim.GetBool("Stunned"));
        }
    }
}
