/*
 * Keeps an ability's active flag in step with two key lists: UpdateState recomputes CanBeActive
 * and writes it to active, and the setter calls OnActivate or OnDeactivate only when the value
 * really changes, so repeated updates with the same result do nothing. Any object can be a key,
 * and adding one already present changes nothing. Animal.Awake fills the animal field, and
 * GetAbility and GetAbilities forward to it, so they need that Awake to have run. A plain Ability
 * with no deactivators becomes active when AbilityStart runs its first UpdateState.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every ability of an animal. The ability is active while nothing deactivates it (an
/// ActiveAbility also needs an activator); each change calls OnActivate or OnDeactivate.
/// </summary>
public class Ability : MonoBehaviour
{
    public Animal animal;
    public int level;
    public List<object> activators = new List<object>();
    public List<object> deactivators = new List<object>();
    public bool disableAbilityItself = true;

    /// <summary>
    /// Starts false, so the first UpdateState that finds the ability allowed calls OnActivate.
    /// </summary>
    private bool isActive;

    public bool active
    {
        get
        {
            return isActive;
        }
        set
        {
            if (isActive != value)
            {
                isActive = value;
                if (value)
                {
                    OnActivate();
                }
                else
                {
                    OnDeactivate();
                }
            }
        }
    }

    public bool playerAbility
    {
        get
        {
            return animal is Player;
        }
    }

    protected virtual bool CanBeActive
    {
        get
        {
            return deactivators.Count == 0;
        }
    }

    public virtual void AbilityAwake()
    {
    }

    public virtual void AbilityStart()
    {
        UpdateState();
    }

    public virtual void Act()
    {
    }

    public virtual void UpdateLevel()
    {
    }

    public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
    }

    public virtual void AnimalOnCollisionEnter(Collision col)
    {
    }

    public virtual void AnimalOnCollisionStay(Collision col)
    {
    }

    public virtual void AnimalOnControllerColliderHit(ControllerColliderHit hit)
    {
    }

    public virtual void AnimalOnTriggerStay(Collider col)
    {
    }

    public virtual void AnimalOnTriggerExit(Collider col)
    {
    }

    public void AddActivator(object key)
    {
        if (!activators.Contains(key))
        {
            activators.Add(key);
            UpdateState();
        }
    }

    public bool RemoveActivator(object key)
    {
        // UpdateState runs whether or not the key was present; the setter's change check keeps it
        // from firing a callback twice.
        bool removed = activators.Remove(key);
        UpdateState();
        return removed;
    }

    public void AddDeactivator(object key)
    {
        if (!deactivators.Contains(key))
        {
            deactivators.Add(key);
            UpdateState();
        }
    }

    public bool RemoveDeactivator(object key)
    {
        if (!deactivators.Remove(key))
        {
            return false;
        }
        UpdateState();
        return true;
    }

    /// <summary>
    /// Subclasses add conditions by overriding CanBeActive; this method only copies the result into
    /// active.
    /// </summary>
    protected virtual void UpdateState()
    {
        active = CanBeActive;
    }

    protected virtual void OnActivate()
    {
    }

    protected virtual void OnDeactivate()
    {
    }

    public T GetAbility<T>() where T : Ability
    {
        return animal.GetAbility<T>();
    }

    public List<T> GetAbilities<T>() where T : Ability
    {
        return animal.GetAbilities<T>();
    }
}
