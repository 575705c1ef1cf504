// Stand-in for Unity's Resources: loads Resources/<path>.json (under the program folder, or the folder
// named by GAME_RESOURCES_DIR) as an asset or a prefab, once, and hands out the same object each time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return AssetLoader.Load(path, systemTypeInstance);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest(Load(path, type));
		}

		/// <summary>Every asset of type T in the folder and its subfolders, by path.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var found = new List<T>();
			foreach (var p in AssetLoader.PathsUnder(path))
			{
				var asset = Load(p, typeof(T));
				if (asset != null) found.Add((T)asset);
			}
			return found.ToArray();
		}
	}
}
