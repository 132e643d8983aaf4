/*
 * Summons allies in two steps. When the SpawnAllies stat is full and the pack has room, Act resets
 * the stat and drops an AlliesSpawner at the animal. Standing inside that spawner's trigger fills
 * its progress. At 1, it instantiates spawnCount bots bound to this animal, with health and damage
 * scaled by the ally ability levels, and then destroys the spawner.
 */
using UnityEngine;

[Prefix("Спаун союзников", "Только для AngryAnimals", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(AllyAttackAbility), typeof(AllyHealthAbility), typeof(SizeOfPackAbility), typeof(SpawnAllies))]
public class SpawnAlliesAbility : ActiveAbility
{
	public AlliesSpawner spawnerPrefab;

	public Bot allyPrefab;

	private SpawnAllies spawnStat;

	private AllyAttackAbility allyAttackAbility;

	private AllyHealthAbility allyHealthAbility;

	private SizeOfPackAbility sizeOfPackAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		spawnStat = GetAbility<SpawnAllies>();
		// Registers for the AnimalOnTriggerStay and AnimalOnTriggerExit callbacks below.
		animal.collisionCheckers.Add(this);
		allyAttackAbility = GetAbility<AllyAttackAbility>();
		allyHealthAbility = GetAbility<AllyHealthAbility>();
		sizeOfPackAbility = GetAbility<SizeOfPackAbility>();
	}

	protected override void Update()
	{
		base.Update();
		// Checked every frame, so the ability turns off once the pack is full.
		if (spawnStat.Value == spawnStat.maxValue && sizeOfPackAbility.spawned < sizeOfPackAbility.MaxAllies)
		{
			AddActivator(this);
		}
		else
		{
			RemoveActivator(this);
		}
	}

	public override void Act()
	{
		base.Act();
		spawnStat.Value = 0f;
		AlliesSpawner alliesSpawner = Instantiate(spawnerPrefab, animal.animalTransform.position,
			animal.animalTransform.rotation);
		alliesSpawner.spawnCount = 1;
		alliesSpawner.parentAnimal = animal;
		UIController.Instance.ResetProgressBar(buttonSprite, 0f);
	}

	public override void AnimalOnTriggerStay(Collider col)
	{
		AlliesSpawner spawner = col.GetComponent<AlliesSpawner>();
		if ((spawner != null) && (spawner.parentAnimal == animal) 
		                        && (sizeOfPackAbility.spawned < sizeOfPackAbility.MaxAllies))
		{
			// At 0.1 per second, filling takes about ten seconds of staying inside.
			spawner.currentProgress += Time.deltaTime * 0.1f;
			UIController.Instance.ShowProgress(buttonSprite, spawner.currentProgress, 3f, false);
			if (spawner.currentProgress >= 1f)
			{
				spawner.currentProgress = 0f;
				for (int i = 0; i < spawner.spawnCount; i++)
				{
					Bot bot = Instantiate(allyPrefab, spawner.transform.position, Quaternion.identity);
					AllyAbility allyAbility = bot.GetAbility<AllyAbility>();
					allyAbility.SetAlly(animal);
					sizeOfPackAbility.spawned++;
					// Example: baseHealth 50, perLevelBonus 10 and level 2 give 70.
					allyAbility.GetAbility<Health>().maxValue =
						allyHealthAbility.baseHealth + allyHealthAbility.perLevelBonus * allyHealthAbility.level;
					allyAbility.GetAbility<AttackAbility>().damage =
						allyAttackAbility.baseAttack + allyAttackAbility.perLevelBonus * allyAttackAbility.level;
				}
				Destroy(spawner.gameObject);
			}
		}
	}

	public override void AnimalOnTriggerExit(Collider col)
	{
		AlliesSpawner spawner = col.GetComponent<AlliesSpawner>();
		if ((spawner != null) && (spawner.parentAnimal == animal))
		{
			// Leaving the spawner loses all progress.
			spawner.currentProgress = 0f;
			UIController.Instance.ShowProgress(buttonSprite, spawner.currentProgress, 3f, false);
		}
	}
}
