/*
 * Lets the animal eat food that is inside its trigger. Each food that enters becomes an activator,
 * and the ability follows the food's Destroyed event so food destroyed elsewhere is dropped. Act
 * eats the newest activator.
 */
using UnityEngine;

/// <summary>
/// Food in the trigger can be eaten: the newest restores health and satiety and is gone.
/// </summary>
public class EatAbility : ActiveAbility, IItemChecker
{
    public PlayerTriggerCollider trigger;

    private Health health;
    private Satiety satiety;

    public override void AbilityStart()
    {
        base.AbilityStart();
        health = GetAbility<Health>();
        satiety = GetAbility<Satiety>();
        // Registering here makes the trigger report every object that enters or leaves it.
        trigger.itemCheckers.Add(this);
    }

    public void CheckItem(GameObject item)
    {
        var food = Food.Check(item);
        // The Contains check keeps one activator and one Destroyed handler per food, even if it is
        // reported twice.
        if (food != null && !activators.Contains(food))
        {
            AddActivator(food);
            food.Destroyed += OnDestroyFood;
        }
    }

    public void UncheckItem(GameObject item)
    {
        var food = item.GetComponent<Food>();
        // The handler is removed only when the food really was an activator, so the subscriptions
        // stay balanced.
        if (food != null && RemoveActivator(food))
        {
            food.Destroyed -= OnDestroyFood;
        }
    }

    void OnDestroyFood(Food food)
    {
        UncheckItem(food.gameObject);
    }

    public override void Act()
    {
        base.Act();
        // LastItem gives the most recently added food.
        var food = activators.LastItem() as Food;
        // An animal without Health or Satiety still eats; only the stats it has are raised.
        if (health != null)
        {
            health.Value += food.healthRestore;
        }
        if (satiety != null)
        {
            satiety.Value += food.satietyRestore;
        }
        // The food is unchecked before it is destroyed, so its Destroyed event no longer reaches
        // this ability.
        UncheckItem(food.gameObject);
        Destroy(food.gameObject);
    }
}
