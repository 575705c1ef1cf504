// Stand-in for Unity's Instantiate: copies a whole hierarchy, re-creates every component and copies its serialized
// fields (deep for plain classes, arrays, lists), remapping references into the original hierarchy to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Object.Pose? pose) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? (original as Component).gameObject;
				var pairs = new List<KeyValuePair<Component, Component>>();
				Engine.BeginDefer();
				try
				{
					GameObject copy = CopyTree(source, map, pairs);
					copy.name = source.name + "(Clone)";
					foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map, 0);
					Transform t = copy.transform, st = source.transform;
					if (pose.HasValue)
					{
						t.SetParent(parent, false);
						t.position = pose.Value.position;
						t.rotation = pose.Value.rotation;
					}
					else if (parent != null && !worldPositionStays) t.SetParent(parent, false);
					else
					{
						t.localScale = st.lossyScale;
						t.position = st.position;
						t.rotation = st.rotation;
						t.SetParent(parent, true);
					}
					return (T)map[original];
				}
				finally
				{
					Engine.EndDefer();
				}
			}
			Object clone;
			if (original is ScriptableObject)
			{
				clone = (Object)New(original.GetType());
				CopyFields(original, clone, map, 0);
			}
			else clone = original.ShallowCopy();
			clone.destroyed = clone.dying = false;
			clone.name = original.name + "(Clone)";
			return (T)clone;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			Transform st = source.transform;
			if (st is RectTransform srt)
			{
				// Only sizeDelta and pivot are carried over to the new RectTransform, plus the
				// local position, rotation and scale set below; Unity's Instantiate copies the
				// whole RectTransform, anchors included.
				var rt = new RectTransform { sizeDelta = srt.sizeDelta, pivot = srt.pivot };
				Engine.Attach(go, rt);
			}
			Transform t = go.transform;
			t.localPos = st.localPos;
			t.localRot = st.localRot;
			t.scale = st.scale;
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Engine.Attach(go, copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CopyTree(child.gameObject, map, pairs).transform.SetParent(t, false);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in FieldsOf(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth + 1));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
			if (depth > 10) return null;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) result.Add(CopyValue(item, map, depth));
				return result;
			}
			object copy = type.IsValueType ? value : New(type);
			CopyFields(value, copy, map, depth);
			return copy;
		}

		static object New(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
		}

		// Game types: Unity's serialized fields. Stand-in types of this assembly keep their state in fields of any
		// access level: every field of a serializable type is copied (delegates, dictionaries ... keep their initial value).
		static List<FieldInfo> FieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> fields)) return fields;
			if (type.Assembly != typeof(Object).Assembly) fields = SerializedFields.Of(type);
			else
			{
				fields = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					if (t.Namespace == "UnityEngine" && (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
						|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || typeof(Transform).IsAssignableFrom(t))) continue;
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && SerializedFields.IsSerializableType(f.FieldType)) fields.Add(f);
				}
			}
			fieldCache[type] = fields;
			return fields;
		}
	}
}
