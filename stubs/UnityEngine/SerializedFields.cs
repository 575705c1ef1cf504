// Stand-in for the Unity engine's serialization rules: which fields of an object Unity saves in a
// scene, prefab or asset, copies on Instantiate and writes with JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The serialized fields of a type, base classes first.</summary>
		public static List<FieldInfo> Of(Type type)
		{
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
			var fields = new List<FieldInfo>();
			foreach (var t in chain)
				foreach (var f in t.GetFields(Instance))
					if (IsSerialized(f)) fields.Add(f);
			return fields;
		}

		/// <summary>Public or [SerializeField], not static, const, readonly or [NonSerialized], of a type Unity can save.</summary>
		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(f.FieldType);
		}

		public static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Namespace == "UnityEngine" || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine."))) return t.IsValueType || t.IsSerializable || t.GetCustomAttribute<SerializableAttribute>() != null || IsUnitySerializableClass(t);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
			return t.IsSerializable || t.GetCustomAttribute<SerializableAttribute>() != null;
		}

		/// <summary>
		/// What Unity's serializer does to a loaded or created object: null strings become "", null arrays
		/// and lists become empty, null fields (and list elements) of serializable plain classes become
		/// new instances, nested ones too (10 levels deep, as Unity).
		/// </summary>
		public static void InitDefaults(object obj)
		{
			InitDefaults(obj, 0);
		}

		static void InitDefaults(object obj, int depth)
		{
			if (obj == null || depth > 10) return;
			foreach (var f in Of(obj.GetType()))
			{
				var value = f.GetValue(obj);
				var filled = Fill(value, f.FieldType, depth + 1);
				if (!ReferenceEquals(filled, value) || f.FieldType.IsValueType) f.SetValue(obj, filled);
			}
		}

		static object Fill(object value, Type t, int depth)
		{
			if (t == typeof(string)) return value ?? "";
			if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return value;
			var element = ElementType(t);
			if (element != null)
			{
				var list = (IList)(value ?? (t.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(t)));
				if (!element.IsPrimitive && !element.IsEnum && !typeof(Object).IsAssignableFrom(element))
					for (int i = 0; i < list.Count; i++) list[i] = Fill(list[i], element, depth);
				return list;
			}
			if (depth > 10) return value;
			if (value == null) value = Create(t);
			InitDefaults(value, depth);
			return value;
		}

		/// <summary>The element type of an array or List&lt;T&gt;, else null.</summary>
		public static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		/// <summary>A new instance of a serializable plain class or struct (its parameterless constructor if it has one).</summary>
		public static object Create(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// Engine classes Unity serializes although they are plain classes (UnityEvent, AnimationCurve ...).
		static bool IsUnitySerializableClass(Type t)
		{
			return t.GetCustomAttribute<SerializableAttribute>(true) != null;
		}
	}
}
