// Stand-in for the Unity engine's Resources: what the host registered under a path, and null for anything else.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object found;
			return assets.TryGetValue(path, out found) && !Object.IsNull(found) ? found : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<string> keys = new List<string>();
			string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
			foreach (string key in assets.Keys) if (key.StartsWith(prefix) || key == path) keys.Add(key);
			keys.Sort(string.CompareOrdinal);
			List<Object> found = new List<Object>();
			foreach (string key in keys)
				if (!Object.IsNull(assets[key]) && systemTypeInstance.IsInstanceOfType(assets[key])) found.Add(assets[key]);
			return found.ToArray();
		}

		/// <summary>
		/// Unloads nothing and returns an operation already done; Unity's runs asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { finished = true }; }
	}
}
