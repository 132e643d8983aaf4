// Stand-in for the Unity engine's PointerEventData (not Unity's code).
namespace UnityEngine.EventSystems;

public class PointerEventData
{
    public Vector2 position, delta;
}
