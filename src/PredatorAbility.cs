/*
 * Turns killed enemies into food. When an enemy that has Health and no CarAbility enters the
 * trigger, it gets a Death handler. When it dies, its corpse receives a Food component sized to
 * it, with larger restores for bosses. The corpse is passed to EatAbility if it is already inside
 * EatAbility's trigger.
 */
using UnityEngine;

[Prefix("Хищник", "Predator", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(EatAbility))]
public class PredatorAbility : Ability, IItemChecker
{
	public PlayerTriggerCollider triggerCollider;

	public bool playerCanMoveAnimals;

	private EatAbility eatAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		eatAbility = animal.GetAbility<EatAbility>();
		triggerCollider.itemCheckers.Add(this);
	}

	public void CheckItem(GameObject item)
	{
		// Also searches children and inactive objects.
		Animal otherAnimal = item.GetComponentInChildren<Animal>(true);
		if (otherAnimal && otherAnimal.enabled && otherAnimal.side != animal.side)
		{
			Health otherHealth = otherAnimal.GetAbility<Health>();
			if (!otherHealth)
			{
				return;
			}
			if (otherAnimal.GetAbility<CarAbility>())
			{
				return;
			}
			if (otherHealth.Value == 0f)
			{
				// An enemy that is already dead is converted at once and offered to EatAbility.
				OnOtherAnimalDies(otherHealth, null);
				eatAbility.CheckItem(item);
			}
			else
			{
				// Unsubscribing first stops a re-entering animal from collecting duplicate
				// handlers.
				otherHealth.Death -= OnOtherAnimalDies;
				otherHealth.Death += OnOtherAnimalDies;
			}
		}
	}

	public void UncheckItem(GameObject item)
	{
	}

	private void OnOtherAnimalDies(Health health, string source)
	{
		GameObject corpse = health.animal.gameObject;
		// Food is added only once per corpse.
		if (corpse.GetComponent<Food>() == null)
		{
			Food food = corpse.AddComponent<Food>();
			food.size = health.animal.size;
			food.grabPosition = health.grabPositon;
			if (corpse.GetComponent<BossAbility>())
			{
				food.healthRestore = 30f;
				food.satietyRestore = 40f;
			}
			else
			{
				food.healthRestore = 15f;
				food.satietyRestore = 20f;
			}
		}
		if (eatAbility.trigger.collidedObjects.Contains(corpse))
		{
			eatAbility.CheckItem(corpse);
		}
	}
}
