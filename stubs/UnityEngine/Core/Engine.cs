// Stand-in for the Unity engine's object registry and lifecycle: Awake/OnEnable/OnDisable/OnDestroy by reflection,
// deferred activation while a scene, prefab copy or Player.Build is under construction, and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>(); // woken ones, in Awake order
		static readonly List<GameObject> pending = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static int deferDepth;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (deferDepth > 0) pending.Add(go);
		}

		// Puts a component on a GameObject; a Transform (or RectTransform) replaces the current one.
		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			if (c is Transform t)
			{
				Transform old = go.transform;
				go.transform = t;
				if (old == null)
				{
					go.components.Insert(0, t);
					return;
				}
				t.localPos = old.localPos;
				t.localRot = old.localRot;
				t.scale = old.scale;
				t.parentTransform = old.parentTransform;
				if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
				foreach (Transform child in old.children)
				{
					child.parentTransform = t;
					t.children.Add(child);
				}
				go.components[go.components.IndexOf(old)] = t;
				old.destroyed = true;
				return;
			}
			go.components.Add(c);
			Sync(c);
		}

		internal static bool IsAsset(GameObject go)
		{
			return go.transform.root.gameObject.isAsset;
		}

		/// <summary>Live scene objects (not destroyed, not assets), in creation order.</summary>
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !IsAsset(go)) yield return go;
		}

		internal static IEnumerable<T> FindObjects<T>() where T : Object
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) yield return g;
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.destroyed) yield return t;
			}
		}

		// ---- lifecycle ----

		internal static void BeginDefer()
		{
			deferDepth++;
		}

		/// <summary>Ends a construction; at the outermost end, everything built gets Awake/OnEnable in hierarchy order.</summary>
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			var built = pending.ToArray();
			pending.Clear();
			var seen = new HashSet<GameObject>();
			foreach (GameObject go in built)
			{
				if (go.destroyed) continue;
				GameObject root = go.transform.root.gameObject;
				if (seen.Add(root)) SyncTree(root);
			}
		}

		/// <summary>Brings the messages of a GameObject and its children up to date with their active/enabled state.</summary>
		internal static void SyncTree(GameObject go)
		{
			if (go.destroyed) return;
			if (deferDepth > 0)
			{
				pending.Add(go);
				return;
			}
			if (IsAsset(go)) return;
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		internal static void Sync(Component c)
		{
			GameObject go = c.owner;
			if (c is Transform || c.destroyed || c.dying) return;
			if (deferDepth > 0)
			{
				pending.Add(go);
				return;
			}
			if (IsAsset(go)) return;
			if (go.activeInHierarchy && !c.awoken)
			{
				c.awoken = true;
				components.Add(c);
				Send(c, "Awake");
				if (c.destroyed || c.dying) return;
			}
			bool active = go.activeInHierarchy;
			bool want = active && c.awoken && c.IsEnabled;
			if (want && !c.enabledState)
			{
				c.enabledState = true;
				Send(c, "OnEnable");
			}
			else if (!want && c.enabledState)
			{
				c.enabledState = false;
				Send(c, "OnDisable");
			}
			if (!active && c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
		}

		internal static void RunStarts()
		{
			foreach (Component c in components.ToArray())
			{
				if (c.started || !c.enabledState || c.destroyed || DestroyPending(c)) continue;
				c.started = true;
				if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb && mb.owner.activeInHierarchy && !mb.destroyed)
					Coroutines.Start(mb, routine, null);
			}
		}

		internal static void RunMessage(string message)
		{
			// Scripts enabled during this pass get their first call next frame, as in Unity.
			var due = components.FindAll(c => c.started && c.enabledState && !c.destroyed);
			foreach (Component c in due)
				if (c.enabledState && !c.destroyed) Send(c, message);
		}

		/// <summary>OnApplicationPause/OnApplicationQuit to every script that has woken.</summary>
		internal static void Broadcast(string message, object value)
		{
			foreach (Component c in components.ToArray())
				if (c.awoken && !c.destroyed) Send(c, message, value);
		}

		// ---- messages by reflection ----

		/// <summary>The method of that name (no or one parameter, any access level) on the type or its base classes.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Methods))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			methodCache[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message method if the object has one; an exception is logged as Unity's console would.</summary>
		internal static object Send(Object target, string name, object value = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
			}
			catch (Exception e)
			{
				Player.LogException(e);
				return null;
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
		}

		/// <summary>Destroyed without delay this frame (itself or its GameObject): Unity gives it no Start.</summary>
		static bool DestroyPending(Component c)
		{
			foreach (var entry in destroyQueue)
				if ((entry.Key == (Object)c || entry.Key == (Object)c.gameObject) && entry.Value <= Time.timeD + 1e-6) return true;
			return false;
		}

		internal static void ProcessDestroys()
		{
			var due = new List<Object>();
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= Time.timeD + 1e-6)
				{
					due.Add(destroyQueue[i].Key);
					destroyQueue.RemoveAt(i--);
				}
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed || obj.dying) return;
			if (obj is GameObject go) DestroyTree(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				c.dying = true;
				Disable(c);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) Disable(c);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
				}
				g.destroyed = true;
			}
			go.transform.parentTransform?.children.Remove(go.transform);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		static void Disable(Component c)
		{
			if (!c.enabledState) return;
			c.enabledState = false;
			Send(c, "OnDisable");
		}

		/// <summary>Destroys at once every live root for which the filter holds (scene load, Player.Reset).</summary>
		internal static void DestroyRoots(Predicate<GameObject> filter)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.dying && go.transform.parent == null && !go.isAsset && filter(go)) DestroyNow(go);
			Compact();
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		internal static void Reset()
		{
			deferDepth = 0;
			pending.Clear();
			destroyQueue.Clear();
			DestroyRoots(go => true);
			objects.RemoveAll(IsAsset); // loaders drop their caches on reset; old assets stay usable but unlisted
		}
	}
}
