// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are the start's scene methods, in build
// order, loaded by the player on the next frame. Written for this project.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Player.ActiveScene; }
		public static void LoadScene(int sceneBuildIndex) { Player.RequestLoad(sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			int i = Player.SceneIndex(sceneName);
			if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
			else Player.RequestLoad(i);
		}
	}
}
