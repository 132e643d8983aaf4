// Stand-in for the Unity engine's IPointerDownHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
