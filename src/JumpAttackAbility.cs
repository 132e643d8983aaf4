/*
 * Jump strike that is usable only while AttackAbility is active; Update mirrors that state into
 * its own activator each frame. Act pays enduranceCost, blocks movement, triggers LongJumpAbility
 * when present, sets the button cooldown and plays "specialAttack". It then runs StartJumping,
 * which for up to one second checks each frame whether the trigger collider touches a living enemy
 * and damages the first one found. Movement is unblocked when that loop ends. For the player, the
 * hit enemy's health fraction is shown on a bar for 3 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[UsesAnimation("specialAttack", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Атака в прыжке",
"Jump attack",
PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(AttackAbility))]
public class JumpAttackAbility : ActiveAbility
{
    protected AttackAbility attackAbility;
    protected Endurance endurance;

    public Action<Animal> Kill;
    public Action Attack;
    public Action<JumpAttackAbility, Health> Attacked;

    LongJumpAbility longJumpAbility;
    MoveAbility moveAbility;

    public float enduranceCost = 10f;

    public float damage = 100f;
    public float perLevelDamageBonus = 0;
    public float addAttackValue = 10f;
    public float baseCooldown = 20f;
    public float perLevelCoolDownBonus = -1f;

    public PlayerTriggerCollider triggerCollider;

    public StatBar enemyHealthBar;
    [HideInInspector] public Coroutine showEnemiesHealthCoroutine;

    public override void AbilityStart()
    {
        base.AbilityStart();

        attackAbility = this.GetAbility<AttackAbility>();
        endurance = this.GetAbility<Endurance>();
        longJumpAbility = this.GetAbility<LongJumpAbility>();
        moveAbility = this.GetAbility<MoveAbility>();
    }

    protected override void Update()
    {
        base.Update();

        if (attackAbility.active)
        {
            AddActivator(this);
        }
        else
        {
            RemoveActivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        if (Attack != null) Attack();
        // Without Endurance, or with too little, only base.Act and the Attack event run.
        if (endurance != null)
        {
            if (endurance.Value >= enduranceCost)
            {
                moveAbility.AddDeactivator(this);

                if (longJumpAbility)
                {
                    longJumpAbility.Act();
                }

                endurance.Value -= enduranceCost;
                // Cooldown is baseCooldown + perLevelCoolDownBonus·level: 20 + (−1)·5 = 15 s at
                // level 5.
                buttonCoolDown.SetTimer(baseCooldown + perLevelCoolDownBonus * level);

                foreach (var a in animal.animators)
                {
                    a.SetTrigger("specialAttack");
                }

                StartCoroutine(StartJumping());
            }
        }
    }

    IEnumerator StartJumping()
    {
        // Polls once per frame for at most one second and stops early on the first hit.
        var endTime = Time.time + 1;
        while (endTime > Time.time)
        {
            yield return null;

            if (Damage()) break;
        }
        moveAbility.RemoveDeactivator(this);
    }

    bool Damage()
    {
        foreach (var co in triggerCollider.collidedObjects)
        {
            // Null entries in collidedObjects are skipped.
            if (co == null)
            {
                continue;
            }

            var an = co.GetComponent<Animal>();
            if (an != null && an.side != animal.side)
            {
                var health = an.GetAbility<Health>();
                if (health != null && health.Value > 0)
                {
                    // Attacked is raised before the damage is applied.
                    if (Attacked != null) Attacked(this, health);

                    // Damage grows by level: 100 + 3·10 = 130 at level 3.
                    if (health.ApplyDamage(this, "jump attack from " + animal.name, damage + level * addAttackValue) && Kill != null)
                    {
                        Kill(an);
                    }

                    if (playerAbility)
                    {
                        ShowEnemyHealth(health.Value / health.maxValue);
                    }

                    // Only the first living enemy is hit per attack.
                    return true;
                }
            }
        }
        return false;
    }

    public void ShowEnemyHealth(float value)
    {
        if (enemyHealthBar)
        {
            enemyHealthBar.fillAmount = value;
        }

        // Restarting the coroutine keeps the bar up for 3 s after the latest hit.
        if (showEnemiesHealthCoroutine != null)
        {
            StopCoroutine(showEnemiesHealthCoroutine);
        }
        showEnemiesHealthCoroutine = StartCoroutine(ShowEnemiesHealthCoroutine());
    }

    IEnumerator ShowEnemiesHealthCoroutine()
    {
        if (enemyHealthBar)
        {
            enemyHealthBar.gameObject.SetActive(true);
        }

        var endTime = Time.time + 3f;
        while (endTime > Time.time)
        {
            yield return null;
        }

        if (enemyHealthBar)
        {
            enemyHealthBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cloud data maps base level and bonus to damage, and regeneration values to the cooldown.
    /// </summary>
    public override void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        damage = data.baseLevel;
        addAttackValue = data.perLevelBonus;
        baseCooldown = data.regeneration;
        perLevelCoolDownBonus = data.perLevelRegenerationBonus;
    }
}
