// Stand-in for the Unity engine's Ray (not Unity's code).
namespace UnityEngine;

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}
