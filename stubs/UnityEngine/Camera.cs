// Stand-in for the Unity engine's Camera (not Unity's code).
namespace UnityEngine;

public class Camera : Behaviour
{
    public RenderTexture targetTexture;
    public void Render() { }
}
