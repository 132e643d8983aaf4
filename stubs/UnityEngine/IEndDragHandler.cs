// Stand-in for the Unity engine's IEndDragHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
