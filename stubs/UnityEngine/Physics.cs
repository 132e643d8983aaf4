// Stand-in for the Unity engine's Physics (not Unity's code): plain physics on world axis-aligned boxes.
using System;
using System.Collections.Generic;
using Pairs = System.Collections.Generic.Dictionary<(int, int), (UnityEngine.Collider a, UnityEngine.Collider b)>;

namespace UnityEngine;

public static class Physics
{
    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    static Pairs triggers = new(), contacts = new();

    internal static void Reset()
    {
        gravity = new Vector3(0f, -9.81f, 0f);
        triggers.Clear();
        contacts.Clear();
    }

    static List<Collider> Colliders(int layerMask = -1) =>
        Host.components.ConvertAll(c => c as Collider).FindAll(c => c != null && c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);

    // Static non-trigger colliders (no Rigidbody) outside the body of `self`.
    static List<Collider> Statics(Collider self) =>
        Colliders().FindAll(s => !s.isTrigger && s.transform.root != self.transform.root && s.attachedRigidbody == null);

    static bool OverlapXZ(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.z < b.max.z && a.max.z > b.min.z;

    // The highest static top that a box moving by `move` reaches going down.
    internal static Collider Ground(Collider self, Bounds b, Vector3 move)
    {
        Collider ground = null;
        var moved = new Bounds(b.center + new Vector3(move.x, 0f, move.z), b.size);
        foreach (var s in Statics(self))
        {
            float top = s.bounds.max.y;
            if (top <= b.min.y + 1e-3f && top >= b.min.y + move.y && OverlapXZ(moved, s.bounds) && (ground == null || top > ground.bounds.max.y))
                ground = s;
        }
        return ground;
    }

    // A fixed step: rigidbodies move and land on static colliders, then trigger pairs.
    internal static void Step(float dt)
    {
        var touching = new Pairs();
        foreach (var c in Host.components.ToArray())
            if (c is Rigidbody rb && rb && !rb.isKinematic && rb.gameObject.activeInHierarchy) Move(rb, dt, touching);
        contacts = Dispatch(contacts, touching, "OnCollision");
        var all = Colliders();
        var bounds = all.ConvertAll(c => c.bounds);
        var overlaps = new Pairs();
        // Trigger pairs need no Rigidbody here, so two static colliders still exchange trigger
        // messages. Unity sends these only when one side has a Rigidbody or CharacterController.
        for (int i = 0; i < all.Count; i++)
            for (int j = i + 1; j < all.Count; j++)
                if ((all[i].isTrigger || all[j].isTrigger) && all[i].transform.root != all[j].transform.root && bounds[i].Intersects(bounds[j]))
                    overlaps[(all[i].id, all[j].id)] = (all[i], all[j]);
        triggers = Dispatch(triggers, overlaps, "OnTrigger");
    }

    /// <summary>
    /// Only a fall is blocked, and only by static boxes below. Sideways motion passes through walls
    /// and other bodies, and a landing zeroes all velocity, whereas Unity's solver resolves
    /// contacts on every axis.
    /// </summary>
    static void Move(Rigidbody rb, float dt, Pairs touching)
    {
        var v = rb.velocity;
        if (rb.useGravity) v += gravity * dt;
        for (int i = 0; i < 3; i++) if (((int)rb.constraints & 2 << i) != 0) v[i] = 0f;
        var d = v * dt;
        var own = Array.Find(rb.GetComponentsInChildren<Collider>(), c => c.Live && !c.isTrigger);
        var ground = own != null && d.y < 0f ? Ground(own, own.bounds, d) : null;
        if (ground != null)
        {
            // It stops where it lands.
            d.y = ground.bounds.max.y - own.bounds.min.y;
            v = Vector3.zero;
        }
        rb.velocity = v;
        rb.transform.position += d;
        if (own == null) return;
        foreach (var s in Statics(own))
            if (Math.Abs(own.bounds.min.y - s.bounds.max.y) <= 1e-3f && OverlapXZ(own.bounds, s.bounds)) touching[(own.id, s.id)] = (own, s);
    }

    // Enter for new pairs, Stay for continuing ones, Exit for ended ones (not when destroyed).
    static Pairs Dispatch(Pairs before, Pairs now, string prefix)
    {
        foreach (var pair in now) Notify(pair.Value, prefix + (before.ContainsKey(pair.Key) ? "Stay" : "Enter"));
        foreach (var pair in before) if (!now.ContainsKey(pair.Key)) Notify(pair.Value, prefix + "Exit");
        return now;
    }

    static void Notify((Collider a, Collider b) pair, string message)
    {
        Deliver(pair.a, pair.b, message);
        Deliver(pair.b, pair.a, message);
    }

    static void Deliver(Collider to, Collider other, string message)
    {
        if (!to || !other || !to.gameObject.activeInHierarchy) return;
        object arg = message.StartsWith("OnTrigger") ? other
            : new Collision { collider = other, contacts = new[] { new ContactPoint { normal = Vector3.up, point = other.bounds.center } } };
        foreach (var c in to.gameObject.components.ToArray()) Host.Send(c, message, arg);
    }

    // The nearest non-trigger box along the ray; a box holding the origin is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
    {
        // The default mask -1 includes the Ignore Raycast layer and triggers are never hit.
        // Unity's default mask skips that layer, and its rays hit triggers unless queries are set
        // otherwise.
        hitInfo = default;
        var dir = direction.normalized;
        foreach (var c in Colliders(layerMask))
        {
            var b = c.bounds;
            float near = 0f, far = maxDistance;
            var normal = Vector3.zero;
            for (int i = 0; i < 3 && near <= far && !c.isTrigger && !b.Contains(origin); i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1f;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    normal = Vector3.zero;
                    normal[i] = -Math.Sign(dir[i]);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (normal == Vector3.zero || near > far) continue;
            hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = c };
            maxDistance = near;
        }
        return hitInfo.collider != null;
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
        Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

    // Non-trigger boxes that come within `radius` of the swept segment.
    public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
    {
        var dir = direction.normalized;
        var hits = new List<RaycastHit>();
        foreach (var c in Colliders(layerMask))
        {
            var b = c.bounds;
            float lo = 0f, hi = Math.Min(maxDistance, 1e5f);
            for (int k = 0; k < 50; k++)
                if (Distance(b, origin + dir * (lo + (hi - lo) / 3f)) <= Distance(b, origin + dir * (hi - (hi - lo) / 3f))) hi -= (hi - lo) / 3f;
                else lo += (hi - lo) / 3f;
            var p = origin + dir * lo;
            if (!c.isTrigger && Distance(b, p) <= radius)
                hits.Add(new RaycastHit { point = Closest(b, p), normal = (p - Closest(b, p)).normalized, distance = lo, collider = c });
        }
        return hits.ToArray();
    }

    static Vector3 Closest(Bounds b, Vector3 p) =>
        new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));

    static float Distance(Bounds b, Vector3 p) => (p - Closest(b, p)).magnitude;
}
