// Stand-in for Unity's asset database at run time: reads the JSON asset files of Resources/ and builds
// ScriptableObjects, art placeholders and prefabs (views) from them. Format: see DESIGN.md "Assets".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		// Art and sound that may have no file: a blank object named after the path stands in.
		static readonly Type[] placeholderTypes = { typeof(Sprite), typeof(Material), typeof(AudioClip), typeof(AnimationClip) };

		static string root;
		static Dictionary<string, string> files;                      // lower-case path -> file
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static string Root
		{
			get { return Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// Assets are loaded again after Player.Reset (tests) or when GAME_RESOURCES_DIR changes.
		static Dictionary<string, string> Files
		{
			get
			{
				string r = Root;
				if (files == null || r != root)
				{
					if (files == null) Player.Resetting += cache.Clear;
					root = r;
					cache.Clear();
					files = new Dictionary<string, string>();
					if (Directory.Exists(r))
						foreach (var f in Directory.EnumerateFiles(r, "*.json", SearchOption.AllDirectories))
						{
							string relative = Path.GetRelativePath(r, f);
							files[Key(relative.Substring(0, relative.Length - 5))] = f;
						}
				}
				return files;
			}
		}

		static string Key(string path)
		{
			return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
		}

		public static IEnumerable<string> PathsUnder(string folder)
		{
			string k = Key(folder);
			return Files.Keys.Where(p => k.Length == 0 || p == k || p.StartsWith(k + "/")).OrderBy(p => p, StringComparer.Ordinal).ToList();
		}

		public static Object Load(string path, Type type)
		{
			var asset = LoadMain(path);
			if (asset == null)
			{
				if (Array.IndexOf(placeholderTypes, type) < 0) return null;
				string key = Key(path) + "|" + type.Name;
				if (!cache.TryGetValue(key, out asset))
				{
					asset = (Object)Activator.CreateInstance(type, true);
					asset.name = Path.GetFileName(path.TrimEnd('/'));
					cache[key] = asset;
				}
				return asset;
			}
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		static Object LoadMain(string path)
		{
			string key = Key(path), file;
			Object asset;
			if (cache.TryGetValue(key, out asset)) return asset;
			if (!Files.TryGetValue(key, out file)) return null;
			var json = JObject.Parse(File.ReadAllText(file));
			string name = Path.GetFileNameWithoutExtension(file);
			if (json["$type"] != null) return LoadAsset(json, name, key);
			return new ViewBuilder(key).Build(json, name);
		}

		internal static void Cache(string key, Object asset)
		{
			cache[key] = asset;
		}

		// A ScriptableObject or a plain asset (Sprite, AudioClip ...): its fields, as Unity would deserialize them.
		static Object LoadAsset(JObject json, string name, string key)
		{
			var type = FindType((string)json["$type"]);
			if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				Debug.LogWarning("Resources: " + key + ": \"$type\": \"" + json["$type"] + "\" is no asset class");
				return null;
			}
			var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			Cache(key, asset);
			SetMembers(json, asset, key, (s, t) => ResolveAssetReference(s, t, key));
			SerializedFields.InitDefaults(asset);
			return asset;
		}

		/// <summary>Sets serialized fields from the entry; other keys set a property with a setter (state of engine types).</summary>
		internal static void SetMembers(JObject entry, object target, string where, Func<string, Type, object> resolve)
		{
			foreach (var name in SerializedJson.ReadFields(entry, target, resolve))
			{
				var prop = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				var setter = prop?.GetSetMethod(true);
				if (setter == null)
				{
					Debug.LogWarning("Resources: " + where + ": " + target.GetType().Name + " has no field \"" + name + "\"");
					continue;
				}
				setter.Invoke(target, new[] { SerializedJson.Read(entry[name], prop.PropertyType, prop.GetGetMethod(true) != null ? prop.GetValue(target) : null, resolve) });
			}
		}

		/// <summary>"res:Path" in a field: another asset (a prefab for GameObject fields, a placeholder for missing art).</summary>
		internal static object ResolveAssetReference(string value, Type fieldType, string where)
		{
			if (value.StartsWith("res:"))
			{
				var asset = Load(value.Substring(4), fieldType);
				if (asset == null) Debug.LogWarning("Resources: " + where + ": no " + fieldType.Name + " at \"" + value + "\"");
				return asset;
			}
			Debug.LogWarning("Resources: " + where + ": cannot resolve \"" + value + "\" (use \"res:Path\" or, in a prefab, \"@Child/Path\")");
			return null;
		}

		/// <summary>A class by full name, else by simple name (game classes first), across the loaded assemblies.</summary>
		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			try
			{
				Assembly.Load("Game");
			}
			catch (Exception)
			{
			}
			var assemblies = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name))
				.OrderBy(a => a.GetName().Name == "Game" ? 0 : a == typeof(Object).Assembly ? 1 : 2).ToList();
			foreach (var a in assemblies)
				if ((t = a.GetType(name)) != null) break;
			if (t == null)
				foreach (var a in assemblies)
				{
					Type[] all;
					try
					{
						all = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						all = e.Types.Where(x => x != null).ToArray();
					}
					if ((t = all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x))) != null) break;
				}
			if (t != null) types[name] = t;
			return t;
		}
	}
}
