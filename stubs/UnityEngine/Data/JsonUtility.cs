// Stand-in for Unity's JsonUtility: JSON of an object's serialized fields, by Unity's rules.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var t = obj.GetType();
			if (t.IsPrimitive || t == typeof(string) || t.IsArray || SerializedFields.ElementType(t) != null) return "{}";
			var o = SerializedJson.Write(obj);
			if (!prettyPrint) return o.ToString(Formatting.None);
			using (var sw = new StringWriter())
			{
				using (var w = new JsonTextWriter(sw) { Formatting = Formatting.Indented, Indentation = 4 })
					o.WriteTo(w);
				return sw.ToString();
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			var obj = SerializedFields.Create(type);
			SerializedJson.ReadFields(Parse(json), obj, null);
			SerializedFields.InitDefaults(obj);
			return obj;
		}

		static JObject Parse(string json)
		{
			try
			{
				return JObject.Parse(json);
			}
			catch (JsonReaderException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
		}
	}
}
