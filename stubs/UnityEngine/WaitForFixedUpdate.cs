// Stand-in for the Unity engine's WaitForFixedUpdate (not Unity's code).
namespace UnityEngine;

public sealed class WaitForFixedUpdate : YieldInstruction { }
