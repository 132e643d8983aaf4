/// <summary>
/// A mark on an animal; it has no members.
/// </summary>
public class BossAbility : Ability
{
}
