/*
 * Builds resource paths for panel types and caches each one per Type in a static dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIDefines
{
	public const string UI_PREFAB = "UI/";
	public static string GetPath<T>() where T : BasePanel
	{
		return GetPath(typeof(T));
	}

	static Dictionary<Type, string> dicPaths = new Dictionary<Type, string>();
	public static string GetPath(Type uiType)
	{
		string val;
		if (dicPaths.TryGetValue(uiType, out val))
		{
			return val;
		}

		// A panel class named ShopPanel gives UI/ShopPanel; the namespace is not part of the path.
		val = UI_PREFAB + uiType.Name;
		dicPaths.Add(uiType, val);

		return val;
	}
}
