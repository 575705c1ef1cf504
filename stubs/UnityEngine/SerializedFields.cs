// Stand-in for the Unity engine's serialization rules: which fields of an object Unity saves in a
// scene, prefab or asset, copies on Instantiate and writes with JsonUtility.
using System;
using System.Collections.Generic;
using System.Reflection;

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

		// Engine classes Unity serializes although they are plain classes (UnityEvent, AnimationCurve ...).
		static bool IsUnitySerializableClass(Type t)
		{
			return t.GetCustomAttribute<SerializableAttribute>(true) != null;
		}
	}
}
