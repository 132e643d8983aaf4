// Stand-in for the Unity engine's AsyncOperation (not Unity's code).
namespace UnityEngine;

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
