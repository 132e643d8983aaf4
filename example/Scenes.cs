/*
 * Builds the "menu" and "game" scenes in code and registers the two builders under those names.
 * Register must run first, since it creates the single GameManagerSettings that both builders hand
 * to their GameManager. BuildUI records the Controls transform in a static field that Ability and
 * BuildPlayer read, so in the game scene the player is built after the UI and all its ability
 * buttons land under Controls. Each builder ends with a GameManager whose panels list maps a
 * GameState to one root object, and buttons are wired either to GameManager methods here or, for
 * abilities, by the ability itself when it starts.
 */
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the "menu" and "game" scenes as the scene files would hold them, built in code
/// from the project's classes. Art (sprites, clips, particles) is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Overwritten by each BuildUI call; if the player were built first, its buttons would go under
    /// a stale or null parent.
    /// </summary>
    static Transform controls;
    // One settings asset, shared by both scenes as Unity shares it.
    static GameManagerSettings settings;

    public static void Register()
    {
        // A new asset is made on every Register call, so Register is meant to run once, before any
        // load.
        settings = ScriptableObject.CreateInstance<GameManagerSettings>();
        settings.cloudId = "balance";
        settings.licensesText = "Licences: placeholder art and sounds.";
        settings.inMenuMusic = new AudioClip { name = "menu music" };
        settings.inGameMusic = new AudioClip { name = "game music" };
        // Builders are passed as delegates; nothing is created until a scene of that name loads.
        Host.RegisterScene("menu", BuildMenu);
        Host.RegisterScene("game", BuildGame);
    }

    /// <summary>
    /// The parent is set before the local position, so the position is relative to the parent, or
    /// world space when parent is null; the default is the origin.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// click is optional because ability buttons get their listener from ActiveAbility.AbilityStart
    /// rather than from here.
    /// </summary>
    public static Button NewButton(string name, Transform parent, UnityAction click = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    static Text NewText(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Builds an object with a box collider and adds T to it last, returning T; trigger decides
    /// whether the box is a trigger or a solid collider.
    /// </summary>
    public static T Box<T>(string name, Vector3 position, Vector3 size, bool trigger, Transform parent = null) where T : Component
    {
        var go = Obj(name, parent, position);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Raises the collider by half its height so the box stands on position instead of being
        // centred on it: a size y of 2 gives centre y 1, spanning y 0 to 2 above the object.
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.isTrigger = trigger;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Wraps one root object as the panel for a state; the game scene passes useMainCam false for
    /// the shop and map panels.
    /// </summary>
    static GameManager.Panel Panel(GameManager.GameState state, GameObject root, bool useMainCam = true)
    {
        // name as OnValidate stores it in the scene file.
        return new GameManager.Panel { name = state.ToString(), state = state, gameObjects = new[] { root }, useMainCam = useMainCam };
    }

    // Objects that GameManager finds on its Awake, so they come first.
    static UIController BuildUI()
    {
        // The save manager gets a fresh SaveCell whose only animal is an inactive Wolf child of
        // it.
        var save = Obj("SaveManager").AddComponent<SaveManager>();
        save.saveCell = ScriptableObject.CreateInstance<SaveCell>();
        var wolf = Obj("Wolf", save.transform);
        wolf.SetActive(false);
        save.saveCell.Animals = new[] { wolf };

        var ui = Obj("UI").AddComponent<UIController>();
        ui.moneyText = NewText("Money", ui.transform);
        ui.controlButtons = Obj("Controls", ui.transform);
        // Read later by Ability and BuildPlayer to parent the ability buttons.
        controls = ui.controlButtons.transform;
        ui.fadeImage = Obj("Fade", ui.transform).AddComponent<Image>();
        // Starts fully transparent, so the fade image covers nothing until its colour is changed.
        ui.fadeImage.color = Color.clear;
        ui.progressBar = Obj("Progress", ui.transform).AddComponent<Image>();
        ui.progressBar.gameObject.SetActive(false);
        ui.metersText = NewText("Meters", ui.transform);
        ui.killedText = NewText("Killed", ui.transform);
        ui.spawnedText = NewText("Spawned", ui.transform);
        ui.totalText = NewText("Total", ui.transform);
        // Created at the scene root, not under UI, with the player mark as its child.
        ui.mapController = Obj("Map").AddComponent<MapController>();
        ui.mapController.playerMark = Obj("PlayerMark", ui.mapController.transform).transform;
        Obj("Settings").AddComponent<SettingsManager>().licensesText = NewText("Licenses", ui.transform);
        return ui;
    }

    /// <summary>
    /// Hands the canvas back through the out parameter so each builder can hang its panels under
    /// it; the loading panel starts active and the no-money panel inactive, which is what Show
    /// reports.
    /// </summary>
    static GameManager BuildGameManager(out Transform canvas)
    {
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.settings = settings;
        gm.panels = new List<GameManager.Panel>();
        canvas = Obj("Canvas", gm.transform).transform;
        gm.loadingPanel = Obj("Loading", canvas);
        gm.noMoneyPanel = Obj("NoMoney", canvas);
        gm.noMoneyPanel.SetActive(false);
        gm.infoText = NewText("Info", canvas);
        return gm;
    }

    /// <summary>
    /// Menu scene: the Play button goes to the next panel, and the select-mode panel's FreePlay and
    /// Missions pass false and true to ButtonSelectMode.
    /// </summary>
    public static void BuildMenu()
    {
        BuildUI();
        Transform canvas;
        var gm = BuildGameManager(out canvas);
        var menu = Obj("MenuPanel", canvas);
        NewButton("Play", menu.transform, gm.ButtonNextPanel);
        // Three level buttons numbered 1 to 3, each loading its level through the LevelButton on
        // the same object.
        for (int i = 1; i <= 3; i++)
        {
            var level = NewButton("Level" + i, menu.transform).gameObject.AddComponent<LevelButton>();
            level.levelNumber = i;
            level.GetComponent<Button>().onClick.AddListener(level.LoadLevel);
            level.textLevelNumber = NewText("Number", level.transform);
            level.locker = Obj("Locker", level.transform).AddComponent<Image>();
            level.needInfo = Obj("NeedInfo", level.transform);
            level.buyLevel = Obj("BuyLevel", level.transform);
            level.starsBack = Obj("StarsBack", level.transform);
            // Three star slots each, opened and locked, as the nested loop fills by index 0 to 2.
            level.starsOpened = new GameObject[3];
            level.starsLocked = new GameObject[3];
            for (int s = 0; s < 3; s++)
            {
                level.starsOpened[s] = Obj("Star" + s, level.transform);
                level.starsLocked[s] = Obj("NoStar" + s, level.transform);
            }
            // The same flag arrays are given to all three level buttons.
            level.needInfoFlags = new[] { false, false, true };
            level.buyLevelFlags = new[] { false, true, false };
        }
        var selectMode = Obj("SelectModePanel", canvas);
        NewButton("FreePlay", selectMode.transform, () => gm.ButtonSelectMode(false));
        NewButton("Missions", selectMode.transform, () => gm.ButtonSelectMode(true));
        gm.panels.Add(Panel(GameManager.GameState.Menu, menu));
        gm.panels.Add(Panel(GameManager.GameState.SelectMode, selectMode));
    }

    // An ability with its button (and the button's cooldown) among the player's controls.
    static T Ability<T>(GameObject animal, string button, float coolDown = 1f) where T : ActiveAbility
    {
        var ability = animal.AddComponent<T>();
        // Parented under controls, so BuildUI must already have run in this scene.
        ability.button = NewButton(button, controls);
        // ActiveAbility.AbilityStart finds this component through GetComponent when its own field
        // is unset; time is the length that each Act starts, 1 s by default and 20 s for
        // JumpAttack.
        ability.button.gameObject.AddComponent<ButtonCoolDown>().time = coolDown;
        return ability;
    }

    /// <summary>
    /// A 1 x 1 x 1.5 box with a Rigidbody, on side 1 rather than the default 0, with the given
    /// maximum health, a move speed of 1 and an attack.
    /// </summary>
    public static Bot NewBot(string name, Vector3 position, float yaw, float health)
    {
        var bot = Box<Bot>(name, position, new Vector3(1f, 1f, 1.5f), false);
        // Yaw turns the bot about the vertical axis; 180 makes its forward point along -z.
        bot.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        bot.gameObject.AddComponent<Rigidbody>();
        bot.side = 1;
        bot.gameObject.AddComponent<Health>().maxValue = health;
        bot.gameObject.AddComponent<MoveAbility>().moveSpeed = 1f;
        bot.gameObject.AddComponent<AttackAbility>();
        return bot;
    }

    static Player BuildPlayer()
    {
        // The player stands at the origin in a 1 x 1 x 2 box with a Rigidbody.
        var player = Box<Player>("Player", Vector3.zero, new Vector3(1f, 1f, 2f), false);
        var go = player.gameObject;
        go.AddComponent<Rigidbody>();
        // One trigger child shared by jump attack, grab, eat, predator, sleep and sink: with its
        // raised centre it spans local x -1.5 to 1.5, y -0.5 to 1.5 and z -0.5 to 3.5, ahead of
        // the player.
        var reach = Box<PlayerTriggerCollider>("Reach", new Vector3(0f, -0.5f, 1.5f), new Vector3(3f, 2f, 4f), true, go.transform);
        // Off, as on an animal that can be resurrected.
        go.AddComponent<Health>().triggerColliderOnDeath = false;
        go.AddComponent<Endurance>();
        go.AddComponent<Satiety>().regeneration = -0.5f;
        go.AddComponent<RegenerationAbility>().perLevelRegenerationSpeed = new[] { 0.5f, 1f, 1.5f };
        go.AddComponent<MoveAbility>();
        var sprint = go.AddComponent<SprintAbility>();
        // Held down it sprints, let go it stops: here each click switches.
        sprint.button = NewButton("Sprint", controls, () => (sprint.active ? (UnityAction)sprint.Disable : sprint.Enable)());
        sprint.perLevelSpeedMultipliers = new[] { 1.5f, 1.75f, 2f };
        var longJump = go.AddComponent<LongJumpAbility>();
        // LongJump uses its own jumpButton field rather than Ability<T>, so its button has no
        // ButtonCoolDown and its listener is wired here.
        longJump.jumpButton = NewButton("LongJump", controls, longJump.Act);
        Ability<JumpAbility>(go, "Jump").perLevelMultiplier = new[] { 1f, 1.2f, 1.4f };
        Ability<AttackAbility>(go, "Attack");
        // JumpAttack's button cooldown is 20 s; its enemy health bar sits under Controls and
        // starts hidden.
        var jumpAttack = Ability<JumpAttackAbility>(go, "JumpAttack", 20f);
        jumpAttack.triggerCollider = reach;
        jumpAttack.enemyHealthBar = Obj("EnemyHealth", controls).AddComponent<StatBar>();
        jumpAttack.enemyHealthBar.bar = jumpAttack.enemyHealthBar.gameObject.AddComponent<Image>();
        jumpAttack.enemyHealthBar.gameObject.SetActive(false);
        var hunt = Ability<HuntAbility>(go, "Hunt");
        // A mask of -1 has every bit set, so it covers every layer; the same holds for the grab's
        // release mask.
        hunt.enemyMask = -1;
        hunt.huntRadius = 4f;
        hunt.ignoredTags = new List<string>();
        var grab = Ability<GrabAbility>(go, "Grab");
        grab.triggerCollider = reach;
        grab.mouth = Obj("Mouth", go.transform, new Vector3(0f, 0.6f, 1.1f)).transform;
        grab.releaseRaycastMask = -1;
        grab.buttonImage = grab.button.GetComponent<Image>();
        grab.grabSprite = new Sprite { name = "grab" };
        grab.releaseSprite = new Sprite { name = "release" };
        // Jump attack is the only ability listed for the grab to deactivate.
        grab.abilitiesToDeactivate = new List<Ability> { jumpAttack };
        Ability<EatAbility>(go, "Eat").trigger = reach;
        go.AddComponent<PredatorAbility>().triggerCollider = reach;
        var sleep = Ability<SleepAbility>(go, "Sleep");
        sleep.triggerCollider = reach;
        sleep.sleepSprite = new Sprite { name = "sleep" };
        go.AddComponent<Sleepinness>().regeneration = -0.2f;
        go.AddComponent<SplashBloodAbility>();
        var rotateCam = go.AddComponent<RotateCamAbility>();
        rotateCam.camRigX = Obj("CamRigX", go.transform).transform;
        rotateCam.camRigY = Obj("CamRigY", rotateCam.camRigX).transform;
        var sink = go.AddComponent<SinkAbility>();
        sink.animalsNames = new[] { "WOLF" };
        sink.trigger = reach;
        sink.sinkDelay = 2f;
        return player;
    }

    public static void BuildGame()
    {
        // Built without Box, so the collider stays centred: at y -0.5 with height 1 its top is
        // exactly y 0, where the other boxes stand.
        Obj("Ground", null, new Vector3(0f, -0.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        // A trigger on the Water layer and tag, 10 x 10, centred at z -15 behind the player.
        var water = Box<Transform>("Water", new Vector3(0f, -0.5f, -15f), new Vector3(10f, 1f, 10f), true);
        water.gameObject.layer = LayerMask.NameToLayer("Water");
        water.gameObject.tag = "water";
        Box<Home>("Home", new Vector3(-8f, 0f, 0f), new Vector3(3f, 2f, 3f), true);
        // At (1, 0, 1.5) the apple falls inside the player's reach box (x up to 1.5, z from -0.5
        // to 3.5), so it can be eaten without moving.
        var apple = Box<Food>("Apple", new Vector3(1f, 0f, 1.5f), new Vector3(0.3f, 0.3f, 0.3f), false);
        apple.size = 0.3f;
        apple.healthRestore = 10f;
        apple.satietyRestore = 25f;
        var prefabs = Obj("GamePrefabs").AddComponent<GamePrefabs>();
        prefabs.bloodParticles = new[] { Obj("Blood", prefabs.transform) };
        prefabs.bloodParticles[0].AddComponent<ParticleSystem>();
        prefabs.bloodParticles[0].SetActive(false);

        // BuildUI before BuildPlayer so controls points at this scene's Controls object.
        var ui = BuildUI();
        Obj("ControlsPanel", ui.transform).AddComponent<ControlsPanel>();
        BuildPlayer();
        // Facing along -z at yaw 180 and with a forward move direction, the deer walks from z 9
        // towards the player at 1 unit per second.
        NewBot("Deer", new Vector3(0f, 0f, 9f), 180f, 50f).GetComponent<MoveAbility>().moveDirection = Vector3.forward;
        NewBot("Boar", new Vector3(20f, 0f, 20f), 0f, 80f);
        var mission = Obj("Mission").AddComponent<Mission>();
        // Two kill tasks, each needing one kill, rewarding 150 and 200.
        mission.tasks = new List<Mission.Task>
        {
            new Mission.Task { type = Mission.TaskType.Kill, neededProgress = 1, reward = 150 },
            new Mission.Task { type = Mission.TaskType.Kill, neededProgress = 1, reward = 200 }
        };
        mission.gameObject.AddComponent<MissionManager>();
        Obj("Records").AddComponent<RecordsCounter>();
        Obj("Cloud").AddComponent<CloudHelper>();
        var cheats = Obj("Cheats").AddComponent<Cheats>();
        // The cheat GUI starts hidden; its three buttons get no listeners here.
        cheats.cheatGUI = Obj("CheatGUI", cheats.transform).AddComponent<LANRIDORCheatGUI>();
        cheats.cheatGUI.winLevelButton = NewButton("CheatWin", cheats.cheatGUI.transform);
        cheats.cheatGUI.addMoneyButton = NewButton("CheatMoney", cheats.cheatGUI.transform);
        cheats.cheatGUI.clearPrefsButton = NewButton("CheatClear", cheats.cheatGUI.transform);
        cheats.cheatGUI.gameObject.SetActive(false);

        Transform canvas;
        // Built after every other object of the scene, with its cameras and panels below.
        var gm = BuildGameManager(out canvas);
        gm.cameraMain = Obj("MainCamera").AddComponent<Camera>();
        gm.otherCamera = Obj("UICamera").AddComponent<Camera>();
        // The UI camera and the background image start inactive.
        gm.otherCamera.gameObject.SetActive(false);
        gm.backgroundCamImage = Obj("Background", canvas).AddComponent<RawImage>();
        gm.backgroundCamImage.gameObject.SetActive(false);
        var game = Obj("GamePanel", canvas);
        NewButton("Pause", game.transform, () => gm.ButtonPause(true));
        NewButton("ShopOpen", game.transform, () => gm.ButtonShop(true));
        NewButton("MapOpen", game.transform, () => gm.ButtonMap(true));
        var pause = Obj("PausePanel", canvas);
        NewButton("Resume", pause.transform, () => gm.ButtonPause(false));
        // Restart and MainMenu repeat on the lose panel under the same names.
        NewButton("Restart", pause.transform, () => gm.ButtonRestart());
        NewButton("MainMenu", pause.transform, () => gm.ButtonMainMenu());
        var shopPanel = Obj("ShopPanel", canvas);
        var shop = shopPanel.AddComponent<ShopController>();
        // Items name their ability by type name as a string, with two prices each, and their
        // buttons and level texts sit on the shop panel.
        shop.items = new List<ShopController.Item>
        {
            new ShopController.Item { ability = "SprintAbility", prices = new[] { 100, 200 }, button = NewButton("BuySprint", shopPanel.transform), levelText = NewText("SprintLevel", shopPanel.transform) },
            new ShopController.Item { ability = "HuntAbility", prices = new[] { 150, 300 }, button = NewButton("BuyHunt", shopPanel.transform), levelText = NewText("HuntLevel", shopPanel.transform) }
        };
        NewButton("ShopClose", shopPanel.transform, () => gm.ButtonShop(false));
        var win = Obj("WinPanel", canvas);
        gm.starsEnabled = new GameObject[3];
        gm.starsDisabled = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            gm.starsEnabled[i] = Obj("Star" + i, win.transform);
            gm.starsDisabled[i] = Obj("NoStar" + i, win.transform);
        }
        NewButton("NextLevel", win.transform, gm.ButtonNextLevel);
        var lose = Obj("LosePanel", canvas);
        NewButton("Restart", lose.transform, () => gm.ButtonRestart());
        NewButton("MainMenu", lose.transform, () => gm.ButtonMainMenu());
        var map = Obj("MapPanel", canvas);
        var legend = Obj("MapLegend").AddComponent<MapLegendController>();
        legend.legend = Obj("Legend", map.transform);
        legend.legend.SetActive(false);
        NewButton("MapClose", map.transform, () => gm.ButtonMap(false));
        var tutorial = Obj("TutorialPanel", canvas);
        NewButton("TutorialExit", tutorial.transform, gm.ExitTutorial);
        // Seven panels, one per state; Shop and Map are the two with useMainCam false.
        gm.panels.Add(Panel(GameManager.GameState.Game, game));
        gm.panels.Add(Panel(GameManager.GameState.Pause, pause));
        gm.panels.Add(Panel(GameManager.GameState.Shop, shopPanel, false));
        gm.panels.Add(Panel(GameManager.GameState.Win, win));
        gm.panels.Add(Panel(GameManager.GameState.Lose, lose));
        gm.panels.Add(Panel(GameManager.GameState.Map, map, false));
        gm.panels.Add(Panel(GameManager.GameState.Tutorial, tutorial));
    }
}
