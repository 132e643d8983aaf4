/// <summary>
/// A StatAbility that adds nothing to StatAbility's value or regeneration.
/// </summary>
public class SpawnAllies : StatAbility
{
}
