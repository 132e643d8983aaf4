// Stand-in for the Unity engine's Screen (not Unity's code).
namespace UnityEngine;

public static class Screen
{
    public static int width => 1280;
    public static int height => 720;
}
