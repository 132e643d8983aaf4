// Stand-in for the Unity engine's Sprite (not Unity's code).
namespace UnityEngine;

public class Sprite : Object { }
