// Stand-in for the Unity engine's Object (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    static int lastId;
    string objectName;
    internal bool destroyed;
    internal readonly int id = ++lastId;

    public virtual string name { get => objectName; set => objectName = value; }

    // A destroyed object equals null, as in Unity.
    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
    public override int GetHashCode() => base.GetHashCode();

    public static Object Instantiate(Object original) => Host.Clone(original, false, default, default);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

    // Gone at the end of the frame, or once `t` seconds of scaled time have passed.
    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj) Host.pendingDestroys.Add((obj, Time.time + t));
    }

    /// <summary>
    /// Marks the root of the target's hierarchy persistent even when the target is a child; Unity's
    /// DontDestroyOnLoad works only on root objects and warns otherwise.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (go) go.transform.root.gameObject.persistent = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        var all = FindObjectsOfType<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var found = new List<T>();
        foreach (var go in Host.objects.ToArray())
        {
            if (!go.activeInHierarchy) continue;
            if (go is T g) found.Add(g);
            foreach (var c in go.components) if (c is T t) found.Add(t);
        }
        return found.ToArray();
    }
}
