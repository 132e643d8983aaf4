/*
 * Sprint that the player toggles. Enable applies the current level's speed multiplier to every
 * move ability and lets the passive tick run, draining endurance each frame until it runs out.
 * Disable passes 1 for the same key and restores the self-deactivator that keeps sprint idle by
 * default.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[TargetRefresh(refreshType = RefreshMask.Update)]
[Prefix("Спринт", "Sprint", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Endurance))]
public class SprintAbility : PassiveAbility
{
	public Button button;

	public float[] perLevelSpeedMultipliers;

	[Header("Sprint")] public float enduranceDecrease = 5f;

	private List<BaseMoveAbility> moveAbilities;

	private Endurance endurance;

	private float startTime;

	public override void AbilityStart()
	{
		base.AbilityStart();
		moveAbilities = GetAbilities<BaseMoveAbility>();
		endurance = GetAbility<Endurance>();
		AddDeactivator(this);
	}

	private void Update()
	{
		if (playerAbility && endurance)
		{
			// The button locks at 5 endurance or below, above the threshold of zero that Enable
			// checks.
			if (endurance != null && endurance.Value <= 5f)
			{
				button.interactable = false;
				Disable();
			}
			else
			{
				button.interactable = true;
			}
		}
	}

	public void Enable()
	{
		if (!active && endurance.Value > 0f)
		{
			RemoveDeactivator(this);
			foreach (var moveAbility in moveAbilities)
			{
				moveAbility.AddMultiplier(this, perLevelSpeedMultipliers[level]);
			}
		}
	}

	public void Disable()
	{
		if (active)
		{
			AddDeactivator(this);
			foreach (var moveAbility in moveAbilities)
			{
				moveAbility.AddMultiplier(this, 1f);
			}
		}
	}

	protected override void UpdateState()
	{
		base.UpdateState();
		if (button != null)
		{
			// The self-deactivator does not hide the button. Only other deactivators do.
			button.gameObject.SetActive(!deactivators.Exists(o => o != this));
		}
	}

	public override void Act()
	{
		base.Act();
		if (active)
		{
			// Drains enduranceDecrease per second of refreshTime.
			endurance.Value -= enduranceDecrease * refreshTime;
		}
		if (endurance.Value <= 0f)
		{
			Disable();
		}
	}
}
