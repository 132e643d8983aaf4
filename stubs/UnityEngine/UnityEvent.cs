// Stand-in for the Unity engine's UnityEvent (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.Events;

public class UnityEvent
{
    readonly List<UnityAction> calls = new();
    public void AddListener(UnityAction call) => calls.Add(call);
    public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);

    public void Invoke()
    {
        foreach (var call in calls.ToArray()) call();
    }
}
