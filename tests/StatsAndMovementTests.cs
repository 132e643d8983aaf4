/*
 * Checks per-second numbers for player and bot abilities: health and death, endurance, satiety,
 * regeneration, sprint, howl, jumps, camera rotation, sinking and blood splashes. Tests either
 * load the game scene and act on Player.Instance, or build an inactive object with Body, set
 * fields, then Wake it so its start code runs with those values. Time moves through Host.Step with
 * a delta or Host.Run over a span, and the asserts fix the rates the abilities must keep.
 */
using System;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class StatsAndMovementTests : EngineTest
{
    // An inactive bot with these components; Wake starts it.
    static GameObject Body(params Type[] types)
    {
        // Inactive before any component is added, so none of them start until Wake. Bot goes on
        // last, after the components the caller lists.
        var go = new GameObject("Body");
        go.SetActive(false);
        foreach (var t in types) go.AddComponent(t);
        go.AddComponent<Bot>();
        return go;
    }

    static T Wake<T>(GameObject go) where T : Component
    {
        // One frame after activation lets the components start, so fields set before Wake are the
        // ones they see.
        go.SetActive(true);
        Host.Step();
        return go.GetComponent<T>();
    }

    static Animator Anim(Animal a)
    {
        // The Animator is added and listed in animators so the animation flags the code sets can
        // be read back.
        var anim = a.gameObject.AddComponent<Animator>();
        a.animators.Add(anim);
        return anim;
    }

    [Fact]
    public void BotTakesDamageDiesOnceAndIsRemoved()
    {
        Load("game");
        var bot = Object.FindObjectOfType<Bot>();
        // The scene bot starts at 50 health (20 damage leaves 30). ApplyDamage returns true only
        // on the killing hit. A hit on the dead bot returns false and raises no Damaged event, so
        // hits ends at 2.
        var h = bot.GetAbility<Health>();
        var anim = Anim(bot);
        var whole = Scenes.Obj("Whole", bot.transform);
        bot.gameObject.AddComponent<Breakeable>().whole = whole;
        int hits = 0;
        string died = null;
        bool movedAtDeath = false;
        h.Damaged += (s, x, m) => hits++;
        // movedAtDeath reads MoveAbility inside the Death handler. It is still active there, so
        // Death fires before the abilities are switched off.
        h.Death += (x, m) => { died = m; movedAtDeath = bot.GetAbility<MoveAbility>().active; };
        Assert.False(h.ApplyDamage(null, "bite", 20f));
        Assert.Equal(30f, h.Value);
        Assert.True(h.ApplyDamage(null, "bite", 1000f));
        Assert.False(h.ApplyDamage(null, "bite", 10f));
        Assert.True(hits == 2 && died == "bite" && movedAtDeath);
        Assert.True(anim.GetBool("dead") && anim.GetBool("die") && bot.GetComponent<BoxCollider>().isTrigger);
        Assert.All(bot.abilities, a => Assert.False(a.active));
        // Death also hides the Breakeable's whole object, besides setting the dead flags, the
        // trigger collider and the inactive abilities checked above.
        Assert.False(whole.activeSelf);
        // A bare body with a CharacterController: on death the controller is disabled and its
        // CapsuleCollider becomes a trigger.
        var go = Body(typeof(CharacterController), typeof(Health));
        Wake<Health>(go).ApplyDamage(null, "bite", 1000f);
        Assert.False(go.GetComponent<CharacterController>().enabled);
        Assert.True(go.GetComponent<CapsuleCollider>().isTrigger);
        // The dead scene bot still exists 119 s later and is destroyed by 121 s. Unity's bool
        // conversion is false for a destroyed object.
        Host.Run(119f, 1f);
        Assert.True(bot);
        Host.Run(2f, 1f);
        Assert.False(bot);
    }

    [Fact]
    public void PlayerDeathLosesAndResurrectGivesAbilitiesBack()
    {
        Load("game");
        var h = Ability<Health>();
        var sprint = Ability<SprintAbility>().button.gameObject;
        var longJump = Ability<LongJumpAbility>().jumpButton.gameObject;
        Assert.True(sprint.activeSelf && longJump.activeSelf);
        // Death opens the Lose panel, stops time and hides the sprint and long jump buttons.
        // Resurrect restores 100 health, the abilities, the buttons and time.
        Assert.True(h.ApplyDamage(null, "bite", 1000f));
        Assert.True(Manager.panels.Find(p => p.state == GameManager.GameState.Lose).gameObjects[0].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Ability<MoveAbility>().active || sprint.activeSelf || longJump.activeSelf);
        Manager.Resurrect();
        Assert.Equal(100f, h.Value);
        Assert.True(Ability<MoveAbility>().active && sprint.activeSelf && longJump.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Walking forward for one second moves the resurrected player 3 units along z, on the
        // ground at height 0.
        Ability<MoveAbility>().moveDirection = Vector3.forward;
        Host.Run(1f);
        Assert.Equal(0f, Player.Instance.transform.position.y, 2);
        Assert.Equal(3f, Player.Instance.transform.position.z, 2);
    }

    [Fact]
    public void EnduranceRegenDependsOnSpeedOfCurrentMove()
    {
        Load("game");
        var e = Ability<Endurance>();
        float d = 0f;
        e.ValueChanged += (s, x) => d = x;
        e.Value = 50f;
        // ValueChanged passes the change, read as the gain for one second at 50 endurance.
        // Standing still regains 10, a z of 0.5 or -0.3 regains 5, and full speed regains 0. On a
        // wall move set by ChangeMoveType at full speed, a body still regains 10, going from 50 to
        // 60.
        foreach (var (z, gain) in new[] { (0f, 10f), (0.5f, 5f), (-0.3f, 5f), (1f, 0f) })
        {
            d = 0f;
            Ability<MoveAbility>().moveDirection.z = z;
            Host.Step(1f);
            Assert.Equal(gain, d);
        }
        var go = Body(typeof(Endurance), typeof(MoveAbility), typeof(WallMoveAbility), typeof(ChangeMoveTypeAbility));
        var change = Wake<ChangeMoveTypeAbility>(go);
        go.GetComponent<MoveAbility>().moveDirection.z = 1f;
        change.ChangeMoveType(go.GetComponent<WallMoveAbility>());
        go.GetComponent<Endurance>().Value = 50f;
        Host.Step(1f);
        Assert.Equal(60f, go.GetComponent<Endurance>().Value);
    }

    [Fact]
    public void SatietyFallsAndStarvesOnlyAtZero()
    {
        Load("game");
        var s = Ability<Satiety>();
        var h = Ability<Health>();
        // Satiety falls 0.5 per second, from 0.7 to 0.2, while health stays 100. The step that
        // empties satiety already costs 1 health, and each later second costs 1 more.
        s.Value = 0.7f;
        Host.Step(1f);
        Assert.Equal(0.2f, s.Value, 4);
        Assert.Equal(100f, h.Value);
        Host.Step(1f);
        Assert.Equal(99f, h.Value);
        Host.Step(1f);
        Assert.Equal(98f, h.Value);
    }

    [Fact]
    public void RegenerationHealsEveryTwoSecondsWhileFed()
    {
        Load("game");
        var r = Ability<RegenerationAbility>();
        var h = Ability<Health>();
        // Satiety's own regeneration is zeroed so only RegenerationAbility heals. At level 1 it
        // adds nothing after one second and 2 after two, and nothing once satiety is 0.1.
        Ability<Satiety>().regeneration = 0f;
        h.Value = 50f;
        r.level = 1;
        r.UpdateLevel();
        Host.Step(1f);
        Assert.Equal(50f, h.Value);
        Host.Step(1f);
        Assert.Equal(52f, h.Value);
        Ability<Satiety>().Value = 0.1f;
        Host.Step(2f);
        Assert.Equal(52f, h.Value);
    }

    [Fact]
    public void SprintSpeedsUpDrainsAndLocksAtLowEndurance()
    {
        Load("game");
        var sp = Ability<SprintAbility>();
        var e = Ability<Endurance>();
        var p = Player.Instance.transform;
        // At full forward input, sprint moves 4.5 units per second instead of 3 and costs 5
        // endurance per second from 100. At 5 endurance it switches off, and its button stays
        // visible but not interactable; the button is interactable again at 50.
        Ability<MoveAbility>().moveDirection.z = 1f;
        sp.Enable();
        float z = p.position.z;
        Host.Step(1f);
        Assert.Equal(4.5f, p.position.z - z, 3);
        Assert.Equal(95f, e.Value);
        e.Value = 5f;
        Host.Step();
        Assert.False(sp.active || sp.button.interactable);
        Assert.True(sp.button.gameObject.activeSelf);
        z = p.position.z;
        Host.Step(1f);
        Assert.Equal(3f, p.position.z - z, 3);
        e.Value = 50f;
        Host.Step();
        Assert.True(sp.button.interactable);
    }

    [Fact]
    public void HowlRefillsHoldsStillAndCoolsDownByLevel()
    {
        // Howl at level 2 with a 60 s ButtonCoolDown. A click refills endurance to 100 and sets
        // the howl flag, then holds the body still for 3 s despite forward input; one more second
        // moves it 3 units.
        var go = Body(typeof(Endurance), typeof(MoveAbility), typeof(HowlAbility), typeof(Animator));
        var howl = go.GetComponent<HowlAbility>();
        howl.button = Scenes.NewButton("Howl", null);
        howl.button.gameObject.AddComponent<ButtonCoolDown>().time = 60f;
        howl.level = 2;
        var e = Wake<Endurance>(go);
        go.GetComponent<MoveAbility>().moveDirection.z = 1f;
        e.Value = 10f;
        Click(howl.button);
        Assert.Equal(100f, e.Value);
        Assert.True(go.GetComponent<Animator>().GetBool("howl"));
        Host.Run(3f, 1f);
        Assert.Equal(0f, go.transform.position.z);
        Host.Step(1f);
        Assert.Equal(3f, go.transform.position.z, 3);
        e.Value = 10f;
        // The second howl is still cooling down 49 s after the first (3 + 1 + 45) and is allowed
        // by 51 s, so at level 2 the wait is shorter than the 60 s set on the button.
        Host.Run(45f, 1f);
        Click(howl.button);
        Assert.Equal(10f, e.Value);
        Host.Run(2f, 1f);
        Click(howl.button);
        Assert.Equal(100f, e.Value);
    }

    [Fact]
    public void JumpCostsEnduranceAndLaunchesByLevel()
    {
        Load("game");
        var j = Ability<JumpAbility>();
        var anim = Anim(Player.Instance);
        // Jump at level 2 costs 10 endurance, sets the jump flag and gives velocity (0, 5, 3)
        // scaled by 1.4.
        j.level = 2;
        j.UpdateLevel();
        Click(FindButton("Jump"));
        Assert.Equal(90f, Ability<Endurance>().Value);
        Assert.True(anim.GetBool("jump"));
        Assert.True(Player.Instance.rb.velocity == new Vector3(0f, 5f, 3f) * 1.4f);
    }

    [Fact]
    public void LongJumpFliesAnArcAndLands()
    {
        Load("game");
        var lj = Ability<LongJumpAbility>();
        var m = Ability<MoveAbility>();
        var e = Ability<Endurance>();
        var p = Player.Instance;
        var anim = Anim(p);
        // 0.3 endurance is too little to start. From 50, the jump disables MoveAbility, hides its
        // button and launches at 9 along the up-forward diagonal. It drains 0.4 in 0.02 s, 20 per
        // second. Within 1.5 s it lands 3 to 8 units ahead and gives control back.
        e.Value = 0.3f;
        Click(lj.jumpButton);
        Assert.False(lj.active);
        e.Value = 50f;
        Click(lj.jumpButton);
        Assert.True(lj.active && !m.active && anim.GetBool("fly") && !lj.jumpButton.gameObject.activeSelf);
        Assert.True(p.rb.velocity == new Vector3(0f, 1f, 1f).normalized * 9f);
        Host.Step(0.02f);
        Assert.Equal(49.6f, e.Value, 3);
        Host.Run(1.5f);
        Assert.True(!lj.active && m.active && !anim.GetBool("fly") && lj.jumpButton.gameObject.activeSelf);
        Assert.InRange(p.transform.position.z, 3f, 8f);
    }

    [Fact]
    public void LongJumpEndsWithoutEnduranceAfterMaxTimeOrOnControllerHit()
    {
        Load("game");
        // Three ends of a bot's long jump, each leaving gravity and collisions on. With 4
        // endurance it runs out within 0.25 s while still above height 1. With maxJumpTime 0.1 it
        // stops by 0.2 s, also in the air. With 3 s allowed and a slow moveSpeed of 3, it comes
        // down and ends at height 0.
        var go = Body(typeof(CharacterController), typeof(Endurance), typeof(MoveAbility), typeof(WallMoveAbility), typeof(LongJumpAbility));
        var cc = go.GetComponent<CharacterController>();
        cc.center = Vector3.up;
        go.transform.position = new Vector3(5f, 0f, 0f);
        var lj = Wake<LongJumpAbility>(go);
        var a = go.GetComponent<Bot>();
        var e = go.GetComponent<Endurance>();
        lj.moveAbilities[0].moveSpeed = 10f;
        e.Value = 4f;
        lj.Act();
        Host.Run(0.25f);
        Assert.True(!lj.active && a.useGravity && cc.detectCollisions && go.transform.position.y > 1f);
        e.Value = 100f;
        lj.maxJumpTime = 0.1f;
        lj.Act();
        Host.Run(0.2f);
        Assert.True(!lj.active && a.useGravity && cc.detectCollisions && go.transform.position.y > 1f);
        lj.maxJumpTime = 3f;
        lj.moveAbilities[0].moveSpeed = 3f;
        lj.Act();
        Host.Run(2f);
        Assert.True(!lj.active && a.useGravity);
        Assert.Equal(0f, go.transform.position.y, 3);
    }

    [Fact]
    public void RotateCamFollowsDragAndEasesBackWhileMoving()
    {
        Load("game");
        var rc = Ability<RotateCamAbility>();
        var panel = ControlsPanel.Instance;
        Ability<MoveAbility>().moveDirection.z = 1f;
        // A drag of (10, 5) tilts camRigY by 5 degrees and turns camRigX by -10, read as 350.
        // After release, moving forward eases the tilt back toward 0. Once the panel is destroyed,
        // the rotation no longer changes between frames.
        panel.OnPointerDown(null);
        panel.OnDrag(new PointerEventData { delta = new Vector2(10f, 5f) });
        Host.Step();
        Assert.Equal(5f, rc.camRigY.localEulerAngles.x, 2);
        Assert.Equal(350f, rc.camRigX.localEulerAngles.y, 2);
        panel.OnPointerUp(null);
        Host.Step();
        Assert.InRange(rc.camRigY.localEulerAngles.x, 0.1f, 4.9f);
        Object.Destroy(panel);
        Host.Step();
        var y = rc.camRigY.localRotation;
        Host.Step();
        Assert.True(y.Equals(rc.camRigY.localRotation));
    }

    [Fact]
    public void SinkDamagesOnlyTheListedAnimalAfterDelayInWater()
    {
        Load("game");
        var h = Ability<Health>();
        var p = Player.Instance.transform;
        // The water point is at z -15. The player takes no damage for 1.9 s, then loses about 19
        // to 26 health by 2.9 s. Leaving the water resets the delay, so 1.5 s after going back in
        // there is still no new loss.
        var water = new Vector3(0f, 0f, -15f);
        p.position = water;
        Host.Run(1.9f);
        Assert.Equal(100f, h.Value);
        Host.Run(1f);
        Assert.InRange(h.Value, 74f, 81f);
        p.position = Vector3.zero;
        Host.Step();
        float left = h.Value;
        Host.Run(1f);
        p.position = water;
        Host.Run(1.5f);
        Assert.True(h.Value >= left);
        Host.Run(1.5f);
        Assert.True(h.Value < left - 5f);
        // With the saved animal renamed to Fox and the scene reloaded, the same spot does no
        // damage, so sinking hurts only the animals it lists.
        SaveManager.Instance.saveCell.Animals[0].name = "Fox";
        Load("game");
        Player.Instance.transform.position = water;
        Host.Run(3f);
        Assert.Equal(100f, Ability<Health>().Value);
    }

    [Fact]
    public void BloodSplashesOncePerHitAlsoAfterResurrection()
    {
        Load("game");
        var h = Ability<Health>();
        // Counts live ParticleSystem objects as blood splashes; each one is gone within 3.1 s.
        Func<int> blood = () => Object.FindObjectsOfType<ParticleSystem>().Length;
        h.ApplyDamage(null, "bite", 10f);
        Assert.Equal(1, blood());
        Host.Run(3.1f);
        Assert.Equal(0, blood());
        // The killing hit and the first hit after Resurrect each splash once, giving 2. With
        // useBlood off, a new body's hit adds none.
        h.ApplyDamage(null, "bite", 1000f);
        Manager.Resurrect();
        h.ApplyDamage(null, "bite", 10f);
        Assert.Equal(2, blood());
        GamePrefabs.Prefabs.useBlood = false;
        Wake<Health>(Body(typeof(Health), typeof(SplashBloodAbility))).ApplyDamage(null, "bite", 10f);
        Assert.Equal(2, blood());
    }
}
