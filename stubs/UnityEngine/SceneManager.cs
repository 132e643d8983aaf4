// Stand-in for the Unity engine (not Unity's code): scenes, loaded by Host at the end of the frame.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; }
    public int buildIndex { get; }
    internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
}

public static class SceneManager
{
    public static Scene GetActiveScene() => Host.activeScene;
    public static void LoadScene(string sceneName) => Host.ScheduleLoad(sceneName);
    public static void LoadScene(int sceneBuildIndex) => Host.ScheduleLoad(sceneBuildIndex);
    public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return Host.loadOperation = new AsyncOperation(); }
    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return Host.loadOperation = new AsyncOperation(); }
}
