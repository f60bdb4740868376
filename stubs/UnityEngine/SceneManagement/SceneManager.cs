// Stand-in for UnityEngine.SceneManagement (the engine's scene loading): a scene is built by the
// builder that the host registered for it; loading one drops the objects not kept by
// DontDestroyOnLoad, runs the builder and raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public partial struct Scene
	{
		internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

		public string name { get; private set; }
		public int buildIndex { get; private set; }
	}

	public static partial class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		private static Scene s_active = new Scene("", -1);

		public static Scene GetActiveScene() { return s_active; }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Engine.SceneIndex(sceneName)); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return new AsyncOperation(() => Load(sceneBuildIndex));
		}

		private static void Load(int buildIndex)
		{
			Scene scene = new Scene(Engine.SceneName(buildIndex), buildIndex);
			Engine.UnloadScene();
			s_active = scene;
			Engine.BuildScene(buildIndex);
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try { handler(scene, LoadSceneMode.Single); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void Reset() { s_active = new Scene("", -1); }
	}
}

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();

		/// <summary>Registers how a scene is made; its build index is its order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			s_scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < s_scenes.Count; i++)
				if (s_scenes[i].Key == name) return i;
			throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}

		internal static string SceneName(int index) { return s_scenes[index].Key; }

		internal static void BuildScene(int index) { s_scenes[index].Value(); }

		/// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
					DestroyNow(go);
		}

		private static void ResetScenes()
		{
			s_scenes.Clear();
			SceneManagement.SceneManager.Reset();
			Resources.Clear();
			PlayerPrefs.Reload();
		}
	}
}
