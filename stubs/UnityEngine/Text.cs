// Stand-in for the Unity engine's Text (not Unity's code).
namespace UnityEngine.UI;

public class Text : Graphic
{
    public string text = "";
}
