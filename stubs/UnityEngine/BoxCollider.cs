// Stand-in for the Unity engine's BoxCollider (not Unity's code).
namespace UnityEngine;

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;
    internal override Vector3 LocalCenter => center;
    internal override Vector3 LocalSize => size;
}
