/// <summary>
/// The family the animal grows; Restart begins it again.
/// </summary>
public class MakeChildAbility : Ability
{
    public void Restart()
    {
        level = 0;
        UpdateLevel();
    }
}
