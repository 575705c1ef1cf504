// Stand-in for Unity's SceneManager: LoadScene/LoadSceneAsync at the end of the frame; a load destroys every root not
// kept with DontDestroyOnLoad, runs the scene's builder (registered by the host), then raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single = 0
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static readonly List<AsyncOperation> loadedOperations = new List<AsyncOperation>();
		static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>The host registers how each scene's root objects are built.</summary>
		public static void RegisterBuilder(string sceneName, Action build)
		{
			builders[sceneName] = build;
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			pendingScene = sceneName;
			pendingOperation = null;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// Called by Player.Step at the start of a frame: async loads done before it report isDone from now on.
		internal static void CompleteLoads()
		{
			foreach (AsyncOperation op in loadedOperations) op.Complete();
			loadedOperations.Clear();
		}

		// Called by Player.Step before and after a frame: does a requested load.
		internal static void RunPending()
		{
			if (pendingScene == null) return;
			string sceneName = pendingScene;
			AsyncOperation operation = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			Load(sceneName);
			if (operation != null) loadedOperations.Add(operation);
		}

		static void Load(string sceneName)
		{
			Action build;
			if (!builders.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			Engine.DestroyRoots(go => !go.keepOnLoad);
			active = new Scene { name = sceneName };
			Player.Build(build);
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try
				{
					handler(active, LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Player.LogException(e);
				}
			}
		}

		internal static void Reset()
		{
			pendingScene = null;
			pendingOperation = null;
			loadedOperations.Clear();
			active = default(Scene);
			sceneLoaded = null;
		}
	}
}
