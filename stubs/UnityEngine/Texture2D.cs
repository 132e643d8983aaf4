// Stand-in for the Unity engine's Texture2D (not Unity's code).
namespace UnityEngine;

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }
}
