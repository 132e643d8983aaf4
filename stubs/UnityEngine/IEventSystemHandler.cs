// Stand-in for the Unity engine's IEventSystemHandler (not Unity's code).
namespace UnityEngine.EventSystems;

public interface IEventSystemHandler { }
