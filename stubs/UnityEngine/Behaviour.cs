// Stand-in for the Unity engine's Behaviour (not Unity's code).
namespace UnityEngine;

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}
