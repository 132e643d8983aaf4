using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static T RandomItem<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    public static T LastItem<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }

    public static bool Contains<T>(this T[] array, T item)
    {
        return Array.IndexOf(array, item) >= 0;
    }

    public static Vector3 XZ(this Vector3 vector)
    {
        return new Vector3(vector.x, 0f, vector.z);
    }

    public static Vector3 Y(this Vector3 vector)
    {
        return new Vector3(0f, vector.y, 0f);
    }

    /// <summary>
    /// Puts the transform on the target, turned as the target when rotate is set, and makes it a
    /// child of the target when parent is set.
    /// </summary>
    public static void Set(this Transform transform, Transform target, bool parent, bool rotate)
    {
        transform.Set(target, null, parent, rotate);
    }

    /// <summary>
    /// As Set, but so that grabPoint (a point of the transform) lands on the target.
    /// </summary>
    public static void Set(this Transform transform, Transform target, Transform grabPoint, bool parent, bool rotate)
    {
        if (rotate)
        {
            transform.rotation = target.rotation;
        }
        Vector3 offset = grabPoint != null ? grabPoint.position - transform.position : Vector3.zero;
        transform.position = target.position - offset;
        if (parent)
        {
            transform.parent = target;
        }
    }
}
