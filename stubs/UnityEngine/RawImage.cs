// Stand-in for the Unity engine's RawImage (not Unity's code).
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class RawImage : Graphic
{
    public Texture texture;
}
