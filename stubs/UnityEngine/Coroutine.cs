// Stand-in for the Unity engine's Coroutine (not Unity's code).
using System.Collections;

namespace UnityEngine;

// A running coroutine; the wait state lives here, not in the yielded instruction.
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done, fixedWait;
    internal int mark;
    internal float until;
    internal Coroutine() { }
}
