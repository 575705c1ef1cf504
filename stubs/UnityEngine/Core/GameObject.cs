// Stand-in for Unity's GameObject: components, active state, tag, Find by name/path/tag, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			Engine.Attach(this, new Transform());
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Any int is accepted here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return tagName; }
			// Any string is stored here, unlike Unity, which throws when the tag is not defined in
			// the project's tag list.
			set { tagName = value; }
		}

		/// <summary>Marks a hierarchy as a prefab asset (Resources loader): no messages, not found, kept over scene loads.</summary>
		internal static void MarkAsset(GameObject root)
		{
			root.isAsset = true;
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed) return;
			activeFlag = value;
			Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = ((RequireComponent)a).m_Type0;
				if (required != null && GetComponent(required) == null) AddComponent(required);
			}
			if (componentType == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				Engine.Attach(this, new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			Engine.Attach(this, c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A message that no component handles is dropped without a log here; Unity's default
		/// SendMessage reports that it has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed) Engine.Send(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// An undefined tag simply finds nothing here and returns null, whereas Unity throws
			// for a tag that is not defined.
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tagName == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
