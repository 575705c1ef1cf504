/*
 * Tests the static EventDispatcher and the UIManager panel loader. EventDispatcher keeps its
 * listeners in static state for the whole run, so each dispatcher test registers under fresh
 * Guid-based names. Those tests check matching by name and argument type, removal, changes made
 * during a dispatch, and a listener that throws. UIManagerTests writes a one-panel Resources
 * folder to disk for each test, points GAME_RESOURCES_DIR at it and creates RootUI. It then drives
 * open, close and reload through ProbePanel, which counts the calls UIManager makes on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Framework.Common.Event;
using UnityEngine;
using Xunit;

// Engine state (objects, Resources root, event listeners) is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class EventDispatcherTests
    {
        // Listeners stay registered across tests, so each test uses its own event names.
        static string NewName()
        {
            // The N format gives 32 hex digits without hyphens, so no two tests share a name.
            return "Test." + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void TriggerReachesListenersOfThatNameAndArgumentTypeOnly()
        {
            string name = NewName(), other = NewName();
            var calls = new List<string>();
            EventDispatcher.AddListener(name, () => calls.Add("plain"));
            EventDispatcher.AddListener<int>(name, i => calls.Add("int " + i));
            EventDispatcher.AddListener<string>(name, s => calls.Add("string " + s));
            EventDispatcher.AddListener<int>(other, i => calls.Add("other " + i));

            // A trigger reaches only listeners with that name and argument type: the int 5 reaches
            // the int listener alone, and the int listener under the other name is never called.
            EventDispatcher.TriggerEvent(name, 5);
            EventDispatcher.TriggerEvent(name, "x");
            EventDispatcher.TriggerEvent(name);
            // Triggering a name that has no listeners adds nothing to calls.
            EventDispatcher.TriggerEvent(NewName(), 1);

            Assert.Equal(new[] { "int 5", "string x", "plain" }, calls);
        }

        [Fact]
        public void RemovedListenerIsNotCalledAndRemovingAnAbsentOneIsHarmless()
        {
            string name = NewName();
            int count = 0;
            Action<bool> listener = b => count++;
            // The Action<bool> type picks the bool overload, and the same instance is later passed
            // to RemoveListener.
            EventDispatcher.AddListener(name, listener);
            EventDispatcher.TriggerEvent(name, true);
            EventDispatcher.RemoveListener(name, listener);
            // A second removal, and a removal under a name never used, are both accepted without
            // effect.
            EventDispatcher.RemoveListener(name, listener);
            EventDispatcher.RemoveListener(NewName(), () => { });
            EventDispatcher.TriggerEvent(name, true);

            // Only the trigger before the removal counted.
            Assert.Equal(1, count);
        }

        [Fact]
        public void ListenersAddedOrRemovedDuringADispatchTakeEffectFromTheNextCall()
        {
            string name = NewName();
            var calls = new List<string>();
            Action late = () => calls.Add("late");
            Action added = () => calls.Add("added");
            // During each dispatch this first listener removes late and adds added.
            EventDispatcher.AddListener(name, () =>
            {
                calls.Add("first");
                EventDispatcher.RemoveListener(name, late);
                EventDispatcher.AddListener(name, added);
            });
            EventDispatcher.AddListener(name, late);

            EventDispatcher.TriggerEvent(name);
            // late, removed during this dispatch, is already skipped in it, and added does not run
            // in the dispatch that added it.
            Assert.Equal(new[] { "first" }, calls);

            EventDispatcher.TriggerEvent(name);
            // On the second trigger, added runs once even though the first listener adds it again
            // during that trigger.
            Assert.Equal(new[] { "first", "first", "added" }, calls);
        }

        [Fact]
        public void AThrowingListenerDoesNotStopTheOthers()
        {
            string name = NewName();
            var seen = new List<string>();
            // The first listener throws, yet the second one, registered after it, still receives
            // the path.
            EventDispatcher.AddListener<string>(name, path => { throw new NullReferenceException(path); });
            EventDispatcher.AddListener<string>(name, path => seen.Add(path));

            EventDispatcher.TriggerEvent(name, "Panel/Button");

            Assert.Equal(new[] { "Panel/Button" }, seen);
        }
    }

    /// <summary>
    /// A panel that records what UIManager calls on it.
    /// </summary>
    public class ProbePanel : BasePanel
    {
        /// <summary>
        /// Counts and last arguments show how often UIManager called each hook and with what.
        /// </summary>
        public int SetParamsCount { get; private set; }
        public object[] LastParams { get; private set; }
        public int ClosedCount { get; private set; }

        public override void SetParams(params object[] args)
        {
            SetParamsCount++;
            LastParams = args;
        }

        public override void OnPanelClosed()
        {
            ClosedCount++;
        }
    }

    public class UIManagerTests : IDisposable
    {
        readonly string _resources;
        readonly string _oldResources;
        readonly GameObject _rootUI;

        // The panel view lives in a temporary Resources folder of the test's own.
        public UIManagerTests()
        {
            // Each test instance gets a unique temp folder holding UI/ProbePanel.json, a view
            // whose only component is ProbePanel.
            _resources = Path.Combine(Path.GetTempPath(), "uimanager-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_resources, "UI"));
            File.WriteAllText(Path.Combine(_resources, "UI", "ProbePanel.json"),
                "{\"name\": \"ProbePanel\", \"components\": [{\"$type\": \"Game.Tests.ProbePanel\"}], \"children\": []}");
            // The previous value is kept for Dispose to restore; restoring null removes the
            // variable.
            _oldResources = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", _resources);
            // UIManager parents opened panels under this RootUI object.
            _rootUI = new GameObject("RootUI");
        }

        public void Dispose()
        {
            // Destroys RootUI with any panel under it, then restores the resources root before the
            // folder is deleted.
            UnityEngine.Object.DestroyImmediate(_rootUI);
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", _oldResources);
            Directory.Delete(_resources, true);
        }

        [Fact]
        public void OpeningLoadsThePanelUnderRootUIAndPassesTheParamsOnEveryOpen()
        {
            var manager = new UIManager();

            // The first open loads the view from the folder and calls SetParams with the given
            // arguments.
            manager.OpenPanel<ProbePanel>("first", 1);
            var panel = (ProbePanel)manager.GetPanel(typeof(ProbePanel));
            Assert.NotNull(panel);
            Assert.Same(_rootUI.transform, panel.transform.parent);
            // The panel keeps the view's name, with no clone suffix.
            Assert.Equal("ProbePanel", panel.name);
            Assert.Equal(new object[] { "first", 1 }, panel.LastParams);

            // A second open reuses the loaded instance and calls SetParams again.
            manager.OpenPanel<ProbePanel>("second");
            Assert.Same(panel, manager.GetPanel(typeof(ProbePanel)));
            Assert.Equal(2, panel.SetParamsCount);
            Assert.Equal(new object[] { "second" }, panel.LastParams);
        }

        [Fact]
        public void ClosingHidesThePanelAndCallsOnPanelClosedOnce()
        {
            var manager = new UIManager();
            manager.OpenPanel<ProbePanel>();
            var panel = (ProbePanel)manager.GetPanel(typeof(ProbePanel));

            // The panel is closed twice and a type that is no panel is closed; ClosedCount shows
            // OnPanelClosed ran only once.
            manager.ClosePanel<ProbePanel>();
            manager.ClosePanel(typeof(ProbePanel), false);
            manager.ClosePanel(typeof(string));

            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal(1, panel.ClosedCount);

            // Reopening a hidden panel shows it again and passes the new params.
            manager.OpenPanel<ProbePanel>("again");
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(new object[] { "again" }, panel.LastParams);
        }

        [Fact]
        public void APanelThatWasDestroyedIsLoadedAgain()
        {
            var manager = new UIManager();
            manager.OpenPanel<ProbePanel>();
            var first = manager.GetPanel(typeof(ProbePanel));
            // With Unity's overloaded ==, the destroyed component now compares equal to null.
            UnityEngine.Object.DestroyImmediate(first.gameObject);

            // GetPanel reports null for the destroyed panel, and OpenPanel loads a new instance
            // rather than using it.
            Assert.Null(manager.GetPanel(typeof(ProbePanel)));
            manager.OpenPanel<ProbePanel>("new");
            var second = (ProbePanel)manager.GetPanel(typeof(ProbePanel));
            Assert.NotSame(first, second);
            Assert.Equal(new object[] { "new" }, second.LastParams);
        }
    }
}
