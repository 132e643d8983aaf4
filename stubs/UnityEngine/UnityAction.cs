// Stand-in for the Unity engine's UnityAction (not Unity's code).
namespace UnityEngine.Events;

public delegate void UnityAction();
