/*
 * Dashes the animal at the nearest eligible bot and strikes it. Once a second,
 * CheckRadiusCoroutine sphere-casts for bots around the animal, keeps the nearest valid one in
 * nearBotTarget and shows the button only when one exists. Act, when not dashing, requires enough
 * endurance and a clear ray to that target, pays the cost, removes its own deactivator, sets
 * active and starts HuntProcess. HuntProcess pulls the animal toward the target, drains endurance,
 * and on contact applies damage and may hand the body to GrabAbility. A collision, a timeout,
 * empty endurance or a hit ends the dash through StartChecking, which clears active and restarts
 * the scan. Both coroutine handles are stopped before being replaced so only one of each runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[UsesAnimation("specialAttack", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Рывок",
"Hunt attack",
PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(AttackAbility))]
public class HuntAbility : ActiveAbility
{
    public Action Attack;
    /// <summary>
    /// Attacked is raised after damage is applied; Kill only when ApplyDamage reports a death.
    /// </summary>
    public Action<HuntAbility, Health> Attacked;
    public Action<Animal> Kill;

    Vector3 jumpVector;

    Endurance endurance;
    MoveAbility moveAbility;

    public LayerMask enemyMask;
    GrabAbility grabAbility;
    public float huntRadius = 2;
    public float damage = 100;
    public float perLevelMultiplier = 0;
    public float damageMultiplier = 1;
    /// <summary>
    /// Fraction of maximum endurance: with max 100 and 0.3, a dash needs and pays 30 up front, then
    /// drains 30 per second while flying.
    /// </summary>
    public float enduranceCost = 0.3f;
    public float maximumEnemySize = 2f;
    /// <summary>
    /// Inspector radius captured in AbilityAwake so UpdateLevel always scales from it.
    /// </summary>
    float startHuntRadius;

    [HideInInspector] public Coroutine showEnemiesHealthCoroutine;

    Vector3 vecUp = Vector3.up;
    /// <summary>
    /// Cached yield instructions reused by the coroutines.
    /// </summary>
    YieldInstruction yi = new WaitForSeconds(1f);
    YieldInstruction yiFrame = new WaitForFixedUpdate();
    YieldInstruction yiPause = new WaitForSeconds(0.2f);

    Coroutine checkingHuntCoroutine;
    Coroutine jumpCoroutine;

    float jumpedTime;
    float flyToTargetTime;

    Transform animalTransform;

    public Bot nearBotTarget;
    public List<string> ignoredTags;

    AttackAbility attackAbility;

    public override void AbilityAwake()
    {
        startHuntRadius = huntRadius;
        disableAbilityItself = false;
        base.AbilityAwake();
    }

	public override void AbilityStart()
    {
        base.AbilityStart();
        // Starts deactivated by itself; Act removes this deactivator to begin a dash and each
        // ending path adds it back.
        AddDeactivator(this);

        endurance = this.GetAbility<Endurance>();
        grabAbility = this.GetAbility<GrabAbility>();
        moveAbility = this.GetAbility<MoveAbility>();
        animalTransform = animal.transform;

        if (trail != null)
        {
            trail.SetActive(false);
        }

        var customizeModelAbility = this.GetAbility<CustomizeModelAbility>();
        if (customizeModelAbility)
        {
            customizeModelAbility.GetActiveModel += FindParticle;
            if (customizeModelAbility.activeModel)
            {
                FindParticle(customizeModelAbility.activeModel);
            }
        }
    }

    public ParticleSystem particleSystem;
    public GameObject trail;

    void FindParticle(Transform tform)
    {
        // The true argument lets inactive particle systems be found; the first match is used.
        particleSystem = tform.GetComponentInChildren<ParticleSystem>(true);
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        if (moveAbility)
        {
            moveAbility.AddDeactivator(this);
        }
        // Registered for collision callbacks only while active, so AnimalOnCollisionEnter runs
        // during a dash; OnDeactivate unregisters it.
        animal.collisionCheckers.Add(this);
        jumpedTime = Time.time;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (moveAbility)
        {
            moveAbility.RemoveDeactivator(this);
        }
        animal.collisionCheckers.Remove(this);
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        // Only in a scene named "game", case-insensitively: hides the button and, when no
        // deactivators remain, restarts the radius scan, stopping any running one first.
        if (SceneManager.GetActiveScene().name.ToLower().Equals("game"))
        {
            SetButtonActive(false);

            if (deactivators.Count == 0)
            {
                if (checkingHuntCoroutine != null)
                {
                    StopCoroutine(checkingHuntCoroutine);
                }

                checkingHuntCoroutine = StartCoroutine(CheckRadiusCoroutine());
            }
        }
    }

    public override void Act()
    {
        if (active)
        {
            HuntAct();
        }
        else
        {
            // Fresh flight timer for the next dash.
            flyToTargetTime = 0;

            if (endurance.Value >= endurance.maxValue * enduranceCost && nearBotTarget != null)
            {
                if (Attack != null) Attack();

                RaycastHit hit;
                var toEnemy = (nearBotTarget.transform.position - animalTransform.position).normalized;
                // Ray from just above the feet toward the target, reaching (huntRadius + 1)·2, so
                // 6 units at radius 2; the dash starts only if the first collider hit belongs to
                // the target bot.
                if (Physics.Raycast(animalTransform.position + animalTransform.up * 0.05f, toEnemy, out hit, (huntRadius + 1) * 2)
                && hit.collider != null)
                {
                    var colBot = hit.collider.GetComponentInChildren<Bot>();
                    if (colBot && colBot.Equals(nearBotTarget))
                    {
                        endurance.Value -= endurance.maxValue * enduranceCost;
                        animalTransform.LookAt(nearBotTarget.transform);
                        foreach (var a in animal.animators)
                        {
                            a.SetTrigger("jump");
                            a.SetFloat("moveForward", 0f);
                        }
                        RemoveDeactivator(this);
                        active = true;
                        HuntAct();
                    }
                }
            }
        }
    }

    public override void AnimalOnCollisionEnter(Collision col)
    {
        if (active)
        {
            // On impact, faces between forward and up using the contact normal as up, then ends
            // the dash and resumes scanning.
            animalTransform.LookAt(animalTransform.forward + animalTransform.up + animalTransform.position, col.contacts[0].normal);
            AddDeactivator(this);
            StartChecking();
        }
    }

    /// <summary>
    /// Stops the scan and any earlier dash before starting a new one; particles and trail each run
    /// for 2 s.
    /// </summary>
    void HuntAct()
    {
        if (Attack != null) Attack();

        if (checkingHuntCoroutine != null)
        { 
            StopCoroutine(checkingHuntCoroutine);
        }
        if (jumpCoroutine != null)
        {
            StopCoroutine(jumpCoroutine);
        }

        if (particleSystem) StartCoroutine(StartParticle());
        if (trail) StartCoroutine(StartTrail());

        jumpCoroutine = StartCoroutine(HuntProcess());
    }

    IEnumerator HuntProcess()
    {
        bool isFirstFrame = true;

        while(true)
        {
            // dt is read before the yield, so each step uses the frame time from before its wait.
            var dt = Time.deltaTime;

            if (isFirstFrame)
            {
                // The first step waits 0.2 s; later steps run once per fixed update.
                yield return yiPause;
                isFirstFrame = false;
            }
            else
            { 
                yield return yiFrame;
            }

            // Lerp factor is 10·dt: at dt 0.02 the animal covers 20% of the remaining gap each
            // step.
            animalTransform.position = Vector3.Lerp(animalTransform.position, nearBotTarget.transform.position,
                100f * 0.1f * dt);

            endurance.Value -= endurance.maxValue * enduranceCost * dt;
            flyToTargetTime += dt;

            // The dash gives up after 3 s of accumulated flight or when endurance is empty.
            if (flyToTargetTime >= 3f || endurance.Value <= 0)
            {
                AddDeactivator(this);
                StartChecking();
                yield break;
            }

            // Squared distance below 2 means within about 1.41 units.
            if ((animalTransform.position - nearBotTarget.transform.position).sqrMagnitude < 2f)
            {
                AddDeactivator(this);

                var health = nearBotTarget.GetAbility<Health>();
                if (health)
                {
                    var died = health.ApplyDamage(this, "attacked by " + animal.name, damage * damageMultiplier);
                    if (Attacked != null)
                    {
                        Attacked(this, health);
                    }
                    if (died && Kill != null)
                    {
                        Kill(health.animal);
                    }

                    // A target that counts as Food is offered to GrabAbility and grabbed at once
                    // if that makes it active.
                    var food = Food.Check(nearBotTarget.gameObject);
                    if (food)
                    {
                        grabAbility.CheckItem(nearBotTarget.gameObject);
                        if (grabAbility.active)
                        {
                            grabAbility.Act();
                        }
                        AddDeactivator(this);
                        StartChecking();
                        yield break;
                    }
                }

                // StartChecking stops jumpCoroutine, which is this coroutine, so the loop ends at
                // its next yield.
                StartChecking();
            }
        }
    }

    /// <summary>
    /// Resets the jump trigger and active, and restarts the scan before stopping the dash
    /// coroutine. A call from inside HuntProcess therefore still starts the scan.
    /// </summary>
    void StartChecking()
    {
        animal.animators.ForEach(animator => animator.ResetTrigger("jump"));
        active = false;
        if (checkingHuntCoroutine != null)
        {
            StopCoroutine(checkingHuntCoroutine);
        }
        checkingHuntCoroutine = StartCoroutine(CheckRadiusCoroutine());

        if (jumpCoroutine != null)
        {
            StopCoroutine(jumpCoroutine);
        }
    }

    /// <summary>
    /// Runs until stopped, ticking once a second. nearBotTarget is cleared each tick, so a target
    /// that leaves or dies disappears within a second. Nothing is searched while food is held,
    /// while dashing or while endurance is below the cost.
    /// </summary>
    IEnumerator CheckRadiusCoroutine()
    {
        float distance = -1;

        while (true)
        {
            yield return yi;
            nearBotTarget = null;

            Bot tempTarget = null;
            distance = -1;

            // The button shows only when Act could pay enduranceCost as a fraction of max.
            if (grabAbility.foodInMouth == null && !active && endurance.Value >= endurance.maxValue * enduranceCost)
            {
                // The sphere is swept upward by huntRadius, catching colliders within huntRadius
                // of that vertical segment.
                var sphereCasts = Physics.SphereCastAll(animalTransform.position, huntRadius, vecUp, huntRadius, enemyMask);
                foreach (var sphere in sphereCasts)
                {
                    tempTarget = sphere.collider.GetComponent<Bot>();
                    // Only living bots of maximumEnemySize or less whose tag is not ignored can be
                    // targets; the closest by squared distance wins.
                    if (tempTarget && tempTarget.size <= maximumEnemySize && tempTarget.GetAbility<Health>().Value > 0
                     && !ignoredTags.Contains(tempTarget.tag))
                    {
                        float newDistance = (animalTransform.position - tempTarget.transform.position).sqrMagnitude;

                        // A distance of −1 marks that no candidate has been taken yet this tick.
                        if (distance == -1 || distance > newDistance)
                        {
                            nearBotTarget = tempTarget;
                            distance = newDistance;
                        }
                    }
                }
            }

            SetButtonActive(nearBotTarget != null);
        }
    }

    void SetButtonActive(bool isActive)
    {
        if (button != null)
        {
            button.gameObject.SetActive(isActive);
            button.interactable = isActive;
        }
    }

    /// <summary>
    /// For the player only: starting radius 2, perLevelMultiplier 0.1 and level 3 give 2 + 2·0.1·3
    /// = 2.6.
    /// </summary>
    public override void UpdateLevel()
    {
        base.UpdateLevel();

        if (playerAbility)
        {
            // Grows from the starting radius, so calling it again for the same level changes nothing.
            huntRadius = startHuntRadius + startHuntRadius * perLevelMultiplier * level;
        }
    }

    /// <summary>
    /// Cloud data supplies base damage and the per-level radius factor.
    /// </summary>
    public override void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        damage = data.baseLevel;
        perLevelMultiplier = data.perLevelBonus;
    }

    IEnumerator StartParticle()
    {
        particleSystem.gameObject.SetActive(true);
        particleSystem.Play(true);
        yield return new WaitForSeconds(2f);
        particleSystem.Stop(true);
    }

    IEnumerator StartTrail()
    {
        trail.SetActive(true);
        yield return new WaitForSeconds(2f);
        trail.SetActive(false);
    }
}
