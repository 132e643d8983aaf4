// Stand-in for the Unity engine's RenderTexture (not Unity's code).
namespace UnityEngine;

public class RenderTexture : Texture
{
    public static RenderTexture active;
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
}
