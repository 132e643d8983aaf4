// Stand-in for the Unity engine's SceneManager (not Unity's code).
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static Scene GetActiveScene() => Host.activeScene;
    public static void LoadScene(string sceneName) => Host.ScheduleLoad(sceneName);
    public static void LoadScene(int sceneBuildIndex) => Host.ScheduleLoad(sceneBuildIndex);
    public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return Host.loadOperation = new AsyncOperation(); }
    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return Host.loadOperation = new AsyncOperation(); }
}
