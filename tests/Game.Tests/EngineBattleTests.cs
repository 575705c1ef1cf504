using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Records the engine messages the battle's scripts receive.
    public class EngineProbe : MonoBehaviour
    {
        public static readonly List<string> Calls = new List<string>();
        public bool animEnd;

        void OnTriggerEnter2D(Collider2D other) { Calls.Add(name + " enter " + other.name); }
        void OnTriggerExit2D(Collider2D other) { Calls.Add(name + " exit " + other.name); }
        void OnMouseDown() { Calls.Add(name + " down"); }
        void OnMouseEnter() { Calls.Add(name + " mouseEnter"); }
        void OnMouseDrag() { Calls.Add(name + " drag"); }
        void OnMouseUp() { Calls.Add(name + " up"); }
        public void ShootBullet(int shotId) { Calls.Add("ShootBullet " + shotId + " at " + Time.frameCount); }
        public void OnShootEnd(int shotId) { Calls.Add("OnShootEnd " + shotId + " at " + Time.frameCount); }
    }

    /// <summary>The physics, pointer and animator rules of the engine stand-in that the battle relies on.</summary>
    public class EngineBattleTests : IDisposable
    {
        readonly string _resources;
        readonly string _oldResources;

        public EngineBattleTests()
        {
            Player.Reset();
            EngineProbe.Calls.Clear();
            _resources = Path.Combine(Path.GetTempPath(), "engine-battle-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_resources);
            _oldResources = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", _resources);
        }

        public void Dispose()
        {
            Player.Reset();
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", _oldResources);
            Directory.Delete(_resources, true);
        }

        static GameObject Probe(string name, Vector3 position)
        {
            var go = new GameObject(name);
            go.AddComponent<EngineProbe>();
            go.transform.position = position;
            return go;
        }

        [Fact]
        public void BulletBodyFlyingThroughABatteryEntersAndExitsOnBothSidesOnceAndStaticCollidersNeverTrigger()
        {
            var battery = Probe("Battery", new Vector3(2f, 0f, 0f));
            battery.AddComponent<BoxCollider2D>();
            var bullet = Probe("Bullet", Vector3.zero);
            var trigger = bullet.AddComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            trigger.radius = 0.1f;
            bullet.AddComponent<Rigidbody2D>().velocity = new Vector2(4f, 0f);
            var wall = Probe("Wall", new Vector3(2f, 0f, 0f));   // overlaps the battery, but no body on either
            wall.AddComponent<BoxCollider2D>().isTrigger = true;

            Player.Run(1f);

            Assert.Equal(4f, bullet.transform.position.x, 2);
            Assert.Equal(new[]
            {
                "Battery enter Bullet", "Bullet enter Battery", "Bullet enter Wall", "Wall enter Bullet",
                "Battery exit Bullet", "Bullet exit Battery", "Bullet exit Wall", "Wall exit Bullet"
            }, EngineProbe.Calls);
        }

        [Fact]
        public void TileSwipeGetsDownOnTheFirstTileEnterOnTheSecondThenDragsOnTheFirst()
        {
            var first = Probe("TileA", Vector3.zero);
            first.AddComponent<BoxCollider2D>();
            var second = Probe("TileB", new Vector3(1f, 0f, 0f));
            second.AddComponent<BoxCollider2D>();
            Player.Step();

            MouseEvents.Down(new Vector2(0.1f, 0f));
            Assert.True(Input.GetMouseButton(0));
            MouseEvents.Move(new Vector2(1.1f, 0f));
            Player.Step();
            Player.Step();
            MouseEvents.Up(new Vector2(1.1f, 0f));

            Assert.Equal(new[] { "TileA down", "TileA mouseEnter", "TileA drag", "TileB mouseEnter", "TileA drag", "TileA up" }, EngineProbe.Calls);
            Assert.False(Input.GetMouseButton(0));
        }

        [Fact]
        public void RaycastAtAPointFindsTheNearestEnabledColliderOnAnActiveObject()
        {
            var platform = Probe("Platform", new Vector3(0f, 0f, 0f));
            platform.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            var behind = Probe("Behind", new Vector3(0f, 0f, 5f));
            behind.AddComponent<BoxCollider2D>().size = new Vector2(4f, 4f);

            Assert.Equal("Platform", Physics2D.Raycast(new Vector2(0.9f, 0.9f), Vector2.zero, 0).transform.name);
            Assert.Equal("Behind", Physics2D.Raycast(new Vector2(1.5f, 0f), Vector2.zero, 0).transform.name);
            platform.GetComponent<BoxCollider2D>().enabled = false;
            Assert.Equal("Behind", Physics2D.Raycast(Vector2.zero, Vector2.zero, 0).transform.name);
            behind.SetActive(false);
            Assert.False(Physics2D.Raycast(Vector2.zero, Vector2.zero, 0));
        }

        [Fact]
        public void AnimatorFromAViewFiresTheTriggeredStatesEventsThenFollowsNextAndSetsTheAnimatedField()
        {
            File.WriteAllText(Path.Combine(_resources, "P_Hero.json"), @"{""components"": [{""$type"": ""Game.Tests.EngineProbe""},
                {""$type"": ""Animator"", ""defaultState"": ""Idle"",
                 ""states"": [{""name"": ""Idle"", ""length"": 1, ""loop"": true},
                              {""name"": ""Shoot"", ""length"": 0.5, ""next"": ""Idle"",
                               ""events"": [{""time"": 0.25, ""function"": ""ShootBullet"", ""intParameter"": 2},
                                            {""time"": 0.5, ""function"": ""OnShootEnd"", ""intParameter"": 2}],
                               ""fields"": [{""time"": 0.5, ""component"": ""EngineProbe"", ""field"": ""animEnd"", ""value"": true}]}],
                 ""transitions"": [{""from"": ""Any"", ""to"": ""Shoot"", ""trigger"": ""Shoot""}]}]}");
            var hero = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("P_Hero"));
            var anim = hero.GetComponent<Animator>();
            Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));

            anim.SetTrigger("Shoot");
            Player.Step();
            Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot"));
            Player.Run(1f);

            Assert.Equal(new[] { "ShootBullet 2 at 15", "OnShootEnd 2 at 30" }, EngineProbe.Calls);
            Assert.True(hero.GetComponent<EngineProbe>().animEnd);
            Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        }
    }
}
