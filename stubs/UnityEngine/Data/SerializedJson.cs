// Stand-in for Unity's serializer in its JSON form: reads and writes the serialized fields of an object
// (shared by JsonUtility and the Resources loader).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class SerializedJson
	{
		const int MaxDepth = 10;

		public static JObject Write(object obj)
		{
			return WriteFields(obj, 0);
		}

		static JObject WriteFields(object obj, int depth)
		{
			var o = new JObject();
			foreach (var f in SerializedFields.Of(obj.GetType()))
				o[f.Name] = WriteValue(f.GetValue(obj), f.FieldType, depth + 1);
			return o;
		}

		static JToken WriteValue(object value, Type t, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t))
			{
				var uo = value as Object;
				// The id written is the runtime's reference hash of the object, not a Unity
				// instance ID. A null or destroyed reference gives 0, as it does in Unity.
				return new JObject { ["instanceID"] = uo == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(uo) };
			}
			if (t == typeof(string)) return new JValue((string)value ?? "");
			if (t.IsEnum) return new JValue(Convert.ToInt64(value));
			if (t.IsPrimitive || t == typeof(decimal)) return new JValue(value);
			var element = SerializedFields.ElementType(t);
			if (element != null)
			{
				var a = new JArray();
				if (value != null)
					foreach (var e in (IList)value) a.Add(WriteValue(e, element, depth));
				return a;
			}
			if (depth > MaxDepth) return new JObject();
			return WriteFields(value ?? SerializedFields.Create(t), depth);
		}

		/// <summary>
		/// Reads a value of type t from a token; existing is the field's current value (kept where the
		/// token says nothing). resolve turns a string in an Object-typed field into an object (assets);
		/// without it such fields keep their value.
		/// </summary>
		public static object Read(JToken token, Type t, object existing, Func<string, Type, object> resolve)
		{
			return Read(token, t, existing, resolve, 0);
		}

		static object Read(JToken token, Type t, object existing, Func<string, Type, object> resolve, int depth)
		{
			if (token == null || token.Type == JTokenType.Null) return typeof(Object).IsAssignableFrom(t) ? null : existing;
			if (typeof(Object).IsAssignableFrom(t))
				return resolve != null && token.Type == JTokenType.String ? resolve((string)token, t) : existing;
			try
			{
				if (t == typeof(string)) return token is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : token.ToString();
				if (t.IsEnum)
					return token.Type == JTokenType.String ? Enum.Parse(t, (string)token, true) : Enum.ToObject(t, token.Value<long>());
				if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(((JValue)token).Value, t, CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
			{
				Debug.LogWarning("JSON: cannot read " + token.ToString(Newtonsoft.Json.Formatting.None) + " as " + t.Name);
				return existing;
			}
			var element = SerializedFields.ElementType(t);
			if (element != null)
			{
				if (!(token is JArray array)) return existing;
				var list = t.IsArray ? (IList)Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < array.Count; i++)
				{
					var e = Read(array[i], element, element.IsValueType ? Activator.CreateInstance(element) : null, resolve, depth);
					if (t.IsArray) list[i] = e;
					else list.Add(e);
				}
				return list;
			}
			if (!(token is JObject o) || depth > MaxDepth) return existing;
			var obj = existing ?? SerializedFields.Create(t);
			ReadFields(o, obj, resolve, depth);
			if (obj is Color c && !o.ContainsKey("a"))
			{
				c.a = 1f;
				obj = c;
			}
			return obj;
		}

		/// <summary>Sets the serialized fields of obj named in o; returns the keys no field matched.</summary>
		public static List<string> ReadFields(JObject o, object obj, Func<string, Type, object> resolve)
		{
			return ReadFields(o, obj, resolve, 0);
		}

		static List<string> ReadFields(JObject o, object obj, Func<string, Type, object> resolve, int depth)
		{
			var unmatched = new List<string>();
			var fields = SerializedFields.Of(obj.GetType());
			foreach (var p in o.Properties())
			{
				var f = fields.Find(x => x.Name == p.Name);
				if (f == null)
				{
					if (p.Name != "$type") unmatched.Add(p.Name);
					continue;
				}
				f.SetValue(obj, Read(p.Value, f.FieldType, f.GetValue(obj), resolve, depth + 1));
			}
			return unmatched;
		}
	}
}
