/// <summary>
/// The animal's attack; always available.
/// </summary>
public class AttackAbility : ActiveAbility
{
    public float damage = 10f;

    public override void AbilityStart()
    {
        base.AbilityStart();
        AddActivator(this);
    }
}
