/*
 * Runs one scene's screen flow and the player's money. Button handlers set Time.timeScale, send
 * analytics and ad calls, and then call SetGameState. SetGameState turns on the objects of each
 * Panel whose state and interface type match, sets currentPanel, swaps cameras and starts that
 * panel's music. Awake uses the scene name to choose menu or game music and mode, and loads the
 * saved money. It then waits for the ads loader, or calls Init at once when there is none, and
 * Init picks the starting state. The money in scores is copied to the save cell, PlayerPrefs
 * "scores" and the UI, and level progress is kept in PlayerPrefs keys shared with LevelButton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LANRIDOR
{
    public class GameManager : MonoBehaviour
    {

        #region Singleton
        /// <summary>
        /// Cached scene instance; the getter fills it lazily with FindObjectOfType, and while no
        /// GameManager exists it returns null and searches again on every access.
        /// </summary>
        private static GameManager instance;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Supplies music clips, cloud id, licenses text and the isAngryAnimal flag that this class
        /// reads.
        /// </summary>
        public GameManagerSettings settings;

        /// <summary>
        /// Replaced in Awake by the lowercased active scene name; CompleteMission compares against
        /// it.
        /// </summary>
        string sceneName = "menu";

        #region StaticMembers

        private static string balanceSheet;

        /// <summary>
        /// Resolved once and then cached in a static: LANRIDORCloud.currentBookId is preferred,
        /// with settings.cloudId as the fallback. After the first non-null value, later changes to
        /// currentBookId are not picked up.
        /// </summary>
        public static string balanceSheetId
        {
            get
            {
                if (balanceSheet == null)
                {
                    if (LANRIDORCloud.currentBookId != null)
                    {
                        balanceSheet = LANRIDORCloud.currentBookId;
                    }
                    if (balanceSheet == null)
                    {
                        balanceSheet = Instance.settings.cloudId;
                    }
                }
                return balanceSheet;
            }
        }
        #endregion

        /// <summary>
        /// Set in Awake: false in the scene named "game", true in every other scene.
        /// </summary>
        public static bool inMenu
        {
            get; private set;
        }
        public GameState state;
        public enum GameState { Game, Pause, Shop, Win, Lose, Map, Tutorial, Menu, SelectMode, SelectOnline };

        /// <summary>
        /// One entry per UI screen. Several entries may share a state and differ by interfaceType,
        /// and SetGameState activates only those that fit the current interface.
        /// </summary>
        [System.Serializable]
        public class Panel
        {
            /// <summary>
            /// Written by OnValidate from state; LoadSceneWhithAds finds the "Lose" panel by this
            /// name.
            /// </summary>
            [HideInInspector]
            public string name;
            public GameState state;
            public GameObject[] gameObjects;
            public InterfaceTypes interfaceType;
            public Vector2 initialSize;
            /// <summary>
            /// Index into music used by SetGameState; Awake assigns only element 0, so the index
            /// must be within the music array's length.
            /// </summary>
            public int targetMusicIndex;
            /// <summary>
            /// SetCanvasBackground uses this to choose between the main camera and the snapshot
            /// background.
            /// </summary>
            public bool useMainCam = true;

        }
        public List<Panel> panels;
        /// <summary>
        /// Last panel matched by SetGameState; it stays null until the first call, which is why the
        /// first call skips the background swap.
        /// </summary>
        protected Panel currentPanel;

        [Header("Game Parameters")]
        [SerializeField]
        private bool isAngryAnimal;

        /// <summary>
        /// Reads settings.isAngryAnimal, the value SetAngryAnimal writes.
        /// </summary>
        public bool IsAngryAnimal
        {
            get
            {
                return settings.isAngryAnimal;
            }
        }
        public AudioClip[] music;

        /// <summary>
        /// Set to 0 in Awake. Win adds it to the money and turns it into stars; on Lose,
        /// CalculateRecords sets it in angry-animal mode.
        /// </summary>
        public int ScoresOnCurrentLevel;

        /// <summary>
        /// Money balance loaded from the save cell in Awake; Buy and AddMoney keep the save cell,
        /// PlayerPrefs "scores" and the UI in step with it.
        /// </summary>
        public int scores; // количество очков
        public int crystals;
        public int xp;

        [Header("GUI")]
        public GameObject[] starsEnabled;
        public GameObject[] starsDisabled;
        public GameObject noMoneyPanel;
        public GameObject loadingPanel;

        public Text infoText;
        /// <summary>
        /// Kept so that ShowInfo can stop a fade still running before it starts a new one.
        /// </summary>
        private Coroutine infoCoroutine;

        public Text textScores; // текущий уровень очков

        [Header("Main Camera")]
        public Camera cameraMain;

        public Camera otherCamera;
        public RawImage backgroundCamImage;
        /// <summary>
        /// Created in Awake at screen size with a 16-bit depth buffer and destroyed in OnDestroy;
        /// it does not follow later changes of screen size.
        /// </summary>
        internal RenderTexture mainScreenRenderTexture;

        /// <summary>
        /// Snapshot made by RTImage; the previous one is destroyed before it is replaced, and again
        /// in OnDestroy.
        /// </summary>
        internal Texture2D tempTexture2D;


        public Transform mapMarksContainer;
        /// <summary>
        /// True in the game scene while the "tutorialShown" pref is 0, which is also GetInt's
        /// default when the key is missing.
        /// </summary>
        bool tutorial;


        public int paidVersionStartMoney
        {
            get
            {
                return settings.amazonStartMoney;
            }
        }

        public Text levelReward;
        [HideInInspector] public ShopController shopController;

        public InterfaceChanger interfaceChanger;

        [HideInInspector]
        public bool isAlternativeUI;

        private int garbageCollectorHelper;

        /// <summary>
        /// Unity calls this in the editor when values change; naming each panel after its state
        /// keeps the inspector readable and makes the "Lose" name lookup work.
        /// </summary>
        void OnValidate()
        {
            if (panels != null)
            {
                foreach (var item in panels)
                {
                    item.name = item.state.ToString();
                }
            }
        }

        public void OpenGameURL(string sURL)
        {
            Application.OpenURL(sURL);
        }

        /// <summary>
        /// Resets mission progress if a MissionManager exists, and the player's MakeChildAbility if
        /// present; Player.Instance must exist.
        /// </summary>
        public void ResetProgress()
        {
            if (MissionManager.Instance != null)
            {
                MissionManager.Instance.Restart();
            }
            var ability = Player.Instance.GetAbility<MakeChildAbility>();
            if (ability != null)
            {
                ability.Restart();
            }
        }

        /// <summary>
        /// Moves to the first later panel whose state differs from the current one, skipping
        /// neighbouring variants of the same state. Example: for [Menu, SelectMode, SelectMode,
        /// SelectOnline] with the current panel at index 1, index 2 is skipped and SelectOnline is
        /// chosen.
        /// </summary>
        public void ButtonNextPanel()
        {
            int indexAktivePanel = panels.IndexOf(currentPanel);
            int i = indexAktivePanel;
            while (++i < panels.Count)
            {
                if (panels[indexAktivePanel].state != panels[i].state)
                {
                    SetGameState(panels[i].state);
                    return;
                }
            }

            // No later state exists: outside the game scene, show the loading panel and load it;
            // inside the game scene, nothing happens.
            if (!SceneManager.GetActiveScene().name.Equals("game"))
            {
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("game");
            }
        }

        // переход в предыдущую панель
        public void ButtonPrevPanel()
        {
            // Mirror of ButtonNextPanel going backwards; it stops at index 0 and never changes
            // scene.
            int indexAktivePanel = panels.IndexOf(currentPanel);

            int i = indexAktivePanel;
            while (--i >= 0)
            {
                if (panels[indexAktivePanel].state != panels[i].state)
                {
                    SetGameState(panels[i].state);
                    break;
                }
            }
        }

        // рестарт уровня
        public void ButtonRestart(string window = "PW")
        {
            // The window argument, "PW" by default, only tags the analytics event name.
            LANRIDORFlurry.Instance.pSetEventStr("Tap Replay " + window);
			ResetProgress();
            // Pause, shop and lose screens set timeScale to 0, and the value carries over a scene
            // load, so it is restored first.
            Time.timeScale = 1;
            if (state == GameState.Lose)
            {
                StartCoroutine(LoadSceneWhithAds("game", 1f, null));
            }
            else
            {
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("game");
            }
        }

        /// <summary>
        /// Hides the Lose panel's objects, shows the loading panel, optionally shows an ad, and
        /// holds interval ads for the delay so that none starts during the wait. WaitForSeconds
        /// counts scaled time, so callers set Time.timeScale to 1 before starting this; at 0 the
        /// load would never happen.
        /// </summary>
        IEnumerator LoadSceneWhithAds(string sceneName, float delay = 1.5f, string adsEvent = null)
        {
            foreach (var p in panels)
            {
                if (p.name.Equals("Lose"))
                    foreach (var o in p.gameObjects)
                    {
                        o.SetActive(false);
                    }
            }
            loadingPanel.SetActive(true);
            if (adsEvent != null)
            {
                GBNHZshow.Instance.Show(adsEvent);
            }
            GBNHZshow.Instance.HoldIntervalAdsForSeconds(delay);
            yield return new WaitForSeconds(delay);
            SceneManager.LoadScene(sceneName);
        }

        // Загрузка следующего уровня
        public void ButtonNextLevel()
        {
            Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1).ToString() +
           " загружен</b></color>");

            Time.timeScale = 1;
            // Advances levelCurrent only while it is below levelMax, so on the last level the same
            // level is reloaded.
            if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
                PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
            SceneManager.LoadScene("game");      
        }

        // переход в главное меню
        public void ButtonMainMenu(string window = "PW")
        {
            LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu " + window);
            Time.timeScale = 1;
            if (state == GameState.Lose)
            {
                StartCoroutine(LoadSceneWhithAds("menu", 1f, null));

            }
            else {
                SceneManager.LoadScene("menu");
            }
        }
        //Нажатие кнопки паузы
        public void ButtonPause(bool pauseOn)
        {
            if (pauseOn)
            {
                // Stopping scaled time freezes gameplay while the pause panel is open; the ads
                // timer is stamped before the pause ad is requested.
                Time.timeScale = 0;
                SetGameState(GameState.Pause);
                if (AdsControl.Instance)
                {
                    AdsControl.Instance.SetLastTime();
                }
                GBNHZshow.Instance.Show("pause");
            }
            else
            {
                Time.timeScale = 1;
                LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
                SetGameState(GameState.Game);
            }
        }
        //Нажатие кнопки магазина
        public void ButtonShop(bool shopOn)
        {
            if (shopOn)
            {
                Time.timeScale = 0;
                if (AdsControl.Instance)
                {
                    AdsControl.Instance.SetLastTime();
                }
                GBNHZshow.Instance.Show("Shop");
                // Called after the ad request; SetGameState, on entering Shop, pauses interval ads
                // in the game scene.
                SetGameState(GameState.Shop);
            }
            else
            {
                Time.timeScale = 1;
                GBNHZshow.Instance.Show("Close Shop");
                SetGameState(GameState.Game);
            }
        }

        //Нажатие кнопки карты
        public void ButtonMap(bool mapOn)
        {
            if (mapOn)
            {
                // The map controller and the legend are opened before the state change activates
                // the map panel.
                UIController.Instance.mapController.OnOpen();
                Time.timeScale = 0;
                GBNHZshow.Instance.Show("entermap");
                if (MapLegendController.Instance)
                {
                    MapLegendController.Instance.OpenMap();
                }
                SetGameState(GameState.Map);
            }
            else
            {
                Time.timeScale = 1;
                SetGameState(GameState.Game);
            }
        }

        //Режим миссии
        public void ButtonSelectMode(bool missionMode)
        {
            LANRIDORFlurry.Instance.pSetEventStr("Start Mode " + (missionMode == false ? "Free Play" : "Missions"));
            // Stores 1 for missions and 0 for free play, then moves on to the next panel state.
            PlayerPrefs.SetInt("MissionsMode", missionMode == false ? 0 : 1);
            ButtonNextPanel();
        }

        public void TapEnableCheats(bool left)
        {
            if (CoolTool.cheats && Cheats.Instance != null)
                Cheats.Instance.TapEnableCheats(left);
        }

        public void _FlurryEvent(string eventName)
        {
            LANRIDORFlurry.Instance.pSetEventStr(eventName);
        }

        public void Win()
        {
            // Money is granted only when a save cell exists. The best star count for levelCurrent
            // is only ever raised: with 2 stored and 1 earned, 2 stays.
            Time.timeScale = 0;
            int stars = 0;
            if (SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                AddMoney(ScoresOnCurrentLevel);
            }

            SetGameState(GameState.Win);
            stars = SetStars();
            if (PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString()) < stars)
                PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(), stars);
		}
		/// <summary>
		/// Thresholds: 300 or more gives 3, 200 to 299 gives 2, and anything lower gives 1, so a
		/// win always earns at least one star. Example: 250 gives 2, which shows enabled stars 0
		/// and 1 and the disabled star 2.
		/// </summary>
		private int  SetStars()
		{
            int stars = 0;
            if (ScoresOnCurrentLevel >= 300)
            {
                stars = 3;
            }
            else if(ScoresOnCurrentLevel >= 200)
            {
                stars = 2;
            }
            else
            {
                stars = 1;
            }
            for (int i = 0; i < stars; i++)
            {
                starsEnabled[i].SetActive(true);
                starsDisabled[i].SetActive(false);
            }
            for (int i = stars; i < 3; i++)
            {
                starsEnabled[i].SetActive(false);
                starsDisabled[i].SetActive(true);
            }
            return stars;
		}

        public void Lose()
        {
            Time.timeScale = 0;
            SetGameState(GameState.Lose);

            // Records and the run reward are computed only in angry-animal mode; the lose ad is
            // requested in every mode.
            if(IsAngryAnimal)
            {
                CalculateRecords();
            }

            GBNHZshow.Instance.Show("lose");
		}

        // moneys = meters * 0.5 + killedReward + spawnedAnimals * 2.5
        private void CalculateRecords()
        {
            RecordsCounter records = RecordsCounter.Instance;
            int metersReward = (int)(records.meters * 0.5f);
            int killedAnimalsRewad = (int)records.killedReward;
            int spawnedAnimalsReward = (int)(records.spawnedAnimals * 2.5f);

            ScoresOnCurrentLevel = metersReward + killedAnimalsRewad + spawnedAnimalsReward;

            UIController.Instance.ShowTotalRecords(
                (int)records.meters, 
                records.killedAnimals, 
                records.spawnedAnimals,
                ScoresOnCurrentLevel
             );

            AddMoney(ScoresOnCurrentLevel);

        }

        /// <summary>
        /// Order matters: interfaceChanger is resolved before isAlternativeUI is read, and music is
        /// made non-empty before music[0] is assigned. Music, ad flag and the mission cheat use a
        /// "contains game" test on the scene name, while menu mode and shop setup use an exact
        /// "game" match.
        /// </summary>
        void Awake()
        {
            if (interfaceChanger == null)
            {
                interfaceChanger = InterfaceChanger.Instance;
            }
            if (interfaceChanger != null)
            {
                isAlternativeUI = interfaceChanger.interfaceType == InterfaceTypes.Alternative;
            }

            if (music == null || music.Length == 0)
            {
                music = new AudioClip[1];
            }
            sceneName = SceneManager.GetActiveScene().name.ToLower();
            if (sceneName.Contains("game"))
            {
                GBNHZshow.Instance.SetGameSceneFlag(true);
                music[0] = settings.inGameMusic;
                // Subscribed only in game scenes; OnDestroy removes it in every scene, and in C#
                // removing a handler that was never added has no effect.
                LANRIDORCheatGUI.OnWinLevel += CompleteMission;
            }
            else
            {
                GBNHZshow.Instance.SetGameSceneFlag(false);
                music[0] = settings.inMenuMusic;
            }

            // With no "scores" pref yet, the saved money starts at 0 and is written to the save.
            if (PlayerPrefs.HasKey("scores") == false && SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                PlayerPrefs.SetInt("scores", 0);
                SaveManager.Instance.saveCell.MONEY = 0;
                SaveManager.Instance.SaveData();
            }

            if (balanceSheet == null && LANRIDORCloud.currentBookId != null)
            {
                balanceSheet = LANRIDORCloud.currentBookId;
            }

            SettingsManager.Instance.licensesText.text = settings.licensesText;
            if (sceneName.CompareTo("game") == 0 || sceneName.CompareTo("Game") == 0)
            {
                inMenu = false;
                tutorial = PlayerPrefs.GetInt("tutorialShown") == 0;

                if (ShopController.Instance)
                {
                    shopController = ShopController.Instance;
                }
                else
                {
                    shopController = GetComponentInChildren<ShopController>(true);
                }

                if (shopController)
                {
                    shopController.Initialize();
                }
            }
            else
            {
                inMenu = true;
            }

            // Money comes from the save cell when one exists and is 0 otherwise; the UI is updated
            // at once.
            ScoresOnCurrentLevel = 0;
            if (SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                scores = SaveManager.Instance.saveCell.MONEY;
            }
            else
            {
                scores = 0;
            }
            UIController.Instance.SetMoney(scores);

            mainScreenRenderTexture = new RenderTexture(Screen.width, Screen.height, 16);

            // The loading panel stays up until OnAdsLoaded runs Init. That happens through the
            // ads-init listener when a GBNHZinit object exists, and immediately otherwise.
            loadingPanel.SetActive(true);

            if (FindObjectOfType<GBNHZinit>() != null)
            {
                GBNHZinit.AddOnLoadListener(OnAdsLoaded);
            }
            else
            {
                OnAdsLoaded(true);
            }
            // The static cheat events keep references to this object, so OnDestroy removes them
            // again.
            LANRIDORCheatGUI.OnAddMoney += AddMoney;
            LANRIDORCheatGUI.OnClearPrefs += ClearPrefs;
        }

        void ClearPrefs()
        {
            SaveManager.Instance.ClearData();
            // Clears the saved data and then reloads the scene at build index 0.
            SceneManager.LoadSceneAsync(0);
        }

        void CompleteMission()
        {
            if (sceneName.CompareTo("game") == 0 || sceneName.CompareTo("Game") == 0)
            {
                if (Mission.Instance)
                {
                    // Pushes the current task forward by exactly its remaining amount. Example:
                    // neededProgress 10 and progress 4 sends 6, which completes the task.
                    Mission.Progress(Mission.Instance.tasks[Mission.Instance.currentTask].type, Mission.Instance.tasks[Mission.Instance.currentTask].neededProgress - Mission.Instance.tasks[Mission.Instance.currentTask].progress);
                }
            }
        }

        /// <summary>
        /// Cheat handler: adds a fixed 10000 to the money.
        /// </summary>
        void AddMoney()
        {
            AddMoney(10000);
        }

        public void GetReward()
        {
            // Type 0 and type 2 both grant money read through GBNHZinit.GetDelay("reward" + type)
            // and cast to int; type 2 also hides the no-money panel. Type 1 resurrects the player,
            // and any other value does nothing.
            switch (GBNHZshow.Instance.currentRewardType)
            {
                case 0:
                    {
                        LANRIDORFlurry.Instance.pSetEventStr("Earned Reward FreeMoney Shop");
                        AddMoney((int)GBNHZinit.GetDelay("reward" + GBNHZshow.Instance.currentRewardType, false));
                    }
                    break;
                case 1:
                    {
                        LANRIDORFlurry.Instance.pSetEventStr("Earn Ressurection");
                        Resurrect();
                    }
                    break;
                case 2:
                    {
                        LANRIDORFlurry.Instance.pSetEventStr("Earned Reward NoMoney Shop");
                        AddMoney((int)GBNHZinit.GetDelay("reward" + GBNHZshow.Instance.currentRewardType, false));
                        if (noMoneyPanel)
                        {
                            noMoneyPanel.SetActive(false);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The flag passed by the loader is not used; Init runs and the loading panel is hidden.
        /// </summary>
        void OnAdsLoaded(bool check)
        {
            Init();
            loadingPanel.SetActive(false);
        }

        void OnDestroy()
        {
            GBNHZinit.RemoveOnLoadListener(OnAdsLoaded);
            LANRIDORCheatGUI.OnAddMoney -= AddMoney;
            LANRIDORCheatGUI.OnClearPrefs -= ClearPrefs;
            LANRIDORCheatGUI.OnWinLevel -= CompleteMission;
            // Textures created in code are not released together with this component, so they are
            // destroyed here.
            Destroy(tempTexture2D);
            Destroy(mainScreenRenderTexture);
        }

        /// <summary>
        /// Loads cloud data and then picks the first state. Outside the game scene it is Menu. In
        /// the game scene it is Tutorial, with time frozen and "tutorialShown" set so it shows
        /// once, or else Game. Next, the shop controller is taken from the first Shop panel
        /// matching the interface type, falling back to any child ShopController.
        /// </summary>
        void Init()
        {
            if (CloudHelper.Instance != null)
            {
                CloudHelper.Instance.LoadData();
            }

            Scene currentlevel = SceneManager.GetActiveScene();

            if (!currentlevel.name.Equals("game"))
            {
                if (IsAngryAnimal)
                {
                    print("AngryAnimal, панель выбора режима удалена");
                    // Removing the SelectMode panels before the first SetGameState means
                    // ButtonNextPanel never stops on mode selection in this mode.
                    panels.RemoveAll(o => o.state == GameState.SelectMode);
                }

                SetGameState(GameState.Menu);
            }
            else if (tutorial)
            {
                Time.timeScale = 0;
                SetGameState(GameState.Tutorial);
                PlayerPrefs.SetInt("tutorialShown", 1);
            }
            else
            {
                SetGameState(GameState.Game);
            }

            bool found = false;
            if (interfaceChanger != null)
            {
                foreach (var panel in panels)
                {
                    if (panel.state == GameState.Shop && interfaceChanger.interfaceType == panel.interfaceType)
                    {
                        foreach (GameObject o in panel.gameObjects)
                        {
                            shopController = o.GetComponentInChildren<ShopController>(true);
                            if (shopController != null)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            if (!found)
            {
                shopController = GetComponentInChildren<ShopController>(true);
            }
        }

        public void ExitTutorial()
        {
            SetGameState(GameState.Game);
            Time.timeScale = 1;
        }

        public bool Buy(int price)
        {
            // A price equal to the balance is allowed and leaves 0. On failure nothing changes,
            // the no-money panel is shown and false is returned.
            if (scores >= price)
            {
                scores -= price;
                SaveManager.Instance.saveCell.MONEY = scores;
                PlayerPrefs.SetInt("scores", scores);
                UIController.Instance.SetMoney(scores);
                return true;
            }
            else
            {
                if (noMoneyPanel)
                {
                    noMoneyPanel.SetActive(true);
                }
                return false;
            }
        }

        /// <summary>
        /// A negative add lowers the balance by the same path; each call writes the save cell,
        /// saves, sets PlayerPrefs and refreshes the UI.
        /// </summary>
        public void AddMoney(int add)
        {
            scores += add;
            SaveManager.Instance.saveCell.MONEY = scores;
            SaveManager.Instance.SaveData();
            PlayerPrefs.SetInt("scores", scores);
            UIController.Instance.SetMoney(scores);
        }


        /// <summary>
        /// Temporarily makes the camera's target texture the active render texture, renders, and
        /// copies it to the CPU with ReadPixels and Apply. It then restores the previous active
        /// texture. cam.targetTexture must be set by the caller.
        /// </summary>
        Texture2D RTImage(Camera cam)
        {
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = cam.targetTexture;

            cam.Render();

            Texture2D image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
            image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
            image.Apply();
            RenderTexture.active = currentRT;
            return image;
        }

        public void SetGameState(GameState _state)
        {
            // The ad switches compare the incoming state with the old one, so this block must run
            // before state is overwritten. Entering Shop pauses interval ads; going from Shop to
            // Game restarts them.
            if (SceneManager.GetActiveScene().name.Equals("game"))
            {
                if (_state.Equals(GameState.Shop))
                {
                    GBNHZshow.Instance.PauseIntervalAd();
                    GBNHZshow.Instance.SetGameSceneFlag(false);
                }
                else if (state.Equals(GameState.Shop) && _state.Equals(GameState.Game))
                {
                    GBNHZshow.Instance.StartIntervalAd();
                    GBNHZshow.Instance.SetGameSceneFlag(true);
                }
            }

            state = _state;
            if (interfaceChanger == null)
            {
                interfaceChanger = InterfaceChanger.Instance;
            }

            // A panel is active only when its state matches and, if an interface changer is known,
            // its type is Any or the current type. Each match runs the background swap and music,
            // so with several matches the last one becomes currentPanel.
            foreach (var panel in panels)
            {
                bool isTargetPanel = panel.state == state;

                if (interfaceChanger != null)
                {
                    if (isTargetPanel)
                    {
                        isTargetPanel = panel.interfaceType == InterfaceTypes.Any ||
                                         panel.interfaceType == interfaceChanger.interfaceType;
                    }
                }

                foreach (var p in panel.gameObjects)
                {
                    if (p != null)
                    {
                        p.SetActive(isTargetPanel);
                    }
                }

                if (isTargetPanel)
                {

                    // SetCanvasBackground reads the old currentPanel, so it runs before
                    // currentPanel is replaced.
                    if (currentPanel != null)
                    {
                        SetCanvasBackground(panel);
                    }

                    currentPanel = panel;
                    SoundManager.PlayMusic(music[currentPanel.targetMusicIndex], 1f, true, true, 0.5f, 0.5f);
                }
            }
        }

        private void SetCanvasBackground(Panel panel)
        {
            if (cameraMain != null && otherCamera != null)
            {
                // Going from a main-camera panel to one without it, the main camera is rendered
                // once into the render texture, which then sits behind the UI as a frozen
                // backdrop. Example: Game to Pause takes the snapshot, then main camera off, other
                // camera and image on.
                if (currentPanel.useMainCam && !panel.useMainCam)
                {
                    cameraMain.targetTexture = mainScreenRenderTexture;
                    cameraMain.Render();
                    Destroy(tempTexture2D);
                    tempTexture2D = RTImage(cameraMain);
                    cameraMain.targetTexture = null;
                    backgroundCamImage.texture = mainScreenRenderTexture;
                }

                cameraMain.gameObject.SetActive(panel.useMainCam);
                otherCamera.gameObject.SetActive(!panel.useMainCam);
                backgroundCamImage.gameObject.SetActive(!panel.useMainCam);
            }
        }

        public void PaidResurrect()
        {
        }

        public void Resurrect()
        {
            // Returns to Game, restarts time and revives the player through the Health ability.
            SetGameState(GameState.Game);
            Time.timeScale = 1;
            var health = Player.Instance.GetAbility<Health>();
            health.Resurrect();
        }

        public void ShowInfo(string info)
        {
            // Stopping the earlier coroutine keeps two fades from writing the text colour at the
            // same time.
            if (infoCoroutine != null)
            {
                StopCoroutine(infoCoroutine);
            }
            infoCoroutine = StartCoroutine(ShowInfoCoroutine(info));
        }

        IEnumerator ShowInfoCoroutine(string info)
        {
            infoText.text = info;
            Color c = Color.white;
            infoText.color = c;
            // The 3 seconds are scaled time, so while timeScale is 0 the text stays fully visible.
            yield return new WaitForSeconds(3);

            float t = Time.realtimeSinceStartup;
            // The fade uses real time, so it also runs while paused. Alpha is 1 minus elapsed
            // seconds: after 0.25 s it is 0.75, and it ends at 0.
            while (t + 1 > Time.realtimeSinceStartup && c.a > 0)
            {
                c.a = t + 1 - Time.realtimeSinceStartup;
                infoText.color = c;
                yield return 0;
            }
            c.a = 0;
            infoText.color = c;
        }

        /// <summary>
        /// Writes the value that IsAngryAnimal reads; Init and Lose check it.
        /// </summary>
        public void SetAngryAnimal(bool isAngryAnimal)
        {
            settings.isAngryAnimal = isAngryAnimal;
        }
    }
}
