/*
 * Drowning damage for specific animals. It is active only when the saved current animal's
 * upper-cased name is listed in animalsNames. It then tracks water objects overlapping its
 * trigger. While any overlap, a coroutine waits out sinkDelay and then drains a fixed share of the
 * entry health every second. Leaving all water stops the coroutine, resets the delay and restores
 * the self-deactivator added in AbilityAwake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Prefix("Урон под водой", "Sink", PrefixAttribute.PrefixType.Show)]
[TargetRefresh(refreshType = RefreshMask.OnActivate)]
public class SinkAbility : PassiveAbility, IItemChecker
{
	public string[] animalsNames;

	public PlayerTriggerCollider trigger;

	public float sinkDelay;

	public float damageHealthMultiplier = 0.25f;

	private float currDelay;

	private Health health;

	private float startHealth;

	private List<GameObject> waters;

	private Coroutine damageCoroutine;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		AddDeactivator(this);
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		// Names are compared after ToUpper, so animalsNames entries must be upper case.
		if (SaveManager.Instance && SaveManager.Instance.saveCell && animalsNames.Contains(SaveManager.Instance.saveCell.Animals[SaveManager.Instance.saveCell.CURRENT_ANIMAL].name.ToUpper()))
		{
			if (trigger)
			{
				currDelay = sinkDelay;
				trigger.itemCheckers.Add(this);
				health = GetAbility<Health>();
				waters = new List<GameObject>();
			}
		}
		else
		{
			active = false;
		}
	}

	public void CheckItem(GameObject item)
	{
		if (item.CompareTag("water") || item.layer == LayerMask.NameToLayer("Water"))
		{
			RemoveDeactivator(this);
			if (damageCoroutine == null)
			{
				// Captured only on first entry, so the drain rate does not shrink as health falls.
				startHealth = health.Value;
				damageCoroutine = StartCoroutine(ApplyDamage());
			}
			else
			{
				// Re-entering restarts the coroutine but keeps whatever delay remained.
				StopCoroutine(damageCoroutine);
				damageCoroutine = StartCoroutine(ApplyDamage());
			}
			if (!waters.Contains(item))
			{
				waters.Add(item);
			}
		}
	}

	public void UncheckItem(GameObject item)
	{
		if (waters.Contains(item))
		{
			waters.Remove(item);
		}
		// Only when no water overlaps any more does the ability reset.
		if (waters.Count == 0)
		{
			AddDeactivator(this);
			if (damageCoroutine != null)
			{
				StopCoroutine(damageCoroutine);
			}
			damageCoroutine = null;
			currDelay = sinkDelay;
		}
	}

	private IEnumerator ApplyDamage()
	{
		while (currDelay > 0f)
		{
			yield return null;
			currDelay -= Time.deltaTime;
		}
		while (true)
		{
			if (health)
			{
				// Example: startHealth 100 with multiplier 0.25 drains 25 health per second.
				health.ApplyDamage(this, "sink", startHealth * damageHealthMultiplier * Time.deltaTime, false);
			}
			yield return null;
		}
	}
}
