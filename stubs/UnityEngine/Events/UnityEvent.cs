// Stand-in for Unity's UnityEvent, UnityEvent<T0> and UnityAction (UnityEngine.Events): listeners added in
// code plus the persistent calls a view wires (target object, method name, optional fixed argument).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call wired in a view: target.method(), target.method(argument) or, for events with an
	/// argument, target.method(eventArgument) when no fixed argument is given.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public Object objectArgument;
		public string stringArgument;
		public float floatArgument;
		public int intArgument;
		public bool boolArgument;
		public bool dynamic;

		internal void Invoke(object eventArgument, Type eventArgumentType)
		{
			if (target == null || string.IsNullOrEmpty(method)) return;
			// A view names the object; the call goes to the first of it and its components with the method.
			var receivers = new List<Object> { target };
			if (target is GameObject go) receivers.AddRange(go.GetComponents<Component>());
			foreach (var receiver in receivers)
				if (TryInvoke(receiver, eventArgument, eventArgumentType)) return;
			Debug.LogError("UnityEvent: no method " + method + " on " + target.name);
		}

		bool TryInvoke(Object target, object eventArgument, Type eventArgumentType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var m in target.GetType().GetMethods(flags))
			{
				if (m.Name != method) continue;
				var p = m.GetParameters();
				if (p.Length == 0 && !dynamic) { m.Invoke(target, null); return true; }
				if (p.Length != 1) continue;
				var type = p[0].ParameterType;
				object arg;
				if (dynamic) { if (eventArgumentType == null || !type.IsAssignableFrom(eventArgumentType)) continue; arg = eventArgument; }
				else if (typeof(Object).IsAssignableFrom(type)) arg = objectArgument;
				else if (type == typeof(string)) arg = stringArgument;
				else if (type == typeof(float)) arg = floatArgument;
				else if (type == typeof(int)) arg = intArgument;
				else if (type == typeof(bool)) arg = boolArgument;
				else continue;
				m.Invoke(target, new[] { arg });
				return true;
			}
			return false;
		}
	}

	/// <summary>Listeners run in the order added; a listener added or removed during Invoke takes
	/// effect from the next Invoke, as in Unity. Runtime listeners are not serialized, so a clone
	/// keeps only the persistent calls.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> listeners;

		protected void Add(Delegate listener)
		{
			if (listener == null) return;
			if (listeners == null) listeners = new List<Delegate>();
			listeners.Add(listener);
		}

		protected void Remove(Delegate listener)
		{
			if (listeners != null) listeners.RemoveAll(l => l.Equals(listener));
		}

		public void RemoveAllListeners()
		{
			listeners = null;
		}

		protected void Call(object argument, Type argumentType, Action<Delegate> call)
		{
			if (m_PersistentCalls != null)
				foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(argument, argumentType);
			if (listeners == null) return;
			foreach (var l in listeners.ToArray()) call(l);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Call(null, null, l => ((UnityAction)l)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Call(arg0, typeof(T0), l => ((UnityAction<T0>)l)(arg0)); }
	}
}
