// Stand-in for the Unity engine's CapsuleCollider (not Unity's code).
using System;

namespace UnityEngine;

public class CapsuleCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f, height = 2f;
    internal override Vector3 LocalCenter => center;
    internal override Vector3 LocalSize => new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);
}
