// Stand-in for the Unity engine's Graphic (not Unity's code).
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
}
