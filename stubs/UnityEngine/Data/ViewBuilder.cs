// Stand-in for a prefab file of Unity: builds a prefab asset (a GameObject hierarchy) from its JSON view.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal sealed class ViewBuilder
	{
		readonly string key;
		GameObject root;
		readonly List<KeyValuePair<object, JObject>> entries = new List<KeyValuePair<object, JObject>>();
		readonly List<Component> built = new List<Component>();

		public ViewBuilder(string key)
		{
			this.key = key;
		}

		public GameObject Build(JObject json, string name)
		{
			Player.Build(() =>
			{
				root = CreateObject(json, null, name);
				AssetLoader.Cache(key, root);
				foreach (var e in entries)
					AssetLoader.SetMembers(e.Value, e.Key, key, Resolve);
				foreach (var c in built)
				{
					SerializedFields.InitDefaults(c);
					AddBlanks(c);
				}
				GameObject.MarkAsset(root);
			});
			return root;
		}

		GameObject CreateObject(JObject json, Transform parent, string rootName)
		{
			var components = json["components"] as JArray ?? new JArray();
			var typesOf = new List<Type>();
			bool rect = parent is RectTransform;
			foreach (JObject c in components)
			{
				var t = AssetLoader.FindType((string)c["$type"] ?? "");
				if (t == null || !typeof(Component).IsAssignableFrom(t))
					Debug.LogWarning("Resources: " + key + ": \"" + c["$type"] + "\" is no component");
				else if (t == typeof(RectTransform) || t == typeof(Canvas) || t.Namespace == "UnityEngine.UI") rect = true;
				typesOf.Add(t);
			}
			var go = NewObject(rootName ?? (string)json["name"] ?? "GameObject", parent, rect);
			if (json["tag"] != null) go.tag = (string)json["tag"];
			if (json["layer"] != null) go.layer = (int)json["layer"];
			if (json["active"] != null && !(bool)json["active"]) go.SetActive(false);
			for (int i = 0; i < typesOf.Count; i++)
			{
				var t = typesOf[i];
				if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
				// A component already added (by [RequireComponent]) and not yet named by an entry is that entry's.
				var existing = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.GetComponent(t);
				object target = existing != null && !entries.Exists(e => e.Key == (object)existing) ? existing : go.AddComponent(t);
				entries.Add(new KeyValuePair<object, JObject>(target, (JObject)components[i]));
				if (!(target is Transform)) built.Add((Component)target);
			}
			if (json["children"] is JArray children)
				foreach (JObject child in children) CreateObject(child, go.transform, null);
			return go;
		}

		static GameObject NewObject(string name, Transform parent, bool rect)
		{
			var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		// "@Child/Path" = an object of this prefab ("@" = the root); "res:Path" = another asset.
		object Resolve(string value, Type fieldType)
		{
			if (!value.StartsWith("@")) return AssetLoader.ResolveAssetReference(value, fieldType, key);
			string path = value.Substring(1).Trim('/');
			var t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null)
			{
				Debug.LogWarning("Resources: " + key + ": no child \"" + path + "\"");
				return null;
			}
			var found = Pick(t.gameObject, fieldType);
			if (found == null) Debug.LogWarning("Resources: " + key + ": \"" + value + "\" has no " + fieldType.Name);
			return found;
		}

		static Object Pick(GameObject go, Type fieldType)
		{
			if (fieldType == typeof(GameObject) || fieldType == typeof(Object)) return go;
			if (typeof(Component).IsAssignableFrom(fieldType)) return go.GetComponent(fieldType);
			return null;
		}

		// A built-in Unity object field (GameObject, Transform, a UnityEngine(.UI) component) that a game script
		// declares and the view leaves out holds a blank child named after the field, as a scene file would; a field
		// the view sets to null, or one hidden from the inspector ([HideInInspector]), stays null.
		void AddBlanks(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			var entry = entries.Find(e => e.Key == (object)c).Value;
			foreach (var f in SerializedFields.Of(c.GetType()))
			{
				if (!IsBlankable(f.FieldType) || f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) as Object != null || entry?[f.Name] != null || f.IsDefined(typeof(HideInInspector), true)) continue;
				// A Unity prefab leaves an object reference it doesn't set as null, but this stub
				// gives such a field a new child named after the field. The child gets a
				// RectTransform when the owner has one, when the field wants one, or when the
				// field's type is in UnityEngine.UI.
				var go = NewObject(f.Name, c.transform, c.transform is RectTransform || f.FieldType == typeof(RectTransform) || f.FieldType.Namespace == "UnityEngine.UI");
				Object value = f.FieldType == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(f.FieldType) ? (Object)go.transform : go.AddComponent(f.FieldType);
				if (value is Component added && !(value is Transform)) SerializedFields.InitDefaults(added);
				f.SetValue(c, value);
			}
		}

		static bool IsBlankable(Type t)
		{
			if (t == typeof(GameObject)) return true;
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.Assembly != typeof(Object).Assembly) return false;
			if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return false;
			return t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems";
		}
	}
}
