// Stand-in for the Unity engine (not Unity's code): base object, cloning, destroying, finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}

// Copies fields as Unity serializes them: engine types whole, project types their public and
// [SerializeField] fields; references into the cloned hierarchy point at the clones.
static class Cloner
{
    static readonly Assembly engine = typeof(Object).Assembly;

    internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        for (var t = src.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Copyable(f.FieldType)
                    && (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    f.SetValue(dst, Map(f.GetValue(src), map, depth));
    }

    static bool Serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
        || (t.IsValueType && t.Assembly == engine) || (t.IsDefined(typeof(SerializableAttribute), false)
            && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));

    static bool Copyable(Type t) => t.IsArray ? t.GetArrayRank() == 1 && Serializable(t.GetElementType())
        : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Serializable(t.GetGenericArguments()[0]) : Serializable(t);

    static object Map(object v, Dictionary<Object, Object> map, int depth)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var c) ? c : o;
            case string _: return v;
            case Array a:
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map, depth), i);
                return array;
            case IList l:
                var list = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) list.Add(Map(e, map, depth));
                return list;
        }
        if (v.GetType().IsValueType || depth > 8) return v;
        var copy = Activator.CreateInstance(v.GetType(), true);
        CopyFields(v, copy, map, depth + 1);
        return copy;
    }
}

[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
}
