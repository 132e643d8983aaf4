// Stand-in for the Unity engine's IDragHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
