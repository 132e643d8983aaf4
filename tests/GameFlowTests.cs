/*
 * Drives the game's scenes end to end through the test host. Each test loads a scene, taps buttons
 * found by name or calls GameManager methods, then advances frames with Host.Step or Host.Run. It
 * then checks panels, time scale, money text and PlayerPrefs. Only checks that the manager's state
 * matches and that exactly that state's panel is active, so most taps are followed by it. The
 * constructor clears balance, ad and analytics leftovers that statics and singletons would
 * otherwise carry between tests. Preferences such as scores or MissionsMode are set before Load so
 * the scene starts with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using S = LANRIDOR.GameManager.GameState;

/// <summary>
/// Every test inherits the EngineTest reset and tests run one at a time, so the static and
/// singleton state touched here is shared only with later tests.
/// </summary>
public class GameFlowTests : EngineTest
{
    public GameFlowTests()
    {
        // Runs after the base constructor has reset the host and registered scenes. It clears
        // values on objects that outlive one test: the last value recorded by GBNHZshow, its
        // interval pause flag, and the logged events list that some tests compare in full.
        ForgetBalanceSheet();
        GBNHZshow.Instance.lastShown = null;
        GBNHZshow.Instance.intervalAdPaused = false;
        LANRIDORFlurry.Instance.events.Clear();
    }

    static void ForgetBalanceSheet()
    {
        // Reflection sets the private static field to null. A static keeps its value across tests,
        // so without this a sheet set by one test, such as the cloud book test, would reach the
        // next.
        typeof(GameManager).GetField("balanceSheet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Throws NullReferenceException if no Button with that name is in the loaded scene, so a
    /// missing button fails the test at once.
    /// </summary>
    static void Tap(string name) => Click(FindButton(name));

    /// <summary>
    /// The displayed money text, compared as a string, so checks cover both the amount and how the
    /// UI writes it.
    /// </summary>
    static string Money => UIController.Instance.moneyText.text;

    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// First object of the panel registered for a state. A state with no panel makes Find return
    /// null and the access throw.
    /// </summary>
    static GameObject Panel(S state) => Manager.panels.Find(p => p.state == state).gameObjects[0];

    /// <summary>
    /// Asserts the manager's state, and that each panel's first object is active exactly when its
    /// state matches, so a second panel left open also fails.
    /// </summary>
    static void Only(S state)
    {
        Assert.Equal(state, Manager.state);
        Assert.All(Manager.panels, p => Assert.Equal(p.state == state, p.gameObjects[0].activeSelf));
    }

    /// <summary>
    /// Two frames, the same count Load runs after SceneManager.LoadScene, for taps that start a
    /// scene load.
    /// </summary>
    static void Steps()
    {
        Host.Step();
        Host.Step();
    }

    /// <summary>
    /// Places the scene's Deer 2 units along z, runs a frame so the new position is seen, then taps
    /// JumpAttack. Returns the deer's Health so callers can read the damage after the attack lands.
    /// Throws if no bot is named Deer.
    /// </summary>
    static Health JumpAttackDeer()
    {
        var deer = Array.Find(UnityEngine.Object.FindObjectsOfType<Bot>(), b => b.name == "Deer");
        deer.transform.position = new Vector3(0, 0, 2);
        Host.Step();
        Tap("JumpAttack");
        return deer.GetAbility<Health>();
    }

    [Fact]
    public void SceneStartShowsPanelMusicMoneyLicencesAndTutorialOnce()
    {
        // The menu creates the scores key and shows zero money. The 70 added below must still show
        // after the game scene loads, so money survives a scene change.
        Load("menu");
        Only(S.Menu);
        Assert.Equal("menu music", SoundManager.music.clip.name);
        Assert.True(PlayerPrefs.HasKey("scores"));
        Assert.Equal("0", Money);
        Assert.Equal(Manager.settings.licensesText, SettingsManager.Instance.licensesText.text);
        Assert.False(Manager.loadingPanel.activeSelf);
        Manager.AddMoney(70);
        // tutorialShown is 0, so the game opens on the Tutorial panel with time stopped.
        Load("game", false);
        Only(S.Tutorial);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("game music", SoundManager.music.clip.name);
        Assert.Equal("70", Money);
        Assert.Equal(120, Ability<HuntAbility>().damage);
        Tap("TutorialExit");
        Only(S.Game);
        Assert.Equal(1, Time.timeScale);
        // Loads without the Load helper so the tutorialShown preference written by TutorialExit is
        // not overwritten. One frame later the scene goes straight to Game, so the tutorial shows
        // only once.
        SceneManager.LoadScene("game");
        Host.Step();
        Only(S.Game);
    }

    [Fact]
    public void LoadingWaitsForAdsAndAngryAnimalSkipsSelectMode()
    {
        // A menu scene plus GBNHZinit. With it present, the loading panel stays up on the first
        // frame and hides only on the frame after SetAngryAnimal(true).
        Host.RegisterScene("ads", () => { Scenes.BuildMenu(); Scenes.Obj("Ads").AddComponent<GBNHZinit>(); });
        SceneManager.LoadScene("ads");
        Host.Step();
        Assert.True(Manager.loadingPanel.activeSelf);
        Manager.SetAngryAnimal(true);
        Host.Step();
        Assert.False(Manager.loadingPanel.activeSelf);
        Only(S.Menu);
        // With angry animal set, Play goes straight to loading, and the next frame is the game
        // scene with no SelectMode panel in between.
        Tap("Play");
        Assert.True(Manager.loadingPanel.activeSelf);
        Host.Step();
        Assert.Equal("game", Active);
    }

    [Fact]
    public void PanelsMoveByStateAndFreePlayHasNoMission()
    {
        // The changer wakes after the GameManager: unlinked first, then linked on a second load.
        bool link = false;
        GameObject other = null;
        // The closure reads link when the scene is built, so the same registration gives the
        // unlinked variant first and the linked one on the second load.
        Host.RegisterScene("menuAlt", () =>
        {
            Scenes.BuildMenu();
            var changer = Scenes.Obj("Changer").AddComponent<InterfaceChanger>();
            changer.interfaceType = InterfaceTypes.Default;
            var manager = UnityEngine.Object.FindObjectOfType<GameManager>();
            manager.interfaceChanger = link ? changer : null;
            other = Scenes.Obj("Other");
            // The extra panel has interface type Alternative while the changer uses Default. In
            // both loads it stays hidden, even when its state is the one shown.
            manager.panels.Add(new GameManager.Panel { state = link ? S.Menu : S.SelectMode, gameObjects = new[] { other }, interfaceType = InterfaceTypes.Alternative });
        });
        Load("menuAlt");
        Tap("Play");
        Assert.True(Panel(S.SelectMode).activeSelf);
        Assert.False(other.activeSelf);
        link = true;
        Load("menuAlt");
        Assert.True(Panel(S.Menu).activeSelf);
        Assert.False(other.activeSelf);
        Load("menu");
        Tap("Play");
        // ButtonPrevPanel from SelectMode goes back to Menu.
        Manager.ButtonPrevPanel();
        Only(S.Menu);
        Tap("Play");
        Tap("FreePlay");
        // FreePlay stores MissionsMode 0 and starts loading. In free play a kill reported to
        // Mission does not advance currentTask.
        Assert.Equal(0, PlayerPrefs.GetInt("MissionsMode"));
        Assert.True(Manager.loadingPanel.activeSelf);
        Steps();
        Assert.Equal("game", Active);
        Mission.Progress(Mission.TaskType.Kill, 5);
        Assert.Equal(0, Mission.Instance.currentTask);
    }

    [Fact]
    public void PauseStopsTimeWithAdAndResumes()
    {
        Load("game");
        // Pause stops time, shows the Pause panel and records "pause" as lastShown. Resume
        // restores time scale 1.
        Tap("Pause");
        Assert.Equal(0, Time.timeScale);
        Only(S.Pause);
        Assert.Equal("pause", GBNHZshow.Instance.lastShown);
        Tap("Resume");
        Assert.Equal(1, Time.timeScale);
        Only(S.Game);
    }

    [Fact]
    public void ShopBuysAbilityLevelsWithMoney()
    {
        // 250 set before load becomes the money. One BuyHunt costs 150 (250 - 150 = 100) and
        // raises huntRadius to 4.4. The second fails because 100 is not enough: it opens
        // noMoneyPanel and the level stays 1.
        PlayerPrefs.SetInt("scores", 250);
        Load("game");
        var gm = Manager;
        Tap("ShopOpen");
        Assert.Equal(0, Time.timeScale);
        Only(S.Shop);
        Assert.True(GBNHZshow.Instance.intervalAdPaused);
        // Opening the shop puts a texture on the background image and turns the main camera off.
        // Closing turns the camera back on.
        Assert.NotNull(gm.backgroundCamImage.texture);
        Assert.False(gm.cameraMain.gameObject.activeSelf);
        Tap("BuyHunt");
        Assert.Equal("100", Money);
        Assert.Equal(4.4, Ability<HuntAbility>().huntRadius, 3);
        Tap("BuyHunt");
        Assert.True(gm.noMoneyPanel.activeSelf);
        Assert.Equal(1, Ability<HuntAbility>().level);
        // Buy needs at least the price: 101 against 100 fails, while 100 against 100 succeeds and
        // leaves 0 in the scores preference.
        Assert.False(gm.Buy(101));
        Assert.True(gm.Buy(100));
        Assert.Equal(0, PlayerPrefs.GetInt("scores"));
        Tap("ShopClose");
        Assert.Equal(1, Time.timeScale);
        Only(S.Game);
        Assert.False(GBNHZshow.Instance.intervalAdPaused);
        Assert.True(gm.cameraMain.gameObject.activeSelf);
        // Reopening replaces the shot. After one frame the old texture compares equal to null
        // through Unity's destroyed-object check, and a new one exists.
        var shot = gm.tempTexture2D;
        Tap("ShopOpen");
        Host.Step();
        Assert.True(shot == null && gm.tempTexture2D);
        // After a reload the bought radius is still 4.4, so the level is kept past the scene
        // change.
        Load("game");
        Assert.Equal(4.4, Ability<HuntAbility>().huntRadius, 3);
    }

    [Fact]
    public void MapMarksPlayerAndOpensLegend()
    {
        Load("game");
        MapLegendController.Instance.legend.SetActive(false);
        // The map mark takes the player's x and z, here 3 and 5. Opening the map also activates
        // the legend that was just hidden.
        Player.Instance.transform.position = new Vector3(3, 0, 5);
        Tap("MapOpen");
        var mark = UIController.Instance.mapController.playerMark.position;
        Assert.Equal(new[] { 3f, 5f }, new[] { mark.x, mark.z });
        Assert.Equal(0, Time.timeScale);
        Assert.True(MapLegendController.Instance.legend.activeSelf);
        Only(S.Map);
        Tap("MapClose");
        Assert.Equal(1, Time.timeScale);
        Only(S.Game);
    }

    /// <summary>
    /// Number of active star objects on the win panel.
    /// </summary>
    static int Stars => Array.FindAll(Manager.starsEnabled, s => s.activeSelf).Length;

    [Fact]
    public void MissionKillsWinLevelWithBestStarsAndMoney()
    {
        Load("menu");
        Tap("Play");
        // Missions starts mission mode, and Steps runs the game scene's first frames before the
        // attack.
        Tap("Missions");
        Steps();
        JumpAttackDeer();
        // After 0.3 s the attack has scored 150 on the level. Kill then completes the mission and
        // Win pays out: money goes from 0 to 350 in save data, in the UI and in the scores
        // preference.
        Host.Run(0.3f);
        Assert.Equal(150, Manager.ScoresOnCurrentLevel);
        Ability<HuntAbility>().Kill(null);
        Assert.Equal(0, Time.timeScale);
        Only(S.Win);
        Assert.Equal(3, Stars);
        Assert.Equal(350, SaveManager.Instance.saveCell.MONEY);
        Assert.Equal("350", Money);
        Assert.Equal(350, PlayerPrefs.GetInt("scores"));
        // Win rates stars from ScoresOnCurrentLevel: 200 gives 2 and 199 gives 1, so 200 is the
        // lower bound for two stars. levelStars0 keeps the best result of 3 after the weaker
        // repeats.
        Manager.ScoresOnCurrentLevel = 200;
        Manager.Win();
        Assert.Equal(2, Stars);
        Manager.ScoresOnCurrentLevel = 199;
        Manager.Win();
        Assert.Equal(1, Stars);
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars0"));
    }

    [Fact]
    public void LoseStopsGameAndAngryAnimalPaysRecords()
    {
        Load("game");
        // Fall damage of 1e4 kills the player: time stops, Lose shows and "lose" is recorded, with
        // no money paid.
        Ability<Health>().ApplyDamage(null, "fall", 1e4f);
        Assert.Equal(0, Time.timeScale);
        Only(S.Lose);
        Assert.Equal("lose", GBNHZshow.Instance.lastShown);
        Assert.Equal("0", Money);
        var records = RecordsCounter.Instance;
        // With angry animal set, Lose writes totals from RecordsCounter to the texts and adds the
        // total to money. The test fixes only the inputs and the expected strings.
        records.meters = 101;
        records.killedReward = 5.9f;
        records.spawnedAnimals = 3;
        Manager.SetAngryAnimal(true);
        Manager.Lose();
        Assert.Equal("62", UIController.Instance.totalText.text);
        Assert.Equal("101", UIController.Instance.metersText.text);
        Assert.Equal("62", Money);
    }

    [Fact]
    public void RestartResetsProgressAndReloadsLaterAfterLoss()
    {
        // MissionsMode is 1 before load, so the kill reported to Mission counts. Restart must undo
        // that as well as the MakeChildAbility level.
        PlayerPrefs.SetInt("MissionsMode", 1);
        Load("game");
        var family = Player.Instance.gameObject.AddComponent<MakeChildAbility>();
        family.level = 2;
        Player.Instance.abilities.Add(family);
        Mission.Progress(Mission.TaskType.Kill, 1);
        var gm = Manager;
        Tap("Pause");
        // Restart from Pause resets progress at once, shows loading and restores time. The next
        // two frames load a new scene, so Manager then returns a new GameManager.
        Tap("Restart");
        Assert.Equal(0, Mission.Instance.currentTask);
        Assert.Equal(0, family.level);
        Assert.True(gm.loadingPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Steps();
        // gm is read before the assignment, so this compares the old manager with the new one and
        // keeps the new one for the checks that follow.
        Assert.NotSame(gm, gm = Manager);
        Ability<Health>().ApplyDamage(null, "fall", 1e4f);
        // After a loss, Restart hides the Lose panel and sets holdUntil one second of real time
        // ahead. The reload happens between 0.9 and 1.1 seconds later, and MainMenu after a later
        // loss waits the same way.
        Tap("Restart");
        Assert.False(Panel(S.Lose).activeSelf);
        Assert.True(gm.loadingPanel.activeSelf);
        Assert.Equal(Time.realtimeSinceStartup + 1, GBNHZshow.Instance.holdUntil);
        Host.Run(0.9f);
        Assert.Same(gm, Manager);
        Host.Run(0.2f);
        Assert.NotSame(gm, Manager);
        Host.Step();
        Ability<Health>().ApplyDamage(null, "fall", 1e4f);
        Tap("MainMenu");
        Host.Run(0.9f);
        Assert.Equal("game", Active);
        Host.Run(0.2f);
        Assert.Equal("menu", Active);
    }

    [Fact]
    public void NextLevelAdvancesUpToLevelMaxStoringStarsUnderIt()
    {
        // levelStars1 set to 1 unlocks Level2. Winning with 300 stores 3 stars under levelStars2.
        // NextLevel then loads level 3, whose 200-point win stores 2 under levelStars3 and leaves
        // levelCurrent at 3.
        PlayerPrefs.SetInt("levelStars1", 1);
        Load("menu");
        Tap("Level2");
        Steps();
        Assert.Equal("game", Active);
        Manager.ScoresOnCurrentLevel = 300;
        Manager.Win();
        Tap("NextLevel");
        Steps();
        Manager.ScoresOnCurrentLevel = 200;
        Manager.Win();
        Tap("NextLevel");
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars2"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelStars3"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
    }

    [Fact]
    public void AdRewardsPayMoneyOrResurrect()
    {
        Load("game");
        // Reward amounts come from remoteConfig under "reward" plus the type number. Type 0 pays
        // 40. Type 2 pays 60 and leaves noMoneyPanel closed. Type 1 resurrects the dead player at
        // full health and restarts time.
        GBNHZinit.remoteConfig["reward0"] = 40;
        GBNHZinit.remoteConfig["reward2"] = 60;
        var ads = GBNHZshow.Instance;
        ads.currentRewardType = 0;
        Manager.GetReward();
        Assert.Equal("40", Money);
        Manager.Buy(1000);
        ads.currentRewardType = 2;
        Manager.GetReward();
        Assert.Equal(100, PlayerPrefs.GetInt("scores"));
        Assert.False(Manager.noMoneyPanel.activeSelf);
        var health = Ability<Health>();
        health.ApplyDamage(null, "fall", 1e4f);
        ads.currentRewardType = 1;
        Manager.GetReward();
        Only(S.Game);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(health.maxValue, health.Value);
        // Each reward logs one analytics event, in the order the rewards were earned.
        Assert.Equal(new[] { "Earned Reward FreeMoney Shop", "Earned Reward NoMoney Shop", "Earn Ressurection" }, LANRIDORFlurry.Instance.events);
    }

    [Fact]
    public void InfoShowsThreeSecondsThenFadesInRealTime()
    {
        Load("game");
        var text = Manager.infoText;
        // A second ShowInfo restarts the three-second display, so 2.9 s after "b" it is still
        // fully opaque. The fade that follows runs on real time: with time scale 0 it is about
        // half done after 0.5 s and finished after 1 s.
        Manager.ShowInfo("a");
        Host.Run(2f);
        Manager.ShowInfo("b");
        Host.Run(2.9f);
        Assert.Equal("b", text.text);
        Assert.Equal(1, text.color.a);
        Host.Run(0.2f);
        Time.timeScale = 0;
        Host.Run(0.5f);
        Assert.InRange(text.color.a, 0.3f, 0.5f);
        Host.Run(0.5f);
        Assert.Equal(0, text.color.a);
    }

    static void TapSecretOrder()
    {
        // The left and right tap order that opens the cheat GUI when CoolTool.cheats is true.
        foreach (var left in new[] { true, true, false, false, true, false })
        {
            Manager.TapEnableCheats(left);
        }
    }

    [Fact]
    public void CheatsOnlyWhenBuiltInAndFireOnceAfterReload()
    {
        PlayerPrefs.SetInt("MissionsMode", 1);
        Load("game");
        var gui = Cheats.Instance.cheatGUI.gameObject;
        TapSecretOrder();
        Assert.False(gui.activeSelf);
        CoolTool.cheats = true;
        // A wrong partial sequence comes first; the full order tapped afterwards still opens the
        // GUI.
        foreach (var left in new[] { true, true, false, true })
        {
            Manager.TapEnableCheats(left);
        }
        TapSecretOrder();
        Assert.True(gui.activeSelf);
        Tap("CheatMoney");
        Assert.Equal("10000", Money);
        Manager.Buy(100);
        Assert.Equal("9900", Money);
        // After a reload the GUI needs the sequence again. CheatWin advances the mission task, and
        // CheatClear deletes the saved preferences and money and returns to the menu.
        SceneManager.LoadScene("game");
        Host.Step();
        TapSecretOrder();
        Tap("CheatWin");
        Assert.Equal(1, Mission.Instance.currentTask);
        Tap("CheatClear");
        Host.Step();
        Assert.Equal("menu", Active);
        Assert.False(PlayerPrefs.HasKey("MissionsMode"));
        Assert.Equal(0, SaveManager.Instance.saveCell.MONEY);
    }

    static LevelButton Level(int number) => FindButton("Level" + number).GetComponent<LevelButton>();

    [Fact]
    public void LevelListShowsStarsOrLockedLook()
    {
        Load("menu");
        // Without stars on level 1, Level 2 is disabled, shows no number and offers buyLevel,
        // while level 3 shows needInfo instead.
        Assert.False(Level(2).GetComponent<Button>().enabled);
        Assert.Equal("", Level(2).textLevelNumber.text);
        Assert.True(Level(2).buyLevel.activeSelf);
        Assert.False(Level(2).needInfo.activeSelf);
        Assert.True(Level(3).needInfo.activeSelf);
        // Two stars on level 1 light its first two star objects and unlock level 2, which now
        // shows its number. Level 3 stays disabled.
        PlayerPrefs.SetInt("levelStars1", 2);
        Load("menu");
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(Level(1).starsOpened, s => s.activeSelf));
        Assert.Equal("1", Level(1).textLevelNumber.text);
        Assert.Equal("2", Level(2).textLevelNumber.text);
        Assert.False(Level(3).GetComponent<Button>().enabled);
    }

    [Fact]
    public void EventBusFiresListenersUntilRemoved()
    {
        // countA is kept in a variable because removal needs the same delegate. "none" has no
        // listeners and must not throw, and "b" is never triggered, so b stays 0.
        int a = 0, b = 0;
        UnityAction countA = () => a++;
        LANRIDOREventManager.AddEventListener("a", countA);
        LANRIDOREventManager.AddEventListener("b", () => b++);
        LANRIDOREventManager.TriggerEvent("a");
        LANRIDOREventManager.TriggerEvent("none");
        LANRIDOREventManager.RemoveEventListener("a", countA);
        LANRIDOREventManager.TriggerEvent("a");
        Assert.Equal(1, a);
        Assert.Equal(0, b);
    }

    [Fact]
    public void CloudBookSetsAbilityBalance()
    {
        var events = new List<string>();
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.CLOUD_LOAD_START, () => events.Add("start"));
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.CLOUD_LOADED, () => events.Add("loaded"));
        // A fresh temporary folder per run means no earlier book file is read. The book id is set
        // before Load, so the scene loads the book at start and raises start, then loaded.
        LANRIDORCloud.folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(LANRIDORCloud.folder, "book.csv"), "HuntAbility,90,0.5,0,0\nJumpAttackAbility,5,7,9,-1");
        LANRIDORCloud.currentBookId = "book";
        // Both abilities are set to level 1 so their values come from the book rows. Damage 90 and
        // radius 6 differ from the 120 damage and 4.4 radius seen in the other tests.
        PlayerPrefs.SetInt("ability0_HuntAbility", 1);
        PlayerPrefs.SetInt("ability0_JumpAttackAbility", 1);
        Load("game");
        // Cleared right after load so the sheet read from the book does not reach later tests; the
        // abilities already hold their values.
        ForgetBalanceSheet();
        Assert.Equal(new[] { "start", "loaded" }, events);
        Assert.Equal(90, Ability<HuntAbility>().damage);
        Assert.Equal(6, Ability<HuntAbility>().huntRadius, 3);
        var deer = JumpAttackDeer();
        // Right after the jump attack the button's cooldown has 8 seconds left, and 0.3 s later
        // the deer's health is 38.
        Assert.Equal(8, Ability<JumpAttackAbility>().buttonCoolDown.Remaining);
        Host.Run(0.3f);
        Assert.Equal(38, deer.Value);
    }

    [Fact]
    public void UrlOpensAndEventLogs()
    {
        // Console output is swapped for a StringWriter around the call and restored before
        // asserting, so the opened URL can be read back from the written text.
        Load("menu");
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Manager.OpenGameURL("https://example.com/more");
        Console.SetOut(console);
        Manager._FlurryEvent("Opened");
        Assert.Contains("https://example.com/more", output.ToString());
        Assert.Equal(new[] { "Opened" }, LANRIDORFlurry.Instance.events);
    }
}
