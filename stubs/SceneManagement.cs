// Stand-in for UnityEngine.SceneManagement: scenes are the layouts registered with Host, in
// build order; a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        public static Scene GetActiveScene() => GetSceneByBuildIndex(Host.SceneIndex(Host.activeScene));

        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene { name = buildIndex >= 0 && buildIndex < Host.sceneNames.Count ? Host.sceneNames[buildIndex] : null, buildIndex = buildIndex };
    }
}
