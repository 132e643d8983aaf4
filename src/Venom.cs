/// <summary>
/// Adds no members of its own, so it behaves just as StatAbility.
/// </summary>
public class Venom : StatAbility
{
}
