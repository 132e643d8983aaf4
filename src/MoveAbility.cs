/// <summary>
/// The usual walk; it stays still for delay seconds when a delay is set.
/// </summary>
public class MoveAbility : BaseMoveAbility
{
    public float delay;

    public override void Act()
    {
        if (delay > 0f)
        {
            delay -= refreshTime;
            return;
        }
        base.Act();
    }
}
