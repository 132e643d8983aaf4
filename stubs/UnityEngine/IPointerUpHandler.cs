// Stand-in for the Unity engine's IPointerUpHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
