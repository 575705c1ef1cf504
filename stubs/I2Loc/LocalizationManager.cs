// Stand-in for I2 Localization's LocalizationManager: languages and terms come from the data file
// Resources/I2Languages.json ({"languages": [...], "terms": {"Term": ["text per language", ...]}}),
// the first language is the default, and changing the language re-localizes the live Localize components.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string DataFile = "I2Languages.json";

		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;

		static LocalizationManager()
		{
			Player.Resetting += () => languages = null;
		}

		public static string CurrentLanguage
		{
			get
			{
				Load();
				return currentLanguage;
			}
			set
			{
				Load();
				if (!languages.Contains(value) || value == currentLanguage)
					return;
				currentLanguage = value;
				LocalizeAll();
			}
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(languages);
		}

		public static bool HasLanguage(string language)
		{
			Load();
			return languages.Contains(language);
		}

		/// <summary>The term's text in the current language, or null when the term is unknown.</summary>
		public static string GetTranslation(string term)
		{
			Load();
			string[] texts;
			if (term == null || !terms.TryGetValue(term, out texts))
				return null;
			int index = languages.IndexOf(currentLanguage);
			return index >= 0 && index < texts.Length ? texts[index] : null;
		}

		static void LocalizeAll()
		{
			foreach (var localize in UnityEngine.Object.FindObjectsOfType<Localize>())
				localize.OnLocalize();
		}

		static void Load()
		{
			if (languages != null)
				return;
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			string path = Path.Combine(AssetLoader.Root, DataFile);
			if (!File.Exists(path))
			{
				Debug.LogWarning("I2 Localization: no language data at " + path);
				return;
			}
			var data = JObject.Parse(File.ReadAllText(path));
			foreach (var language in data["languages"] ?? new JArray())
				languages.Add((string)language);
			foreach (var term in (JObject)data["terms"] ?? new JObject())
				terms[term.Key] = term.Value.ToObject<string[]>();
			currentLanguage = languages.Count > 0 ? languages[0] : null;
		}
	}
}
