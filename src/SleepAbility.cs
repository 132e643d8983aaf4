/*
 * Sleeping at a home. The ability becomes usable while a Home is in its trigger. Act or
 * ForcedSleep runs a coroutine that freezes the animal, deactivates its other abilities, fades to
 * black and pauses game time for six real seconds. Afterwards it restores all of that, refills
 * health and regenerates sleepiness.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequiredAbility(typeof(Sleepinness))]
[Prefix("Сон", null, PrefixAttribute.PrefixType.Show)]
public class SleepAbility : ActiveAbility, IItemChecker
{
	public Sprite sleepSprite;

	public PlayerTriggerCollider triggerCollider;

	public float sleepTime = 5f;

	private Sleepinness sleepiness;

	private Health health;

	private Home home;

	private List<Ability> disabledAbilities;

	private Coroutine sleepCoroutine;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		sleepiness = GetAbility<Sleepinness>();
		triggerCollider.itemCheckers.Add(this);
	}

	public override void Act()
	{
		base.Act();
		// A voluntary sleep regenerates 10000 sleepiness. ForcedSleep regenerates only half the
		// maximum.
		StartCoroutine(SleepCoroutine(10000f));
	}

	public void CheckItem(GameObject item)
	{
		Home itemHome = item.GetComponent<Home>();
		if (itemHome != null)
		{
			home = itemHome;
			// The activator is keyed by the home object, so UncheckItem removes the same key.
			AddActivator(item);
		}
	}

	public void UncheckItem(GameObject item)
	{
		RemoveActivator(item);
	}

	public void ForcedSleep()
	{
		// This activator is removed at the end of the coroutine.
		AddActivator(this);
		if (sleepCoroutine != null)
		{
			StopCoroutine(sleepCoroutine);
		}
		sleepCoroutine = StartCoroutine(SleepCoroutine(sleepiness.maxValue / 2f));
	}

	private IEnumerator SleepCoroutine(float sleepinnessRegen)
	{
		button.gameObject.SetActive(false);
		if (animal.cc != null)
		{
			animal.cc.enabled = false;
		}
		// Constraints are saved before FreezeAll so they can be restored afterwards.
		RigidbodyConstraints constraints = animal.rb != null ? animal.rb.constraints : RigidbodyConstraints.None;
		disabledAbilities = new List<Ability>();
		foreach (Ability ability in animal.abilities)
		{
			// Only abilities whose GameObject is activeSelf are recorded, so only those are
			// reactivated.
			if (ability != this && ability.gameObject.activeSelf)
			{
				disabledAbilities.Add(ability);
				ability.AddDeactivator(this);
			}
		}
		if (animal.rb != null)
		{
			animal.rb.constraints = RigidbodyConstraints.FreezeAll;
		}
		UIController.Instance.SetControlButtons(false);
		UIController.Instance.FadeTo(Color.black, 1f);
		// WaitForSeconds uses scaled time, so it must run before timeScale drops to 0.
		yield return new WaitForSeconds(1.5f);
		Time.timeScale = 0f;
		UIController.Instance.ShowProgressBar(sleepSprite, 0f, 1f, 5f, true);
		float startTime = Time.realtimeSinceStartup;
		// Real time is used because scaled waits would stall while timeScale is 0.
		while (startTime + 6f > Time.realtimeSinceStartup)
		{
			yield return 0;
		}
		Time.timeScale = 1f;
		UIController.Instance.FadeTo(new Color(0f, 0f, 0f, 0f), 1f);
		UIController.Instance.SetControlButtons(true);
		if (animal.cc != null)
		{
			animal.cc.enabled = true;
		}
		if (animal.rb != null)
		{
			animal.rb.constraints = constraints;
		}
		foreach (Ability disabledAbility in disabledAbilities)
		{
			disabledAbility.RemoveDeactivator(this);
		}
		health.Value = health.maxValue;
		sleepiness.Regen(sleepinnessRegen);
		RemoveActivator(this);
	}
}
