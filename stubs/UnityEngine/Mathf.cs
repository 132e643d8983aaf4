// Stand-in for the Unity engine's Mathf (not Unity's code).
using System;

namespace UnityEngine;

public static class Mathf
{
    public const float Deg2Rad = (float)Math.PI / 180f, Rad2Deg = 180f / (float)Math.PI, Infinity = float.PositiveInfinity;
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    public static float Min(float a, float b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
}
