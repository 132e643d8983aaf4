/*
 * Health stat that takes damage, raises Damaged and Death events, and runs a death sequence when
 * it reaches zero or below. The sequence sets the animator death flags, deactivates every ability
 * on the animal and changes its colliders and rigidbody. It then ends either in the player's loss
 * or in a delayed destroy of the body. Death is raised before any of that, so handlers still see
 * the animal in its living state. Resurrect undoes the animator flags and deactivators and refills
 * the stat.
 */
using System;
using UnityEngine;

[UsesAnimation("", tag = "death")]
[UsesAnimation("", tag = "die")]
[UsesAnimation("death")]
[Prefix("Здоровье", null, PrefixAttribute.PrefixType.Show)]
public class Health : StatAbility
{
    [Header("Health")]
    public AudioClip attackedSound;
    public AudioClip deathSound;

    public float lastDamage;

    public Transform grabPositon;
    
    public event Action<Health, string> Death;
    public event Action<UnityEngine.Object, Health, string> Damaged;

    private GetAllysAbility getAllysAbility;

    public override void AbilityStart()
    {
        base.AbilityStart();
        getAllysAbility = GetAbility<GetAllysAbility>();
    }

    public bool ApplyDamage(UnityEngine.Object source, string message, float damage, bool isAttack = true, bool playSound = true)
    {
        // Once Value is zero, further hits return false and raise no events, so Die is not
        // repeated.
        if (Value == 0f)
        {
            return false;
        }
        Value -= damage;
        if (Damaged != null)
        {
            Damaged(source, this, message);
        }
        // This uses unscaled real time, so it keeps advancing while Time.timeScale is 0.
        lastDamage = Time.realtimeSinceStartup;
        // Returns true only for the hit that kills. The hurt sound is skipped on that hit.
        if (Value <= 0f)
        {
            Die(message);
            return true;
        }

        // The hurt sound needs both playSound and isAttack. The poison, starving and sink callers
        // pass isAttack false.
        if (playSound)
        {
            if (isAttack && attackedSound != null)
            {
                SoundManager.PlaySound(attackedSound, 1f, false, animal.animalTransform);
            }
        }
        return false;
    }

    public void Resurrect()
    {
        foreach (Animator animator in animal.animators)
        {
            animator.SetBool("dead", false);
            animator.SetTrigger("die");
        }
        foreach (Ability ability in animal.abilities)
        {
            // Removes the deactivator that Die added under this Health as its key.
            ability.RemoveDeactivator(this);
        }
        Rigidbody rigidbody = animal.GetComponent<Rigidbody>();
        // Restores the rotation-only freeze, replacing the FreezeAll or position freeze applied on
        // death.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;
        Value = maxValue;
    }

    /// <summary>
    /// When true, the corpse's colliders become triggers and a non-player's rigidbody is destroyed.
    /// When false, the body keeps its physics but is frozen in X, Z and rotation, so it can still
    /// move vertically.
    /// </summary>
    public bool triggerColliderOnDeath = true;

    private void Die(string source)
    {
        if (Death != null)
        {
            Death(this, source);
        }
        if (deathSound != null)
        {
            SoundManager.PlaySound(deathSound, 1f, false, animal.animalTransform);
        }
        foreach (Animator animator in animal.animators)
        {
            animator.SetBool("dead", true);
            animator.SetTrigger("die");
        }
        foreach (Ability ability in animal.abilities)
        {
            ability.AddDeactivator(this);
        }
        // A non-player's disabled CharacterController is replaced by a capsule of the same shape,
        // so the corpse keeps a collider.
        if (animal.cc != null)
        {
            animal.cc.enabled = false;
            if (!playerAbility)
            {
                CapsuleCollider trigger = animal.gameObject.AddComponent<CapsuleCollider>();
                trigger.height = animal.cc.height;
                trigger.center = animal.cc.center;
                trigger.radius = animal.cc.radius;
            }
        }
        Rigidbody rb = animal.GetComponent<Rigidbody>();

        if (triggerColliderOnDeath)
        {
            // Unity runs Destroy after the current frame, so rb is still non-null on the next
            // line.
            if (!playerAbility)
                Destroy(rb);
            if (rb != null)
                rb.constraints = RigidbodyConstraints.FreezeAll;
            Collider[] colliders = animal.GetComponents<Collider>();
            foreach (Collider collider in colliders)
            {
                if (!(collider is CharacterController))
                    collider.isTrigger = true;
            }
        }
        else if (rb != null)
            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;
        

        if (playerAbility)
        {
            LANRIDOR.GameManager.Instance.Lose();
        }
        else
        {
            // The body is removed after 120 seconds. A Breakeable on it also has Break called.
            DestroyManager.Destroy(animal.gameObject, 120f, true);
            var breakeable = animal.GetComponent<Breakeable>();
            if (breakeable != null)
            {
                breakeable.Break(Vector3.zero, float.PositiveInfinity);
            }
        }
    }
}
