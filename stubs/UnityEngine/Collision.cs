// Stand-in for the Unity engine's Collision (not Unity's code).
namespace UnityEngine;

public class Collision
{
    public Collider collider;
    public ContactPoint[] contacts;
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}
