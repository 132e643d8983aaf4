/*
 * Gathers on Awake every Ability and Animator on the object and its children, inactive ones
 * included, sets each ability's animal field and only then calls every AbilityAwake, so any
 * ability can reach its siblings during its own awake. Start runs all AbilityStart calls before
 * any UpdateLevel. Collision and trigger callbacks go only to abilities in collisionCheckers,
 * iterating a copy so that a handler can add or remove itself during the call. With an enabled
 * CharacterController and gravity on, FixedUpdate moves the controller by gravity each physics
 * step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animal: collects the abilities and animators below it, starts the abilities and hands its
/// collisions to the abilities that listen for them.
/// </summary>
public class Animal : MonoBehaviour
{
    [Serializable]
    public class CloudAbilitiesData
    {
        public float baseLevel;
        public float perLevelBonus;
        public float regeneration;
        public float perLevelRegenerationBonus;
    }

    public int side;
    public float size = 1f;
    public Transform animalTransform;
    public List<Animator> animators;
    public List<Ability> abilities;
    public CharacterController cc;
    public Rigidbody rb;
    public List<Ability> collisionCheckers = new List<Ability>();

    private bool gravity = true;

    public bool useGravity
    {
        get
        {
            // With a Rigidbody the getter reports the body's flag, otherwise the stored field; the
            // setter writes both, so FixedUpdate's check on the field follows it.
            return rb != null ? rb.useGravity : gravity;
        }
        set
        {
            gravity = value;
            if (rb != null)
            {
                rb.useGravity = value;
            }
        }
    }

    protected virtual void Awake()
    {
        if (animalTransform == null)
        {
            animalTransform = transform;
        }
        cc = GetComponent<CharacterController>();
        rb = GetComponent<Rigidbody>();
        animators = new List<Animator>(GetComponentsInChildren<Animator>(true));
        abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
        foreach (var ability in abilities)
        {
            ability.animal = this;
        }
        foreach (var ability in abilities)
        {
            ability.AbilityAwake();
        }
    }

    void Start()
    {
        foreach (var ability in abilities)
        {
            ability.AbilityStart();
        }
        foreach (var ability in abilities)
        {
            ability.UpdateLevel();
        }
    }

    void FixedUpdate()
    {
        if (cc != null && cc.enabled && gravity)
        {
            cc.Move(Physics.gravity * Time.fixedDeltaTime);
        }
    }

    public T GetAbility<T>() where T : Ability
    {
        // Returns the first ability assignable to T in the order Awake found them, or null when
        // none matches.
        return abilities.Find(a => a is T) as T;
    }

    public List<T> GetAbilities<T>() where T : Ability
    {
        return abilities.FindAll(a => a is T).ConvertAll(a => (T)a);
    }

    void OnCollisionEnter(Collision col)
    {
        new List<Ability>(collisionCheckers).ForEach(a => a.AnimalOnCollisionEnter(col));
    }

    void OnCollisionStay(Collision col)
    {
        new List<Ability>(collisionCheckers).ForEach(a => a.AnimalOnCollisionStay(col));
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        new List<Ability>(collisionCheckers).ForEach(a => a.AnimalOnControllerColliderHit(hit));
    }

    void OnTriggerStay(Collider col)
    {
        new List<Ability>(collisionCheckers).ForEach(a => a.AnimalOnTriggerStay(col));
    }

    void OnTriggerExit(Collider col)
    {
        new List<Ability>(collisionCheckers).ForEach(a => a.AnimalOnTriggerExit(col));
    }
}
