// Stand-in for the Unity engine's AudioClip (not Unity's code).
namespace UnityEngine;

public class AudioClip : Object
{
    public float length { get; set; }
}
