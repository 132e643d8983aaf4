/// <summary>
/// The health of the allies the animal spawns: baseHealth + perLevelBonus per level.
/// </summary>
public class AllyHealthAbility : Ability
{
    public float baseHealth = 50f;
    public float perLevelBonus = 10f;
}
