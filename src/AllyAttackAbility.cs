/// <summary>
/// The attack of the allies the animal spawns: baseAttack + perLevelBonus per level.
/// </summary>
public class AllyAttackAbility : Ability
{
    public float baseAttack = 10f;
    public float perLevelBonus = 2f;
}
