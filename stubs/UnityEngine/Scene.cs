// Stand-in for the Unity engine's Scene (not Unity's code).
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; }
    public int buildIndex { get; }
    internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
}
