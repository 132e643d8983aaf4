// Stand-in for the Unity engine's Animator (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine;

// Parameters only; a trigger is a bool that SetTrigger sets and ResetTrigger clears.
public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();
    readonly Dictionary<string, float> floats = new();
    public void SetTrigger(string name) => bools[name] = true;
    public void ResetTrigger(string name) => bools[name] = false;
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
}
