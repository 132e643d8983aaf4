// Stand-in for the Unity engine's Collider (not Unity's code).
using System;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }
    public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    internal virtual Vector3 LocalCenter => Vector3.zero;
    internal virtual Vector3 LocalSize => Vector3.one;
    internal bool Live => this && enabled && gameObject.activeInHierarchy;

    // From the transform's position and lossy scale; rotation is ignored.
    public Bounds bounds
    {
        get
        {
            var s = transform.lossyScale;
            var size = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), LocalSize);
            return new Bounds(transform.position + Vector3.Scale(s, LocalCenter), size);
        }
    }
}
