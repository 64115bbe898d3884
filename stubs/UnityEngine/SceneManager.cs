// Stand-in for the Unity engine's scene management: SceneManager, Scene, LoadSceneMode (scenes are registered and built by the host through PlayerLoopHost).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Only Single exists in this stub, so every sceneLoaded handler is told Single; Unity's
	/// LoadSceneMode also has Additive.
	/// </summary>
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		readonly int index;
		readonly string sceneName;
		internal Scene(int index, string name) { this.index = index; sceneName = name; }
		public int buildIndex => index;
		public string name => sceneName;
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		internal static void RaiseLoaded(Scene scene)
		{
			foreach (var handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
			{
				try { ((UnityAction<Scene, LoadSceneMode>)handler)(scene, LoadSceneMode.Single); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
		}

		public static Scene GetActiveScene() => PlayerLoopHost.activeScene;
		public static void LoadScene(int sceneBuildIndex) => PlayerLoopHost.RequestLoad(sceneBuildIndex);
		public static void LoadScene(string sceneName) => PlayerLoopHost.RequestLoad(PlayerLoopHost.SceneIndex(sceneName));
		public static AsyncOperation LoadSceneAsync(string sceneName) => PlayerLoopHost.RequestLoad(PlayerLoopHost.SceneIndex(sceneName));
	}
}
