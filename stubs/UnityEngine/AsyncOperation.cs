// Stand-in for the Unity engine's AsyncOperation (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine;

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
