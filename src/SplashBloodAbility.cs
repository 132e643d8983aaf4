/*
 * Spawns a random blood particle prefab at each Damaged event, placed at either the ability's or
 * the animal's transform, and destroys it after bloodLifetime. When the global blood setting is
 * off, the ability deactivates itself and never looks up Health.
 */
using UnityEngine;

[Prefix("Всплески крови", null, PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Health))]
public class SplashBloodAbility : Ability
{
	private Health health;

	public float bloodLifetime = 3f;

	public bool bloodOnAbilityPosition = true;

	public override void AbilityStart()
	{
		if (GamePrefabs.Prefabs.useBlood)
		{
			health = GetAbility<Health>();
		}
		else
		{
			// health stays null here, so OnActivate and OnDeactivate do nothing.
			AddDeactivator(this);
		}
		base.AbilityStart();
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		if (health != null)
		{
			// Subscribed while active only, so OnDeactivate undoes it.
			health.Damaged += OnDamage;
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		if (health != null)
		{
			health.Damaged -= OnDamage;
		}
	}

	public void OnDamage(Object source, Health health, string message)
	{
		GameObject blood;
		if (bloodOnAbilityPosition)
		{
			blood = Instantiate(GamePrefabs.Prefabs.bloodParticles.RandomItem(), transform.position, transform.rotation);
		}
		else
		{
			blood = Instantiate(GamePrefabs.Prefabs.bloodParticles.RandomItem(), animal.animalTransform.position, animal.animalTransform.rotation);
		}
		Destroy(blood, bloodLifetime);
	}
}
