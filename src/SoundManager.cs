using UnityEngine;

/// <summary>
/// Plays sounds at a place and the music, which lasts across scenes.
/// </summary>
public static class SoundManager
{
    public static AudioSource music;

    public static void PlaySound(AudioClip clip, float volume, bool loop, Transform at)
    {
        GameObject sound = new GameObject("Sound " + clip.name);
        sound.transform.position = at.position;
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        if (!loop)
        {
            Object.Destroy(sound, clip.length);
        }
    }

    /// <summary>
    /// Switches the music only when the clip differs from the one playing; the fades are not done.
    /// </summary>
    public static void PlayMusic(AudioClip clip, float volume, bool loop, bool crossFade, float fadeOut, float fadeIn)
    {
        if (music == null)
        {
            GameObject musicObject = new GameObject("Music");
            Object.DontDestroyOnLoad(musicObject);
            music = musicObject.AddComponent<AudioSource>();
        }
        music.volume = volume;
        music.loop = loop;
        if (music.clip != clip)
        {
            music.clip = clip;
            music.Play();
        }
    }
}
