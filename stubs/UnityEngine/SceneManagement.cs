// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene (Unity engine, not available here): a scene is built from its root manager (Engine's scene table); a load takes effect before the next frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}

		// Done on its second frame; the scene is built when it is done.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.RequestSceneAsync(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Engine.sceneName, Engine.sceneIndex);
		}
	}

	public struct Scene
	{
		readonly string sceneName;
		readonly int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		// Start 0, Game 1, Bridge 2 (the scene table's order); -1 for a scene of one component.
		public int buildIndex
		{
			get { return index; }
		}
	}
}
