// Stand-in for the Unity engine (not rebuilt): SceneManager (the scripts only import the namespace; loads go through Application).
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
		public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
	}
}
