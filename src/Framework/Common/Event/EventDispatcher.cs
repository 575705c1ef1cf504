using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Common.Event
{
    /// <summary>
    /// Events by name. A trigger reaches the listeners of that name whose delegate type matches exactly
    /// (Action for TriggerEvent(name), Action&lt;T&gt; for TriggerEvent&lt;T&gt;), in the order they were added.
    /// A dispatch calls the listeners present when it starts and still present when their turn comes.
    /// A listener that throws is logged and the others still run.
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener(string eventName, Action listener)
        {
            Add(eventName, listener);
        }

        public static void AddListener<T>(string eventName, Action<T> listener)
        {
            Add(eventName, listener);
        }

        public static void RemoveListener(string eventName, Action listener)
        {
            Remove(eventName, listener);
        }

        public static void RemoveListener<T>(string eventName, Action<T> listener)
        {
            Remove(eventName, listener);
        }

        public static void TriggerEvent(string eventName)
        {
            Dispatch(eventName, typeof(Action), listener => ((Action)listener)());
        }

        public static void TriggerEvent<T>(string eventName, T arg)
        {
            Dispatch(eventName, typeof(Action<T>), listener => ((Action<T>)listener)(arg));
        }

        private static void Add(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(eventName, out list))
            {
                list = new List<Delegate>();
                _listeners.Add(eventName, list);
            }
            list.Add(listener);
        }

        private static void Remove(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(eventName, out list))
            {
                list.Remove(listener);
            }
        }

        private static void Dispatch(string eventName, Type listenerType, Action<Delegate> call)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(eventName, out list))
            {
                return;
            }
            foreach (Delegate listener in list.ToArray())
            {
                if (listener == null || listener.GetType() != listenerType || !list.Contains(listener))
                {
                    continue;
                }
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
