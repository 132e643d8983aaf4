using System;

/// <summary>
/// Switches the animal between its move abilities and tells who listens which one moves it now.
/// </summary>
public class ChangeMoveTypeAbility : Ability
{
    public Action<BaseMoveAbility> MoveTypeChanged;

    public void ChangeMoveType(BaseMoveAbility moveAbility)
    {
        foreach (var other in GetAbilities<BaseMoveAbility>())
        {
            if (other == moveAbility)
            {
                other.RemoveDeactivator(this);
            }
            else
            {
                other.AddDeactivator(this);
            }
        }
        if (MoveTypeChanged != null)
        {
            MoveTypeChanged(moveAbility);
        }
    }
}
