// Stand-in for the Unity engine's IPointerClickHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
