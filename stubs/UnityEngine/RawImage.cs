// Stand-in for the Unity engine's RawImage (not Unity's code).
namespace UnityEngine.UI;

public class RawImage : Graphic
{
    public Texture texture;
}
