/*
 * Plays the game headlessly: Main points the cloud folder beside the executable, registers the
 * scene builders, loads the menu and then alternates button clicks, move-direction writes and
 * timed runs, printing a snapshot after each step. Click looks a button up by name among the
 * interactable ones and fires its click handler, so a button that is missing or off is only
 * reported and the script carries on. Show reads the GameManager and UIController singletons, so
 * it needs a loaded scene that holds them, and it prints player, bot and food lines only while a
 * player exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the menu as Unity would, clicks through to the game and plays a few seconds,
/// printing what the screen shows after each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Resolved against the executable's directory rather than the working directory, so the
        // run finds the same folder wherever it is started from.
        LANRIDORCloud.folder = Path.Combine(AppContext.BaseDirectory, "cloud");
        // Must come before the first LoadScene, since loading goes by the names registered here.
        Scenes.Register();
        SceneManager.LoadScene("menu");
        // A step runs between the load and the first Show, so the scene's objects have been set up
        // when they are read.
        Host.Step();
        Show("menu loaded");
        Click("Play");
        Show("next panel");
        Click("Missions");
        // Choosing a mode leaves the menu scene; two steps pass before Show reads the game scene's
        // objects.
        Host.Step();
        Host.Step();
        Show("missions mode chosen: the game, first time with the tutorial");
        Click("TutorialExit");
        Show("tutorial closed");

        // Held in a local for the steps below; the level-1 step later reads Player.Instance afresh
        // because it belongs to a newly loaded scene.
        var player = Player.Instance;
        // One frame for the Eat button to show now that the apple is in reach.
        Host.Step();
        Click("Eat");
        // and one for the eaten apple to be gone.
        Play(1f / 60f, "ate the apple");
        // Only the z part drives walking along the player's facing; the value stays until it is
        // written again, so a timed Play after it is the walk.
        player.GetAbility<MoveAbility>().moveDirection = Vector3.forward;
        Play(1f, "walked 1 s");
        player.GetAbility<MoveAbility>().moveDirection = Vector3.zero;
        Play(2f, "stood 2 s: the deer comes in reach");
        Click("Hunt");
        Play(1.5f, "hunted the deer: a mission task done, the corpse in the mouth");
        Click("Grab");
        Click("Eat");
        Play(0.5f, "dropped and ate the deer");
        player.GetAbility<MoveAbility>().moveDirection = Vector3.forward;
        // Sprint's button toggles on each click, so this click starts sprinting and the one after
        // the run stops it.
        Click("Sprint");
        Play(1f, "sprinted 1 s");
        Click("Sprint");
        player.GetAbility<MoveAbility>().moveDirection = Vector3.zero;
        Click("JumpAttack");
        Play(2f, "jump attack");
        Click("Pause");
        Show("paused");
        Click("Resume");
        Click("ShopOpen");
        Click("BuySprint");
        Show("shop: buying a sprint level");
        Click("ShopClose");
        Play(1f, "back in the game");
        Click("Pause");
        Click("MainMenu");
        Host.Step();
        Show("main menu");
        Click("Level1");
        Host.Step();
        Host.Step();
        Player.Instance.GetAbility<MoveAbility>().moveDirection = Vector3.forward;
        Play(2f, "level 1: walking");
    }

    static void Click(string name)
    {
        // Names are matched exactly and only among interactable buttons; Restart and MainMenu
        // exist on two panels each, so the first interactable one found is used.
        var button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name && b.interactable);
        Console.WriteLine("> click " + name + (button == null ? " (not shown)" : ""));
        if (button != null)
        {
            // Calls the handler directly with fresh event data instead of going through input
            // raycasting.
            button.OnPointerClick(new PointerEventData());
        }
    }

    static void Play(float seconds, string what)
    {
        // Host.Run advances the given span of time before the snapshot is printed.
        Host.Run(seconds);
        Show(what);
    }

    static void Show(string what)
    {
        var gm = GameManager.Instance;
        Console.WriteLine("== " + what + " [" + SceneManager.GetActiveScene().name + "]");
        Console.WriteLine("   panel " + gm.state + ", money " + UIController.Instance.moneyText.text + ", level score " + gm.ScoresOnCurrentLevel + ", time scale " + Time.timeScale
            + (gm.loadingPanel.activeSelf ? ", loading" : "") + (gm.noMoneyPanel.activeSelf ? ", no money" : ""));
        if (Player.Instance != null)
        {
            var p = Player.Instance;
            // "0.#" keeps one decimal and "0.##" two: a health of 47.26 prints as 47.3, and 50
            // prints as 50.
            Console.WriteLine(string.Format("   health {0:0.#}, endurance {1:0.#}, satiety {2:0.#}, at z {3:0.##}",
                p.GetAbility<Health>().Value, p.GetAbility<Endurance>().Value, p.GetAbility<Satiety>().Value, p.transform.position.z));
            foreach (var bot in UnityEngine.Object.FindObjectsOfType<Bot>())
            {
                Console.WriteLine(string.Format("   {0}: health {1:0.#} at z {2:0.##}", bot.name, bot.GetAbility<Health>().Value, bot.transform.position.z));
            }
            var food = new List<string>();
            foreach (var item in UnityEngine.Object.FindObjectsOfType<Food>())
            {
                food.Add(item.name);
            }
            Console.WriteLine("   food: " + string.Join(" ", food));
        }
        var shown = new List<string>();
        // Unlike Click, every found button is listed; those not interactable are kept and marked
        // (off).
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            shown.Add(button.name + (button.interactable ? "" : "(off)"));
        }
        Console.WriteLine("   buttons: " + string.Join(" ", shown));
    }
}
