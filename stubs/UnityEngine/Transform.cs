// Stand-in for the Unity engine (not Unity's code): the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    Transform parentTransform;
    internal readonly List<Transform> children = new();

    internal Transform() { }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.TransformPoint(localPosition);
        set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Transform parent { get => parentTransform; set => SetParent(value); }
    public Transform root => parent == null ? this : parent.root;

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        Vector3 pos = position, scale = lossyScale;
        var rot = rotation;
        Relink(newParent);
        if (worldPositionStays)
        {
            var ps = newParent == null ? Vector3.one : newParent.lossyScale;
            position = pos;
            rotation = rot;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }
        Host.AwakeAll();
        Host.StopInactiveCoroutines();
    }

    internal void Relink(Transform newParent)
    {
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
    }

    public Vector3 TransformPoint(Vector3 p)
    {
        var v = localPosition + localRotation * Vector3.Scale(localScale, p);
        return parent == null ? v : parent.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        var v = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
        return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
    public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }
}
