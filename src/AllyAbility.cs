/// <summary>
/// Makes a bot the ally of another animal.
/// </summary>
public class AllyAbility : Ability
{
    public void SetAlly(Animal ally)
    {
        animal.side = ally.side;
    }
}
