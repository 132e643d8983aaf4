// Stand-in for the outside ads service's start-up: reports itself loaded once it has started and
// serves remote-config numbers from a table the host fills.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
    public static Dictionary<string, float> remoteConfig = new Dictionary<string, float>();

    private static bool started;
    private static Action<bool> onLoad;

    /// <summary>
    /// Called with true at once when the ads have already started, else once they start.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (started)
        {
            listener(true);
        }
        else
        {
            onLoad += listener;
        }
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        onLoad -= listener;
    }

    /// <summary>
    /// A remote-config number; a key the table lacks gives 0.
    /// </summary>
    public static float GetDelay(string key, bool flag)
    {
        float value;
        return remoteConfig.TryGetValue(key, out value) ? value : 0f;
    }

    void Start()
    {
        started = true;
        Action<bool> listeners = onLoad;
        onLoad = null;
        if (listeners != null)
        {
            listeners(true);
        }
    }
}
