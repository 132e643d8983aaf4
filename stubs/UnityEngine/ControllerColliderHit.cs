// Stand-in for the Unity engine's ControllerColliderHit (not Unity's code).
namespace UnityEngine;

public class ControllerColliderHit
{
    public CharacterController controller;
    public Collider collider;
    public Vector3 point, normal;
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}
