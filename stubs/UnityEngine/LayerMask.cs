// Stand-in for the Unity engine's LayerMask (not Unity's code).
namespace UnityEngine;

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    public static int NameToLayer(string name) =>
        name switch { "Default" => 0, "TransparentFX" => 1, "Ignore Raycast" => 2, "Water" => 4, "UI" => 5, _ => -1 };
}
