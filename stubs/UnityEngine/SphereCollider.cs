// Stand-in for the Unity engine's SphereCollider (not Unity's code).
namespace UnityEngine;

public class SphereCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f;
    internal override Vector3 LocalCenter => center;
    internal override Vector3 LocalSize => Vector3.one * (2f * radius);
}
