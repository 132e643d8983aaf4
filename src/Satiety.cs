/*
 * Hunger stat: on each Act tick where it is exactly zero, it deals damageSpeed*refreshTime
 * starving damage to Health as a non-attack.
 */
using UnityEngine;

[Prefix("Сытость", null, PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Health), typeof(EatAbility))]
public class Satiety : StatAbility
{
    public float damageSpeed = 1f;

    private Health health;

    public override void AbilityStart()
    {
        base.AbilityStart();
        health = GetAbility<Health>();
    }

    public override void Act()
    {
        base.Act();
        if (Value == 0f)
        {
            health.ApplyDamage(this, "starving", damageSpeed*refreshTime, false);
        }
    }
}
