/*
 * Active ability that spends venom to poison every enemy currently inside its trigger. CheckItem
 * and UncheckItem keep the list of in-range enemy Health components. Act turns that list into
 * PoisonedHealth entries. Update damages each entry every frame until poisonDuration has passed
 * since its last poisoning or the target dies. OnVenomChanged enables the ability only while venom
 * covers neededVenom. The lists are built in AbilityAwake, before AbilityStart registers with the
 * trigger.
 */
using System.Collections.Generic;
using UnityEngine;

[UsesAnimation("poisonAttack")]
[Prefix("Ядовитая атака", "Poison attack", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Venom))]
public class PoisonAttack : ActiveAbility, IItemChecker
{
	/// <summary>
	/// Pairs a poisoned target with the time of its latest poisoning. A repeat hit resets startTime
	/// instead of adding a second entry.
	/// </summary>
	public class PoisonedHealth
	{
		public Health health;

		public float startTime;

		public PoisonedHealth(Health health)
		{
			this.health = health;
			startTime = Time.time;
		}
	}

	/// <summary>
	/// Raised once per target on each Act, including targets that were already poisoned.
	/// </summary>
	public System.Action<PoisonAttack, Health> Attacked;

	public PlayerTriggerCollider trigger;

	public float poisonDuration = 10f;

	public float perLevelDurationEncrease = 2f;

	public float damagePerSecond = 5f;

	private float startPoisonDuration;

	public float neededVenom = 15f;

	private Venom venom;

	private List<Health> otherAnimalsHealths;

	private List<PoisonedHealth> poisonedHealths;

	public void CheckItem(GameObject item)
	{
		Animal otherAnimal = item.GetComponent<Animal>();
		// Animals on the same side are ignored.
		if (otherAnimal != null && otherAnimal.side != animal.side)
		{
			Health health = otherAnimal.GetAbility<Health>();
			if (health)
			{
				otherAnimalsHealths.Add(health);
			}
		}
	}

	public void UncheckItem(GameObject item)
	{
		Animal otherAnimal = item.GetComponent<Animal>();
		if (otherAnimal != null && otherAnimal.side != animal.side)
		{
			Health health = otherAnimal.GetAbility<Health>();
			if (health)
			{
				otherAnimalsHealths.Remove(health);
			}
		}
	}

	public override void AbilityAwake()
	{
		// Saved before any UpdateLevel call, so level bonuses add to this base value.
		startPoisonDuration = poisonDuration;
		otherAnimalsHealths = new List<Health>();
		poisonedHealths = new List<PoisonedHealth>();
		disableAbilityItself = false;
		venom = GetAbility<Venom>();
		if (venom)
		{
			venom.ValueChanged += OnVenomChanged;
		}
		else
		{
			Debug.Log("У животного " + animal.name + " нет абилки Venom!");
		}
		base.AbilityAwake();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		trigger.itemCheckers.Add(this);
	}

	public override void Act()
	{
		base.Act();
		if (venom)
		{
			venom.Value -= neededVenom;
		}
		animal.animators.ForEach(animator => animator.SetTrigger("poisonAttack"));
		foreach (Health otherAnimalsHealth in otherAnimalsHealths)
		{
			if (otherAnimalsHealth != null)
			{
				// Keeps one entry per Health, so Death is subscribed only once per target.
				PoisonedHealth poisonedHealth = poisonedHealths.Find(o => o.health == otherAnimalsHealth);
				if (poisonedHealth == null)
				{
					poisonedHealth = new PoisonedHealth(otherAnimalsHealth);
					otherAnimalsHealth.Death += OnAnimalDies;
					poisonedHealths.Add(poisonedHealth);
				}
				else
				{
					poisonedHealth.startTime = Time.time;
				}
				if (Attacked != null)
				{
					Attacked(this, poisonedHealth.health);
				}
			}
		}
	}

	private void Update()
	{
		// After RemoveAt, i is stepped back so the element shifted into slot i is not skipped. An
		// entry also expires when its Health is gone. Example: with startTime 3 and poisonDuration
		// 10, the entry ends once Time.time passes 13.
		for (int i = 0; i < poisonedHealths.Count; i++)
		{
			if ((poisonedHealths[i].health == null) || (poisonedHealths[i].startTime + poisonDuration < Time.time))
			{
				if (poisonedHealths[i].health != null)
				{
					poisonedHealths[i].health.Death -= OnAnimalDies;
				}
				poisonedHealths.RemoveAt(i);
				i--;
				continue;
			}
			// Scaling by deltaTime makes the damage total damagePerSecond per second. It is
			// applied as a silent non-attack.
			poisonedHealths[i].health.ApplyDamage(this, "Poisoned", damagePerSecond * Time.deltaTime, false, false);
		}
	}

	private void OnVenomChanged(StatAbility stat, float delta)
	{
		// With neededVenom 15, a venom value of 14 disables the ability and 15 enables it.
		if (venom.Value < neededVenom)
		{
			RemoveActivator(this);
		}
		else
		{
			AddActivator(this);
		}
	}

	private void OnAnimalDies(Health health, string message)
	{
		// Forgets a dead target so Update stops damaging it.
		health.Death -= OnAnimalDies;
		poisonedHealths.RemoveAll(o => o.health == health);
	}

	// Grows from the starting duration: 10 + 2*2 = 14 at level 2, however often it is called.
	public override void UpdateLevel()
	{
		poisonDuration = startPoisonDuration + perLevelDurationEncrease * level;
	}
}
