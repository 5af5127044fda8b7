// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are the start's scene methods, in build
// order, loaded by the player on the next frame. Written for this project.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		public int buildIndex { get; }
		internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public bool IsValid() { return buildIndex >= 0; }
		public bool isLoaded { get { return IsValid(); } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static event UnityAction<Scene, Scene> activeSceneChanged;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return Player.ActiveScene; }
		public static int sceneCountInBuildSettings { get { return Player.SceneNames.Count; } }
		public static void LoadScene(int sceneBuildIndex) { Player.RequestLoad(sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			int i = Player.SceneIndex(sceneName);
			if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
			else Player.RequestLoad(i);
		}
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }

		internal static void SceneChanged(Scene from, Scene to)
		{
			sceneLoaded?.Invoke(to, LoadSceneMode.Single);
			activeSceneChanged?.Invoke(from, to);
		}
		internal static void ClearEvents() { activeSceneChanged = null; sceneLoaded = null; }
	}
}
