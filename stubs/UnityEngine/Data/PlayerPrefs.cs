// Stand-in for Unity's PlayerPrefs: key/value settings kept in PlayerPrefs.json under
// Application.persistentDataPath, loaded on first use, written on Save and when the player quits.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static JObject values;
		static string file;

		static JObject Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		/// <summary>Reads the file again from the current Application.persistentDataPath (tests), dropping unsaved changes.</summary>
		public static void Reload()
		{
			if (file == null) Application.quitting += Save;
			file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, JTokenType.Integer, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, JTokenType.Float, defaultValue); }
		public static void SetFloat(string key, float value) { Values[key] = new JValue((double)value); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, JTokenType.String, defaultValue); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.RemoveAll(); }

		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, values.ToString(Formatting.Indented));
		}

		// A key of another type reads as the default, as in Unity.
		static T Get<T>(string key, JTokenType type, T defaultValue)
		{
			JToken token;
			return Values.TryGetValue(key, out token) && token.Type == type ? token.Value<T>() : defaultValue;
		}
	}
}
