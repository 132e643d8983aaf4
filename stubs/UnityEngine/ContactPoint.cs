// Stand-in for the Unity engine's ContactPoint (not Unity's code).
namespace UnityEngine;

public struct ContactPoint
{
    public Vector3 point, normal;
}
