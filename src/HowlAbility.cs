/*
 * Each use shortens the button cooldown by level, sets the move ability's delay to 3, fires the
 * "howl" trigger and adds infinite endurance.
 */
using UnityEngine;

[UsesAnimation("howl", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Вой",
"Howl",
PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Endurance))]
public class HowlAbility : ActiveAbility
{
    Endurance endurance;
    MoveAbility move;

	public override void AbilityStart()
    {
        base.AbilityStart();
        endurance = this.GetAbility<Endurance>();
        move = this.GetAbility<MoveAbility>();
        AddActivator(this);
    }

    public override void Act()
    {
        base.Act();
        // Multiplier is (60 − 5·level)/60: level 2 gives 50/60 ≈ 0.83.
        buttonCoolDown.CD_multiplier = (60 - 5*level) / 60f;
        move.delay = 3;
        animal.animators.ForEach(animator=>animator.SetTrigger("howl"));
        endurance.Value+=Mathf.Infinity;
    }
}
