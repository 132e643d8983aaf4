/*
 * Impulse jump: each use costs 10 endurance, fires the "jump" trigger and sets the rigidbody
 * velocity to an up-and-forward vector scaled by jumpMultiplier.
 */
using UnityEngine;

[UsesAnimation("jump", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Прыжок",
"Лучше использовать LongJump (Затяжной прыжок), больше настроек",
PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(MoveAbility))]
public class JumpAbility : ActiveAbility
{
    public float jumpHeight = 5;
    public float jumpLength = 3;
    public float jumpMultiplier = 1;
    public float[] perLevelMultiplier;
    Rigidbody rb;

    MoveAbility moveAbility;

    Endurance endurance;

	public override void AbilityStart()
    {
        base.AbilityStart();

        endurance = this.GetAbility<Endurance>();
        moveAbility = this.GetAbility<MoveAbility>();

        rb = animal.GetComponent<Rigidbody>();

        AddActivator(this);
        UpdateLevel();
    }

	public override void Act()
    {
        base.Act();
        endurance.Value-=10;
        animal.animators.ForEach(animator=>animator.SetTrigger("jump"));
        // Height 5, length 3 and multiplier 1 give 5 up plus 3 along the animal's forward.
        rb.velocity = (Vector3.up * jumpHeight + animal.animalTransform.forward * jumpLength) * jumpMultiplier;
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();

        if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length>0)
        {
            // The array is indexed by level, so it needs an entry for every level reached,
            // starting at 0.
            jumpMultiplier = perLevelMultiplier[level];
        }
    }
}
