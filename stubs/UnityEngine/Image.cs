// Stand-in for the Unity engine's Image (not Unity's code).
namespace UnityEngine.UI;

public class Image : Graphic
{
    public Sprite sprite;
    public float fillAmount = 1f;
}
