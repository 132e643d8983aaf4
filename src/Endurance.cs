/*
 * Endurance stat that refills on every Act tick at a rate set by how fast the animal moves forward
 * or back. It follows whichever move ability is current by listening for move-type changes.
 */
using UnityEngine;

[Prefix("Выносливость", "Endurance", PrefixAttribute.PrefixType.Show)]
public class Endurance : StatAbility
{
    public float regenRate = 10f;
    public float slowdownSpeedValue = 5f;

    private BaseMoveAbility moveAbility;
    private AttackAbility attackAbility;

    public override void AbilityStart()
    {
        moveAbility = GetAbility<BaseMoveAbility>();
        var changeMoveTypeAbility = GetAbility<ChangeMoveTypeAbility>();
        if (changeMoveTypeAbility)
        {
            // Keeps moveAbility pointing at the active move type, so Act reads the right
            // moveDirection after a switch.
            changeMoveTypeAbility.MoveTypeChanged += ChangeMove;
        }
        attackAbility = GetAbility<AttackAbility>();
        base.AbilityStart();
    }

    private void ChangeMove(BaseMoveAbility newMoveAbility)
    {
        moveAbility = newMoveAbility;
    }

    public override void Act()
    {
        float regen = regenRate;
        // Only the z component counts. At rest regen is the full regenRate. For |z| up to 0.5 it
        // is halved (10 becomes 5). Above 0.5 there is no regen at all.
        float moveSpeed = Mathf.Abs(moveAbility.moveDirection.z);
        if (moveSpeed > 0f)
        {
            if (moveSpeed > 0.5f)
            {
                regen = 0f;
            }
            else
            {
                regen = regenRate/2f;
            }
        }
        Value += regen*refreshTime; 
    }

    public void Change(float change)
    {
        Value += change;
    }
}
