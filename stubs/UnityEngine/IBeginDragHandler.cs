// Stand-in for the Unity engine's IBeginDragHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
