/// <summary>
/// How many allies the animal may spawn: one more per level.
/// </summary>
public class SizeOfPackAbility : Ability
{
    public int spawned;
    public int baseAllies = 1;

    public int MaxAllies
    {
        get
        {
            return baseAllies + level;
        }
    }
}
