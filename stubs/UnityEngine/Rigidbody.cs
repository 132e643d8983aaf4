// Stand-in for the Unity engine's Rigidbody (not Unity's code).
namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }
    public RigidbodyConstraints constraints { get; set; }
    public Vector3 position { get => transform.position; set => transform.position = value; }
}
