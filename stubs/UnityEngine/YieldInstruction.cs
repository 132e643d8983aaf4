// Stand-in for the Unity engine's YieldInstruction (not Unity's code).
namespace UnityEngine;

public class YieldInstruction { }
