// Stand-in for the Unity engine's Cloner (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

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
            // Null is copied as null here; Unity's serializer instead gives a null serialized
            // array, list or plain serializable class field an empty or default value in the
            // clone.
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
