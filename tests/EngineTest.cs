using System;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the example's scenes registered and no saved data.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Host.Reset();
        LANRIDOREventManager.instance = null;
        LANRIDORCloud.currentBookId = null;
        LANRIDORCloud.folder = System.IO.Path.Combine(AppContext.BaseDirectory, "cloud");
        CoolTool.cheats = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        Time.timeScale = 1f;
        Host.Reset();
    }

    // Loads a scene as Unity does and runs its first frame (Start).
    protected static void Load(string scene, bool tutorialShown = true)
    {
        PlayerPrefs.SetInt("tutorialShown", tutorialShown ? 1 : 0);
        SceneManager.LoadScene(scene);
        Host.Step();
        Host.Step();
    }

    protected static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData());
    }

    protected static Button FindButton(string name)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name);
    }

    protected static T Ability<T>() where T : Ability
    {
        return Player.Instance.GetAbility<T>();
    }

    protected static GameManager Manager
    {
        get { return GameManager.Instance; }
    }
}
