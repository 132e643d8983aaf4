// Stand-in for the Unity engine's Application (not Unity's code).
using System;

namespace UnityEngine;

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
}
