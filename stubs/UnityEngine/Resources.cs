// Stand-in for UnityEngine.Resources (the engine's loader of the assets under a Resources folder).
// Assets are JSON files under Resources/ beside the assembly: a data asset is its type ("$type")
// and serialized fields; a prefab is its name, components (by type, with their fields) and
// children. A field that refers to another asset holds that asset's Resources path; inside a
// prefab, a reference to one of its own objects is the path of that child ("." for the root).
// Art (sprites, textures, sounds, meshes...) is blank: a missing one loads as an empty object.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static partial class Resources
	{
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		/// <summary>The Resources folder (set by the host; beside the assembly by default).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Object asset;
			string key = Normalize(path);
			if (!s_loaded.TryGetValue(key, out asset) || asset == null)
			{
				string file = Path.Combine(Root, key + ".json");
				if (File.Exists(file))
					asset = LoadFile(key, JObject.Parse(File.ReadAllText(file)), type);
				else if (IsArt(type))
					asset = (Object)SerializedFields.NewInstance(type);
				else
					return null;
				asset.name = Path.GetFileName(key);
				s_loaded[key] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync<Object>(path); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(() => Load(path, typeof(T)));
		}

		public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string folder = Path.Combine(Root, Normalize(path));
			if (Directory.Exists(folder))
			{
				List<string> files = new List<string>(Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
					T asset = Load(relative.Substring(0, relative.Length - 5), typeof(T)) as T;
					if (asset != null) found.Add(asset);
				}
			}
			else
			{
				T single = Load<T>(path);
				if (single != null) found.Add(single);
			}
			return found.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_loaded))
				if (ReferenceEquals(pair.Value, assetToUnload))
					s_loaded.Remove(pair.Key);
		}

		/// <summary>Forgets the loaded assets (a new player starts from the files again).</summary>
		internal static void Clear() { s_loaded.Clear(); }

		private static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

		/// <summary>Engine-side assets that are art: blank when the file is missing.</summary>
		private static bool IsArt(Type type)
		{
			return SerializedFields.IsEngineType(type) && type != typeof(Object) && type != typeof(GameObject)
				&& !typeof(Component).IsAssignableFrom(type) && type != typeof(ScriptableObject) && !type.IsAbstract;
		}

		private static Object LoadFile(string path, JObject data, Type requested)
		{
			if (data["components"] != null || data["children"] != null)
				return LoadPrefab(data);
			Type type = data["$type"] != null ? SerializedFields.FindType((string)data["$type"]) : requested;
			Object asset = (Object)SerializedFields.NewInstance(type);
			asset.name = Path.GetFileName(path);
			s_loaded[path] = asset;
			SerializedFields.FillNulls(asset);
			SerializedFields.Populate(asset, data, LoadReference);
			if (asset is ScriptableObject)
				Engine.Awaken((ScriptableObject)asset);
			return asset;
		}

		private static Object LoadReference(string path, Type type)
		{
			return string.IsNullOrEmpty(path) ? null : Load(path, type);
		}

		// ---- Prefabs ------------------------------------------------------------------------------
		private static GameObject LoadPrefab(JObject data)
		{
			List<KeyValuePair<Component, JObject>> fields = new List<KeyValuePair<Component, JObject>>();
			GameObject root = BuildPrefabObject(data, null, fields);
			Func<string, Type, Object> resolve = (path, type) => ResolveInPrefab(root, path, type);
			foreach (KeyValuePair<Component, JObject> pair in fields)
				SerializedFields.Populate(pair.Key, pair.Value, resolve);
			return root;
		}

		private static GameObject BuildPrefabObject(JObject data, Transform parent, List<KeyValuePair<Component, JObject>> fields)
		{
			GameObject go = new GameObject((string)data["name"] ?? "GameObject", true);
			if (data["active"] != null) go.m_activeSelf = (bool)data["active"];
			if (data["layer"] != null) go.layer = (int)data["layer"];
			if (parent != null)
			{
				go.m_transform.m_parent = parent;
				parent.m_children.Add(go.m_transform);
			}
			JArray components = data["components"] as JArray;
			if (components != null)
				foreach (JObject componentData in components)
				{
					Type type = SerializedFields.FindType((string)componentData["$type"]);
					Component component = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(typeof(RectTransform)) : go.AddComponent(type);
					if (type == typeof(Transform)) component = go.m_transform;
					fields.Add(new KeyValuePair<Component, JObject>(component, componentData));
				}
			JArray children = data["children"] as JArray;
			if (children != null)
				foreach (JObject child in children)
					BuildPrefabObject(child, go.m_transform, fields);
			return go;
		}

		private static Object ResolveInPrefab(GameObject root, string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			GameObject target = FindChild(root, path);
			if (target == null)
				return Load(path, type);
			if (type == typeof(GameObject) || type == typeof(Object)) return target;
			return target.GetComponent(type);
		}

		private static GameObject FindChild(GameObject root, string path)
		{
			if (path == ".") return root;
			Transform current = root.m_transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
					if (child.m_gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current.m_gameObject;
		}
	}
}
