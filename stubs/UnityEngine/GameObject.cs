// Stand-in for the Unity engine's GameObject (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool active = true, persistent;

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform { get; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        Host.objects.Add(this);
        transform = (Transform)Attach(typeof(Transform));
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value) return;
        active = value;
        // Besides Awake for components not yet awoken and stopping the coroutines of now-inactive
        // objects, nothing is sent here; Unity also sends OnEnable or OnDisable.
        if (value) Host.AwakeAll(); else Host.StopInactiveCoroutines();
    }

    internal Component Attach(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        components.Add(c);
        Host.components.Add(c);
        return c;
    }

    public Component AddComponent(Type type)
    {
        var c = Attach(type);
        Host.AwakeAll();
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

    public T GetComponent<T>()
    {
        var all = GetComponents<T>();
        return all.Length > 0 ? all[0] : default;
    }

    public T[] GetComponents<T>()
    {
        var list = new List<T>();
        foreach (var c in components) if (c is T t) list.Add(t);
        return list.ToArray();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default;
    }

    // Depth first, the object itself first; inactive objects only when asked for.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(transform, includeInactive, list);
        return list.ToArray();
    }

    static void Collect<T>(Transform t, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !t.gameObject.activeInHierarchy) return;
        list.AddRange(t.gameObject.GetComponents<T>());
        foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
    }

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t != null; t = t.parent)
        {
            var c = t.gameObject.GetComponent<T>();
            if (c != null) return c;
        }
        return default;
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public void SendMessage(string methodName)
    {
        // A component without the method is skipped quietly; Unity by default logs an error when
        // no component receives the message.
        foreach (var c in components.ToArray()) Host.Send(c, methodName);
    }
}
