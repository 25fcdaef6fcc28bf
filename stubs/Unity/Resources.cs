// Engine stand-in: UnityEngine.Resources; every path gives a placeholder asset, blank or with the content the player's prefab table names (cached per path and type).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Every path gets a placeholder here, found or not; Unity returns null when no asset sits
		/// at the path.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) {
			Type type = systemTypeInstance ?? typeof(Object);
			bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			string key = (prefab ? "GameObject" : type.FullName) + "|" + path;
			Object asset;
			lock (cache) {
				if (!cache.TryGetValue(key, out asset)) {
					string name = path.Substring(path.LastIndexOf('/') + 1);
					if (prefab) {
						GameObject go = new GameObject(name);
						go.m_Asset = true;
						go.m_Placeholder = true;
						asset = go;
						Player.BuildPrefab(go, path);
					} else if (!type.IsAbstract) {
						asset = (Object)Activator.CreateInstance(type, true);
						asset.name = name;
					}
					cache[key] = asset;
				}
			}
			if (asset is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
			return asset;
		}

		/// <summary>
		/// Always empty here; Unity returns every asset of type T under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }

		internal static void Reset() { lock (cache) cache.Clear(); }
	}
}
