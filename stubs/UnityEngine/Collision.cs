// Stand-in for the Unity engine's Collision (not Unity's code).
using System.Collections.Generic;
using Pairs = System.Collections.Generic.Dictionary<(int, int), (UnityEngine.Collider a, UnityEngine.Collider b)>;

namespace UnityEngine;

public class Collision
{
    public Collider collider;
    public ContactPoint[] contacts;
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}
