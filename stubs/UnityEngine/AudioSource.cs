// Stand-in for the Unity engine's AudioSource (not Unity's code).
namespace UnityEngine;

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = clip != null;
    public void Stop() => isPlaying = false;
}
