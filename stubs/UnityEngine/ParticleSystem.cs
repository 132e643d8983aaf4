// Stand-in for the Unity engine's ParticleSystem (not Unity's code).
namespace UnityEngine;

public class ParticleSystem : Component
{
    /// <summary>
    /// Stays true until Stop; Unity ends finished systems.
    /// </summary>
    public bool isPlaying { get; private set; }
    public void Play(bool withChildren = true) => Set(withChildren, true);
    public void Stop(bool withChildren = true) => Set(withChildren, false);

    void Set(bool withChildren, bool playing)
    {
        foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.isPlaying = playing;
    }
}
