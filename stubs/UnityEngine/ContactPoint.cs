// Stand-in for the Unity engine's ContactPoint (not Unity's code).
using System.Collections.Generic;
using Pairs = System.Collections.Generic.Dictionary<(int, int), (UnityEngine.Collider a, UnityEngine.Collider b)>;

namespace UnityEngine;

public struct ContactPoint
{
    public Vector3 point, normal;
}
