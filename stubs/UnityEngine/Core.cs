// Stand-in for the Unity engine (not Unity's code): prefs, log, application, screen.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Kept in memory.
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new();
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteKey(string key) => values.Remove(key);
    public static void DeleteAll() => values.Clear();
    public static void Save() { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
}

public static class Screen
{
    public static int width => 1280;
    public static int height => 720;
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
