// Stand-in for the Unity engine's CharacterController (not Unity's code).
using System;

namespace UnityEngine;

public class CharacterController : Collider
{
    public Vector3 center;
    public float radius = 0.5f, height = 2f;
    public bool detectCollisions { get; set; } = true;
    public bool isGrounded { get; private set; }
    internal override Vector3 LocalCenter => center;
    internal override Vector3 LocalSize => new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);

    // Moves the transform; moving down onto a static collider stops on its top.
    public void Move(Vector3 motion)
    {
        if (!Live) return;
        var b = bounds;
        var ground = motion.y < 0f ? Physics.Ground(this, b, motion) : null;
        isGrounded = ground != null;
        if (isGrounded) motion.y = ground.bounds.max.y - b.min.y;
        transform.position += motion;
        if (!isGrounded) return;
        var hit = new ControllerColliderHit { controller = this, collider = ground, normal = Vector3.up, point = b.center + motion - Vector3.up * b.extents.y };
        foreach (var c in gameObject.components.ToArray()) Host.Send(c, "OnControllerColliderHit", hit);
    }
}
