/// <summary>
/// Falls over time; at 0 the animal falls asleep where it stands.
/// </summary>
public class Sleepinness : StatAbility
{
    public override void Act()
    {
        base.Act();
        if (Value == 0f)
        {
            GetAbility<SleepAbility>().ForcedSleep();
        }
    }

    public void Regen(float amount)
    {
        Value += amount;
    }
}
