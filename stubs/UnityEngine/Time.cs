// Stand-in for the Unity engine's Time (not Unity's code).
namespace UnityEngine;

public static class Time
{
    static float frameDeltaTime;
    public static float time { get; internal set; }
    public static float deltaTime { get => Host.inFixedStep ? fixedDeltaTime : frameDeltaTime; internal set => frameDeltaTime = value; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
    public static float unscaledDeltaTime { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
    public static int frameCount { get; internal set; }

    internal static void Reset()
    {
        time = frameDeltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
        fixedDeltaTime = 0.02f;
        timeScale = 1f;
        frameCount = 0;
    }
}
