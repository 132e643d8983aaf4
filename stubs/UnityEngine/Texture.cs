// Stand-in for the Unity engine's Texture (not Unity's code).
namespace UnityEngine;

public class Texture : Object
{
    public int width, height;
}
