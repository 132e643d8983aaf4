using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatFoodSleepAlliesTests : EngineTest
{
    /// <summary>
    /// Searches only bots on active objects, because FindObjectsOfType skips inactive ones, and
    /// gives null when no bot has that name. A spawned copy is found under its copied name, as with
    /// Bot("Ally(Clone)").
    /// </summary>
    static Bot Bot(string name) => System.Array.Find(Object.FindObjectsOfType<Bot>(), b => b.name == name);

    /// <summary>
    /// Registers the builder as the scene "test" and loads it, so the test runs in a scene made by
    /// the builder instead of the "game" scene.
    /// </summary>
    static void Scene(System.Action build)
    {
        Host.RegisterScene("test", build);
        Load("test");
    }

    /// <summary>
    /// Adds a UIController with control buttons, a fade image and a progress bar to a hand-built
    /// scene; the spawn test reads that progress bar through UIController.Instance.
    /// </summary>
    static void UI()
    {
        var ui = Scenes.Obj("UI").AddComponent<UIController>();
        ui.controlButtons = Scenes.Obj("Controls");
        ui.fadeImage = Scenes.Obj("Fade").AddComponent<Image>();
        ui.progressBar = Scenes.Obj("Bar").AddComponent<Image>();
    }

    /// <summary>
    /// Lifts the item 50 units away for one 0.05 s step, then puts it back for another. Its
    /// overlaps with nearby triggers end and then start again, which re-runs whatever reacts when
    /// an item enters.
    /// </summary>
    static void Reenter(Component item)
    {
        var at = item.transform.position;
        item.transform.position = at + Vector3.up * 50f;
        Host.Step(0.05f);
        item.transform.position = at;
        Host.Step(0.05f);
    }

    [Fact]
    public void JumpAttackHitsTheFirstEnemyInReach()
    {
        Load("game");
        var jumpAttack = Ability<JumpAttackAbility>();
        var deer = Bot("Deer");
        var health = deer.GetAbility<Health>();
        // Health is raised to 130, so the single hit asserted below must deal at least 130 to
        // bring it to 0.
        health.maxValue = 130f;
        health.Value = 130f;
        deer.transform.position = Vector3.forward * 2f;
        // The boar stands 1 unit beside the deer, yet only one hit is counted: the attack strikes
        // the first enemy in reach, not every one.
        Bot("Boar").transform.position = new Vector3(1f, 0f, 2f);
        Host.Step(0.05f);
        jumpAttack.level = 3;
        jumpAttack.ApplyCloudData(new Animal.CloudAbilitiesData { baseLevel = 70f, perLevelBonus = 20f, regeneration = 20f, perLevelRegenerationBonus = -1f });
        int hits = 0;
        jumpAttack.Attacked += (a, h) => hits++;
        // The Animator is added and registered with the player so the specialAttack flag set by
        // the jump can be read back.
        var anim = Player.Instance.gameObject.AddComponent<Animator>();
        Player.Instance.animators.Add(anim);
        Click(FindButton("JumpAttack"));
        Assert.True(anim.GetBool("specialAttack"));
        // The click brings endurance to 90, turns on the long jump and starts a 17 s button
        // cooldown. The hit and the kill land only on the next step.
        Assert.Equal(90f, Ability<Endurance>().Value);
        Assert.True(Ability<LongJumpAbility>().active);
        Assert.Equal(17f, jumpAttack.buttonCoolDown.Remaining, 3);
        Host.Step();
        Assert.Equal(1, hits);
        Assert.Equal(0f, health.Value);
        Assert.Equal(1, RecordsCounter.Instance.killedAnimals);
        Assert.True(jumpAttack.enemyHealthBar.gameObject.activeSelf);
        // About 3 s later the enemy health bar hides again and movement is back on.
        Host.Run(3.1f);
        Assert.False(jumpAttack.enemyHealthBar.gameObject.activeSelf);
        Assert.True(Ability<MoveAbility>().active);
    }

    [Fact]
    public void JumpAttackNeedsTheAttackAndEnoughEndurance()
    {
        Load("game");
        var button = FindButton("JumpAttack");
        // A deactivator on AttackAbility hides the jump button. After it is removed, a click with
        // only 5 endurance must spend nothing, so no attack starts.
        Ability<AttackAbility>().AddDeactivator(this);
        Host.Step();
        Assert.False(button.gameObject.activeSelf);
        Ability<AttackAbility>().RemoveDeactivator(this);
        Host.Step();
        Ability<Endurance>().Value = 5f;
        Click(button);
        Assert.Equal(5f, Ability<Endurance>().Value);
    }

    [Fact]
    public void HuntLeapsAtTheNearestBotAndCarriesItsCorpse()
    {
        Load("game");
        var hunt = Ability<HuntAbility>();
        var deer = Bot("Deer");
        // The deer stands ahead and to the left. After 1.1 s the hunt button shows, and the click
        // costs 30 endurance and turns the player toward negative x. Within 1 s the deer is killed
        // and its Food is in the grab's mouth.
        deer.transform.position = new Vector3(-2f, 0f, 3f);
        Host.Run(1.1f);
        Assert.True(hunt.button.gameObject.activeSelf);
        Click(hunt.button);
        Assert.Equal(70f, Ability<Endurance>().Value);
        Assert.True(Player.Instance.transform.forward.x < -0.5f);
        Host.Run(1f);
        Assert.Equal(1, RecordsCounter.Instance.killedAnimals);
        Assert.Equal(deer.GetComponent<Food>(), Ability<GrabAbility>().foodInMouth);
    }

    [Fact]
    public void HuntSkipsUnfitTargetsAndEndsWithoutEndurance()
    {
        Load("game");
        var hunt = Ability<HuntAbility>();
        var endurance = Ability<Endurance>();
        var deer = Bot("Deer");
        // The deer is kept still so each case below sees it at the same spot.
        deer.GetAbility<MoveAbility>().moveDirection = Vector3.zero;
        deer.transform.position = new Vector3(-2f, 0f, 3f);
        // Size 3 makes the deer unfit, and later an ignored tag does the same; each case leaves no
        // target.
        deer.size = 3f;
        Host.Run(1.1f);
        Assert.Null(hunt.nearBotTarget);
        deer.size = 1f;
        hunt.ignoredTags.Add(deer.tag);
        Host.Run(1f);
        Assert.Null(hunt.nearBotTarget);
        hunt.ignoredTags.Clear();
        // The wall box sits halfway from the origin to the deer and blocks the hunt, so the click
        // leaves endurance at 100.
        var wall = Scenes.Box<Transform>("Wall", new Vector3(-1f, 0f, 1.5f), Vector3.one, false);
        Host.Run(1f);
        Click(hunt.button);
        Assert.Equal(100f, endurance.Value);
        Object.Destroy(wall.gameObject);
        Host.Step();
        // With regeneration off and 31 endurance, the hunt starts but stops within 0.5 s as
        // endurance runs out.
        endurance.regenRate = 0f;
        endurance.Value = 31f;
        Click(hunt.button);
        Assert.True(hunt.active);
        Host.Run(0.5f);
        Assert.False(hunt.active);
        endurance.Value = 100f;
        Host.Run(1f);
        // Lifted 0.15 off the ground, the player starts a hunt that ends within 1 s with the deer
        // only hurt, down to 50 health.
        Player.Instance.transform.position += Vector3.up * 0.15f;
        Click(hunt.button);
        Assert.True(hunt.active);
        Host.Run(1f);
        Assert.False(hunt.active);
        Assert.Equal(50f, deer.GetAbility<Health>().Value);
        // Radius 8 must still hold after two UpdateLevel calls, so the second call does not scale
        // it again.
        hunt.perLevelMultiplier = 0.5f;
        hunt.level = 2;
        hunt.UpdateLevel();
        hunt.UpdateLevel();
        Assert.Equal(8f, hunt.huntRadius);
    }

    [Fact]
    public void GrabCarriesFoodAtTheMouthAndDropsItOnTheGround()
    {
        Load("game");
        var grab = Ability<GrabAbility>();
        var apple = Object.FindObjectOfType<Food>();
        var hooks = "";
        grab.Grab += f => hooks += "grab ";
        grab.Release += f => hooks += "release";
        // Clicking and running 1.2 s puts the apple at the mouth as its child and makes its
        // collider a trigger. It also turns jump attack off and swaps the button sprite to the one
        // named release.
        Click(grab.button);
        Host.Run(1.2f);
        Assert.Equal(grab.mouth, apple.transform.parent);
        Assert.Equal(grab.mouth.position, apple.transform.position);
        Assert.True(apple.GetComponent<Collider>().isTrigger);
        Assert.False(Ability<JumpAttackAbility>().active);
        Assert.Equal("release", grab.buttonImage.sprite.name);
        // Tilting the player 10 degrees before the release shows that the dropped apple lands at
        // height 0 and stands level, with no x tilt.
        Player.Instance.transform.rotation = Quaternion.Euler(10f, 90f, 0f);
        Click(grab.button);
        Assert.Null(apple.transform.parent);
        Assert.Equal(0f, apple.transform.position.y, 3);
        Assert.Equal(0f, apple.transform.eulerAngles.x, 3);
        Assert.True(Ability<JumpAttackAbility>().active);
        // The Grab and Release handlers each fire once, in that order.
        Assert.Equal("grab release", hooks);
    }

    [Fact]
    public void GrabTakesFittingFoodKeepsACarriedCorpseAndLetsGoOfDestroyedFood()
    {
        Load("game");
        var grab = Ability<GrabAbility>();
        var apple = Object.FindObjectOfType<Food>();
        // Size 1.1 is too big to grab, so after re-entering, the apple is not among the grab's
        // activators.
        apple.size = 1.1f;
        Reenter(apple);
        Assert.DoesNotContain(apple, grab.activators);
        var deer = Bot("Deer");
        deer.transform.position = Vector3.forward * 2f;
        Host.Step(0.05f);
        // 100 bite damage kills the deer, and re-entering with its corpse lets the grab take it.
        deer.GetAbility<Health>().ApplyDamage(null, "bite", 100f);
        Reenter(deer);
        Click(grab.button);
        // A single 121 s fixed step must leave the carried corpse alive. Destroying it afterwards
        // empties the mouth.
        Time.fixedDeltaTime = 121f;
        Host.Step(121f);
        Assert.True(deer);
        Object.Destroy(deer.gameObject);
        Host.Step();
        Assert.Null(grab.foodInMouth);
    }

    [Fact]
    public void PoisonAttackPoisonsEnemiesInItsTriggerWithoutStacking()
    {
        PoisonAttack poison = null;
        Bot enemy = null;
        Scene(() =>
        {
            var go = Scenes.Box<Bot>("Snake", Vector3.zero, Vector3.one, false).gameObject;
            go.AddComponent<Venom>();
            poison = go.AddComponent<PoisonAttack>();
            poison.button = Scenes.NewButton("Poison", null);
            // The reach trigger is a 6-unit box on the snake, so the enemy 2 units ahead is inside
            // it.
            poison.trigger = Scenes.Box<PlayerTriggerCollider>("Reach", Vector3.zero, Vector3.one * 6f, true, go.transform);
            enemy = Scenes.NewBot("Enemy", Vector3.forward * 2f, 0f, 80f);
        });
        enemy.useGravity = false;
        var venom = poison.GetAbility<Venom>();
        int attacked = 0;
        poison.Attacked += (p, h) => attacked++;
        poison.level = 1;
        // UpdateLevel runs twice here, as in the hunt test, so level 1 settings must not compound.
        poison.UpdateLevel();
        poison.UpdateLevel();
        Click(poison.button);
        // Clicks 2 s apart land two attacks, yet 13 s later the enemy stands at 10 health and
        // venom at 70: the second poison does not stack on the first.
        Host.Run(2f);
        Click(poison.button);
        Host.Run(13f);
        Assert.Equal(10f, enemy.GetAbility<Health>().Value, 0);
        Assert.Equal(2, attacked);
        Assert.Equal(70f, venom.Value);
        // With venom at 10 the button stays shown but cannot be pressed.
        venom.Value = 10f;
        Assert.False(poison.button.interactable);
        Assert.True(poison.button.gameObject.activeSelf);
    }

    [Fact]
    public void PredatorTurnsDeadEnemiesIntoFoodOnceAndEatingRestores()
    {
        Load("game");
        var deer = Bot("Deer");
        var boar = Bot("Boar");
        deer.transform.position = Vector3.forward * 2f;
        Host.Step(0.05f);
        var health = deer.GetAbility<Health>();
        // Pointing grabPositon at the deer lets the Food made at death be checked: size 1, grab
        // point the deer's transform, restores of 15 health and 20 satiety.
        health.grabPositon = deer.transform;
        health.ApplyDamage(null, "bite", 100f);
        var food = deer.GetComponent<Food>();
        Assert.Equal((1f, deer.transform, 15f, 20f), (food.size, food.grabPosition, food.healthRestore, food.satietyRestore));
        // Adding a BossAbility and re-entering the corpse must not add a second Food.
        boar.gameObject.AddComponent<BossAbility>();
        Reenter(deer);
        Assert.Single(deer.GetComponents<Food>());
        // A boar killed while a CarAbility is in its ability list gets no Food. Once that ability
        // is removed and the boar re-enters, the Eat button works on it.
        var car = boar.gameObject.AddComponent<CarAbility>();
        boar.abilities.Add(car);
        boar.transform.position = new Vector3(-1f, 0f, 2f);
        Host.Step(0.05f);
        boar.GetAbility<Health>().ApplyDamage(null, "bite", 100f);
        Assert.Null(boar.GetComponent<Food>());
        boar.abilities.Remove(car);
        Reenter(boar);
        Ability<Health>().Value = 50f;
        Ability<Satiety>().Value = 50f;
        // Eating from 50 raises health to 80 and satiety to 90, and the boar is destroyed on the
        // next step.
        Click(FindButton("Eat"));
        Assert.Equal(80f, Ability<Health>().Value);
        Assert.Equal(90f, Ability<Satiety>().Value);
        Host.Step();
        Assert.True(boar == null);
    }

    [Fact]
    public void SleepAtHomeStopsTimeAndRestoresHealthAndSleepiness()
    {
        Load("game");
        // At (-8, 0, -2) the sleep button appears after one step.
        Player.Instance.transform.position = new Vector3(-8f, 0f, -2f);
        var sleep = Ability<SleepAbility>();
        var ui = UIController.Instance;
        Host.Step(0.05f);
        Assert.True(sleep.button.gameObject.activeSelf);
        Ability<Health>().Value = 40f;
        Ability<Sleepinness>().Value = 10f;
        // Sleeping hides the sleep and control buttons and stops movement. By 1.6 s time is
        // frozen, the fade image is opaque and the progress bar shows the sleep sprite.
        Click(sleep.button);
        Assert.False(sleep.button.gameObject.activeSelf);
        Assert.False(ui.controlButtons.activeSelf);
        Assert.False(Ability<MoveAbility>().active);
        Host.Run(1.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, ui.fadeImage.color.a);
        Assert.Equal(sleep.sleepSprite, ui.progressBar.sprite);
        // Time is still frozen at 1.6 + 5.8 = 7.4 s and runs again by 7.9 s. Buttons and movement
        // are back, and health and sleepiness are at 100.
        Host.Run(5.8f);
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ui.controlButtons.activeSelf);
        Assert.True(sleep.button.gameObject.activeSelf);
        Assert.True(Ability<MoveAbility>().active);
        Assert.Equal(100f, Ability<Health>().Value);
        Assert.Equal(100f, Ability<Sleepinness>().Value);
    }

    [Fact]
    public void ForcedSleepRestoresHalfAndACcAnimalMovesAfterIt()
    {
        Bot bear = null;
        Scene(() =>
        {
            UI();
            var go = Scenes.Obj("Bear");
            go.AddComponent<CharacterController>();
            bear = go.AddComponent<Bot>();
            go.AddComponent<Health>();
            go.AddComponent<MoveAbility>().moveDirection = Vector3.forward;
            var sleep = go.AddComponent<SleepAbility>();
            sleep.button = Scenes.NewButton("Sleep", null);
            sleep.triggerCollider = Scenes.Obj("Reach", go.transform).AddComponent<PlayerTriggerCollider>();
            go.AddComponent<Sleepinness>();
        });
        // Sleepiness at 0 forces sleep. 9 s later it is back at 50, and the bear, moved by its
        // CharacterController, then covers 3 units along z in 1 s.
        bear.GetAbility<Sleepinness>().Value = 0f;
        Host.Run(9f);
        Assert.Equal(50f, bear.GetAbility<Sleepinness>().Value);
        var z = bear.transform.position.z;
        Host.Run(1f);
        Assert.Equal(3f, bear.transform.position.z - z, 1);
    }

    [Fact]
    public void SpawnAlliesSpawnsAnAllyAfterStandingInTheSpawner()
    {
        SpawnAlliesAbility spawn = null;
        Scene(() =>
        {
            UI();
            var go = Scenes.Box<Player>("Wolf", Vector3.zero, Vector3.one, false).gameObject;
            go.AddComponent<SpawnAllies>();
            go.AddComponent<AllyAttackAbility>().level = 1;
            go.AddComponent<AllyHealthAbility>().level = 2;
            go.AddComponent<SizeOfPackAbility>();
            spawn = go.AddComponent<SpawnAlliesAbility>();
            spawn.button = Scenes.NewButton("Spawn", null);
            spawn.spawnerPrefab = Scenes.Box<AlliesSpawner>("Spawner", Vector3.zero, Vector3.one * 2f, true);
            spawn.spawnerPrefab.gameObject.SetActive(false);
            var ally = Scenes.Obj("Ally");
            ally.SetActive(false);
            spawn.allyPrefab = ally.AddComponent<Bot>();
            ally.AddComponent<Health>();
            ally.AddComponent<AttackAbility>();
            ally.AddComponent<AllyAbility>();
        });
        var wolf = Player.Instance;
        var stat = spawn.GetAbility<SpawnAllies>();
        var pack = spawn.GetAbility<SizeOfPackAbility>();
        // Side 3 is checked again on the spawned ally to show it joins the wolf's side.
        wolf.side = 3;
        // The click resets the SpawnAllies stat to 0 and places an active spawner copy. Standing
        // in it for 5 s fills the bar to about half.
        Click(spawn.button);
        Assert.Equal(0f, stat.Value);
        Host.Run(5f);
        var spawner = Object.FindObjectOfType<AlliesSpawner>();
        Assert.Equal(0.5f, UIController.Instance.progressBar.fillAmount, 1);
        // Stepping 5 units away drops the spawner's progress to 0, so a full 10.1 s is needed once
        // back at the origin.
        wolf.transform.position = Vector3.right * 5f;
        Host.Step(0.05f);
        Assert.Equal(0f, spawner.currentProgress);
        wolf.transform.position = Vector3.zero;
        Host.Run(10.1f);
        // The spawned ally has 70 health and 12 attack damage, the pack counts one spawn, and the
        // spawner is destroyed.
        var ally = Bot("Ally(Clone)");
        Assert.Equal(3, ally.side);
        Assert.Equal(70f, ally.GetAbility<Health>().Value);
        Assert.Equal(12f, ally.GetAbility<AttackAbility>().damage);
        Assert.Equal(1, pack.spawned);
        Assert.True(spawner == null);
        // With the stat at its maximum, the spawn button hides after one step.
        stat.Value = stat.maxValue;
        Host.Step();
        Assert.False(spawn.button.gameObject.activeSelf);
    }
}
