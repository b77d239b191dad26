// Stand-in for UnityEngine.SceneManagement: scenes are loaded by the stand-in's frame loop at the
// end of the frame, their objects built by the host (UnityHost.SceneBuilder). Single mode destroys
// what is not DontDestroyOnLoad.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data == null ? null : data.name; } }

		public int handle { get { return data == null ? 0 : data.handle; } }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void ResetEvents() { sceneLoaded = null; }

		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
		}

		public static Scene GetActiveScene() { return UnityHost.ActiveScene(); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { UnityHost.RequestLoad(sceneName, mode, null); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation operation = new AsyncOperation();
			UnityHost.RequestLoad(sceneName, mode, operation);
			return operation;
		}

		public static bool UnloadScene(string sceneName) { return UnityHost.UnloadNow(sceneName); }
	}
}
