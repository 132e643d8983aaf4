using UnityEngine;

[Prefix("Хищник", "Predator", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(new[] {typeof(EatAbility)})]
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

	// When a living enemy is seen, the ability waits for its Death event. An enemy that is already
	// dead is turned into food and offered to eat right away.
	public void CheckItem(GameObject item)
	{
		Animal componentInChildren = item.GetComponentInChildren<Animal>(true);
		if (componentInChildren && componentInChildren.enabled && componentInChildren.side != animal.side)
		{
			Health ability = componentInChildren.GetAbility<Health>();
			if (!ability)
			{
				return;
			}
			// Animals with a CarAbility are never turned into food.
			if (componentInChildren.GetAbility<CarAbility>())
			{
				return;
			}
			if (ability.Value == 0f)
			{
				OnOtherAnimalDies(ability, null);
				eatAbility.CheckItem(item);
			}
			else
			{
				ability.Death -= OnOtherAnimalDies;
				ability.Death += OnOtherAnimalDies;
			}
		}
	}

	public void UncheckItem(GameObject item)
	{
	}

	// Food is added only once per corpse. Bosses give more: 30 health and 40 satiety, against 15
	// and 20 for others.
	private void OnOtherAnimalDies(Health health, string source)
	{
		GameObject gameObject = health.animal.gameObject;
		if (gameObject.GetComponent<Food>() == null)
		{
			Food obj = gameObject.AddComponent<Food>();
			obj.size = health.animal.size;
			obj.grabPosition = health.grabPositon;
			if (gameObject.GetComponent<BossAbility>())
			{
				obj.healthRestore = 30f;
				obj.satietyRestore = 40f;
			}
			else
			{
				obj.healthRestore = 15f;
				obj.satietyRestore = 20f;
			}
		}
		// The corpse is offered for eating only if it is already inside the eat trigger.
		if (eatAbility.trigger.collidedObjects.Contains(gameObject))
		{
			eatAbility.CheckItem(gameObject);
		}
	}
}
