/*
 * Passive regeneration: each Act adds health while satiety is above 0.1. The rate comes from
 * perLevelRegenerationSpeed for the current level.
 */
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.UpdateOrTimer, refreshMin = 0.01f, refreshMax = 3f, refreshTime = 2f, preferredRefresh = PassiveAbility.RefreshType.TimedDelay)]
[Prefix("Регенерация", "Regeneration", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Health))]
public class RegenerationAbility : PassiveAbility
{
	public float regenSpeed = 0.5f;

	public float[] perLevelRegenerationSpeed;

	private Health health;

	private Satiety satiety;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();
	}

	public override void Act()
	{
		base.Act();
		if (satiety.Value > 0.1f)
		{
			// Example: regenSpeed 0.5 with refreshTime 2 gives 1 health per tick.
			health.Value += regenSpeed * refreshTime;
		}
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		// The array needs an entry for every level reached.
		regenSpeed = perLevelRegenerationSpeed[level];
	}
}
