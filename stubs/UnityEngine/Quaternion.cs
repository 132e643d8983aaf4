// Stand-in for the Unity engine's Quaternion (not Unity's code).
using System;

namespace UnityEngine;

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        var a = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2f);
        return new Quaternion(a.x, a.y, a.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2f));
    }

    // Unity's order: roll about z, then pitch about x, then yaw about y.
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2f * (y * z - w * x);
            if (Math.Abs(m12) > 0.9999f)
                return Degrees(-Math.Sign(m12) * Math.PI / 2, Math.Atan2(2f * (w * y - x * z), 1f - 2f * (y * y + z * z)), 0);
            return Degrees(Math.Asin(-m12), Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)), Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)));
        }
    }

    static Vector3 Degrees(double x, double y, double z)
    {
        static float D(double r) => (float)((r * 180 / Math.PI % 360 + 360) % 360);
        return new Vector3(D(x), D(y), D(z));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    // Normalized linear interpolation the shorter way.
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float s = Dot(a, b) < 0f ? -t : t, r = 1f - t;
        var q = new Quaternion(a.x * r + b.x * s, a.y * r + b.y * s, a.z * r + b.z * s, a.w * r + b.w * s);
        float m = Mathf.Sqrt(Dot(q, q));
        return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    // Yaw and pitch turn z onto forward, then a roll about it brings y nearest to up.
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        var f = forward.normalized;
        if (f == Vector3.zero) return identity;
        var q = Euler((float)-Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
        var u = q * Vector3.up;
        var want = up - f * Vector3.Dot(up, f);
        return want.sqrMagnitude < 1e-10f ? q
            : AngleAxis((float)Math.Atan2(Vector3.Dot(Vector3.Cross(u, want), f), Vector3.Dot(u, want)) * Mathf.Rad2Deg, f) * q;
    }
}
