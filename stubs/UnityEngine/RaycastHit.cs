// Stand-in for the Unity engine's RaycastHit (not Unity's code).
namespace UnityEngine;

public struct RaycastHit
{
    public Vector3 point, normal;
    public float distance;
    public Collider collider;
    public Transform transform => collider ? collider.transform : null;
}
