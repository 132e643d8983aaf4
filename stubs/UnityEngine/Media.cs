// Stand-in for the Unity engine (not Unity's code): animation, audio, particles, camera, textures.
using System.Collections.Generic;

namespace UnityEngine;

// Parameters only; a trigger is a bool that SetTrigger sets and ResetTrigger clears.
public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();
    readonly Dictionary<string, float> floats = new();
    public void SetTrigger(string name) => bools[name] = true;
    public void ResetTrigger(string name) => bools[name] = false;
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
}

public class AudioClip : Object
{
    public float length { get; set; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = clip != null;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play(bool withChildren = true) => Set(withChildren, true);
    public void Stop(bool withChildren = true) => Set(withChildren, false);

    void Set(bool withChildren, bool playing)
    {
        foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.isPlaying = playing;
    }
}

public class Camera : Behaviour
{
    public RenderTexture targetTexture;
    public void Render() { }
}

public class Texture : Object
{
    public int width, height;
}

public class RenderTexture : Texture
{
    public static RenderTexture active;
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }
}

public class Sprite : Object { }
