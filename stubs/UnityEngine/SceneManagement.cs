// Part of the Unity engine stand-in: scenes by name. Unity reads a scene from its file; here the
// host builds it (Engine.SceneBuilder) at the start of the next frame, as LoadScene does in Unity.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly Engine.SceneData data;

		internal Scene(Engine.SceneData data, string name)
		{
			this.data = data;
			this.name = name;
		}

		public string name { get; private set; }
		public bool isLoaded { get { return data != null && data.isLoaded; } }
		internal Engine.SceneData Data { get { return data; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
		public static bool UnloadScene(string sceneName) { return Engine.UnloadScene(sceneName); }
		public static Scene GetSceneByName(string name) { return Engine.GetScene(name); }
		public static bool SetActiveScene(Scene scene) { Engine.SetActive(scene.Data); return scene.isLoaded; }
	}
}
