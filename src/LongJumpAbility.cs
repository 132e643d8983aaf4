/*
 * Flies a hand-integrated ballistic jump, stepped each refresh as set by TargetRefresh on
 * FixedUpdate. The ability holds itself as a deactivator until Act launches it at 45° with speed
 * moveSpeed·1.5·bodyLength. While active, each Act calls JumpAct, which adds gravity to jumpVector
 * and moves the animal through its CharacterController or Rigidbody. JumpAct also drains endurance
 * and ends the jump on timeout or exhaustion. Collisions end it too. OnActivate and OnDeactivate
 * block and unblock the move abilities, toggle the "fly" animation and add or remove collision
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[UsesAnimation("jump", "", UsesAnimationAttribute.MoveType.All)]
[TargetRefresh(refreshType = RefreshMask.FixedUpdate)]
[Prefix("Затяжной прыжок",
"Long Jump",
PrefixAttribute.PrefixType.Show)]
public class LongJumpAbility : PassiveAbility
{
    public Button jumpButton;

    Vector3 jumpVector;

    public float maxJumpTime = 3f;
    /// <summary>
    /// Minimum time after launch before a lasting contact may end the jump.
    /// </summary>
    public float collisionStayCoolDown = 1.5f;
    public List<MoveAbility> moveAbilities;

    Endurance endurance;

    public float bodyLength = 1f;

    float jumpedTime;

    public override void AbilityAwake()
    {
        disableAbilityItself = false;
        base.AbilityAwake();
    }

	public override void AbilityStart()
    {
        AddDeactivator(this);

        moveAbilities = this.GetAbilities<MoveAbility>();
        endurance = this.GetAbility<Endurance>();

        var cld = animal.GetComponent<Collider>();
        // Body length is the collider's z extent when above 1, else 1, so a long body jumps
        // farther.
        bodyLength = cld && cld.bounds.size.z > 1 ? cld.bounds.size.z : 1;

        base.AbilityStart();
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        foreach (var m in moveAbilities)
        {
            m.AddDeactivator(this);
        }

        foreach (var a in animal.animators)
        {
            a.SetBool("fly", true);
            a.SetTrigger("jump");
        }

        if (!animal.collisionCheckers.Contains(this))
        {
            animal.collisionCheckers.Add(this);
        }
        jumpedTime = Time.time;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        foreach (var m in moveAbilities)
        {
            m.RemoveDeactivator(this);
        }

        // If something else also deactivated it, it re-adds itself so it stays off after those
        // others are removed, until Act removes it again.
        if (deactivators.Exists((o) => o != this))
        {
            AddDeactivator(this);
        }

        animal.collisionCheckers.Remove(this);
        animal.useGravity = true;
        if (animal.cc != null)
        {
            animal.cc.detectCollisions = true;
        }

        foreach (var a in animal.animators)
        {
            a.SetBool("fly", false);
            // Clears any tilt left on the animator transforms by the flight.
            a.transform.localRotation = Quaternion.identity;
        }
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        if (jumpButton != null)
        {
            // The button shows only when this ability is the sole deactivator, meaning a jump can
            // start.
            jumpButton.gameObject.SetActive(deactivators.Count == 1 && deactivators[0] == this);
        }
    }

    public override void Act()
    {
        if (active)
        {
            JumpAct();
        }
        else if (endurance == null || endurance.Value >= 20 * refreshTime)
        {
            var angle = 45 * Mathf.Deg2Rad;
            // With moveSpeed 4 and bodyLength 1 the speed is 6, so the local vector is about (0,
            // 4.24, 4.24).
            jumpVector = new Vector3(0f, Mathf.Sin(angle), Mathf.Cos(angle)) * moveAbilities[0].moveSpeed * 1.5f * bodyLength;

            if (animal.cc != null)
            {
                // A CharacterController flies with collision detection and gravity off and takes
                // its first step now; OnDeactivate turns both back on.
                animal.cc.detectCollisions = false;
                animal.useGravity = false;
                animal.cc.Move(animal.animalTransform.TransformDirection(jumpVector) * refreshTime);
            }
            else
            {
                animal.rb.velocity = animal.animalTransform.TransformDirection(jumpVector);
            }

            RemoveDeactivator(this);
        }
    }

    public override void AnimalOnCollisionEnter(Collision col)
    {
        animal.animalTransform.LookAt(animal.animalTransform.forward.XZ() + animal.animalTransform.position);
        AddDeactivator(this);
    }

    public override void AnimalOnControllerColliderHit(ControllerColliderHit hit)
    {
        // Hitting another CharacterController does not end the jump.
        if (hit.gameObject.GetComponent<CharacterController>() == null)
        {
            animal.animalTransform.LookAt(animal.animalTransform.forward.XZ() + animal.animalTransform.position);
            AddDeactivator(this);
        }
    }

    public override void AnimalOnCollisionStay(Collision col)
    {
        // With a 1.5 s cooldown, steady contact ends the jump only after 1.5 s of flight.
        if (jumpedTime + collisionStayCoolDown <= Time.time)
        {
            AnimalOnCollisionEnter(col);
        }
    }

    void JumpAct()
    {
        // Gravity is added before moving, so each step already uses the updated velocity.
        jumpVector += refreshTime * Physics.gravity;
        var worldJumpVector = animal.animalTransform.TransformDirection(jumpVector);
        if (animal.cc != null)
        {
            animal.cc.Move(worldJumpVector * refreshTime);
        }
        else
        {
            animal.rb.velocity = worldJumpVector;
        }

        if (jumpedTime + maxJumpTime < Time.time)
        {
            AddDeactivator(this);
        }

        if (endurance != null)
        {
            // Drains 20 endurance per second of flight; at zero the jump ends and any
            // WallMoveAbility is made to fall off.
            endurance.Value -= 20 * refreshTime;
            if (endurance.Value <= 0)
            {
                AddDeactivator(this);

                var wma = this.GetAbility<WallMoveAbility>();
                if (wma != null)
                {
                    wma.FallOff();
                }
            }
        }
    }
}
