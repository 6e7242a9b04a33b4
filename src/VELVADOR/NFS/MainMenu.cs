/*
 * Runs the main menu. Awake loads the two databases from Resources when they are not assigned,
 * unlocks the first level, records the buttons' starting color and loads saved progress.
 * SwitchPanel hides every panel and resets every button color, then shows one panel and colors its
 * button red. EnableLevelSelect and DisableAllLevelSelects toggle the LevelSelect objects and
 * track the map state. PlayLevel checks the chosen race data before LoadLevel shows the loading
 * object and loads the scene after a delay. QuitGame saves progress first and quits one second
 * later.
 */
using UnityEngine;
using TorviMex.Core;
using TorviMex.Racing;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
    public class MainMenu : MonoBehaviour
    {
        /// <summary>
        /// EnableLevelSelect sets ChooseTrack and DisableAllLevelSelects sets None; ChooseCar is
        /// not set anywhere in this class.
        /// </summary>
        public enum MapState
        {
            None,
            ChooseTrack,
            ChooseCar,
        }

        /// <summary>
        /// Only stored in CurrentPanel here; DisableAllPanels also uses the MAP, GARAGE and STORE
        /// values as Panels indices.
        /// </summary>
        public enum PanelType
        {
            MAP = 0,
            GARAGE = 1,
            STORE = 2,
            OPTIONS = 3,
            QUIT = 4,

        }

        /// <summary>
        /// SwitchPanel switches on these constants and uses them as indices into Panels and btns,
        /// so SwitchPanel(4) sets CurrentPanel to OPTIONS and shows Panels[4], while SwitchPanel(3)
        /// sets QUIT and shows Panels[3].
        /// </summary>
        public const int MAPINDEX = 0;
        public const int GARAGEINDEX = 1;
        public const int STOREINDEX = 2;
        public const int OPTIONSINDEX = 4;
        public const int QUITINDEX = 3;
        public MonetizationDatabase MonetizationDatabase;
        public RaceGameDatabase Database;
        public ShowAd ShowAd;

        /// <summary>
        /// Optional object that is activated while LoadLevel waits to load the scene.
        /// </summary>
        public GameObject Loading;
        public float LoadingWaitTime = 1f;


        public PanelType CurrentPanel;

        public MapState CurrentMapState;
        public BasePanel[] Panels;


        public LevelSelect[] LevelSelects;


        public GameObject BtnsParent;
        public GameObject BackButtonGO;
        private bool backButtonState = true;
        //-------------------
        // GARAGE INFORMATION 
        //-------------------

        public GaragePanel garagePanel;
      
        /// <summary>
        /// Static, so it keeps its value when the menu scene is loaded again, and SessionsStarted
        /// is increased only on the first Awake.
        /// </summary>
        private static bool NewSession = false;


        //-------------
        // MAIN MENU LINKS
        //-------------

    

        private string moreGamesUrl = string.Empty;


        /// <summary>
        /// Button images in the same order as Panels; their first entry's color is used as the
        /// color for buttons that are not selected.
        /// </summary>
        public Image[] btns;
        private Color beginColor;

        /// <summary>
        /// Database must be set before UnlockFirstLevel and LoadAllProgress, and beginColor must be
        /// read before Start's SwitchPanel resets the button colors.
        /// </summary>
        void Awake()
        {
            if (Database == null)
            {
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;
            }

            if (MonetizationDatabase == null)
            {
                MonetizationDatabase = Resources.Load("MonetizationDatabase") as MonetizationDatabase;
            }
            Database.UnlockFirstLevel();
            GetAllPanelButtons();
            LoadAllProgress();
            moreGamesUrl = MonetizationDatabase.GetMoreGamesLink();

            // Only count new Session
            if (!NewSession)
            {
                NewSession = true;
                RatingScript.SessionsStarted++;
            }
        }

        /// <summary>
        /// Loads the saved progress config and car data into the database.
        /// </summary>
        void LoadAllProgress()
        {
            if (Database == null)
            {
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;
            }
            Database.GameProgressConfig.Load();
            Database.Cars.Load();
        }

        /// <summary>
        /// The event is static, so the handler is removed in OnDisable to stop a disabled or
        /// destroyed menu from still receiving calls.
        /// </summary>
        void OnEnable()
        {
            GameProgress.OnLevelUnlocked += GameProgress_OnLevelUnlocked;
        }

        void OnDisable()
        {
            GameProgress.OnLevelUnlocked -= GameProgress_OnLevelUnlocked;
        }

        /// <summary>
        /// Every LevelSelect refreshes itself when any level is unlocked; the level argument is not
        /// used.
        /// </summary>
        private void GameProgress_OnLevelUnlocked(RaceLevelConfig level)
        {
            if (LevelSelects == null || LevelSelects.Length <= 0)
            {
                return;
            }

            foreach (LevelSelect item in LevelSelects)
            {
                item.UpdateInformationOfLevels();
            }
        }

        void Start()
        {
            SwitchPanel((int)MainMenu.PanelType.MAP);
            ShowAd.ShowAdMethod();

        }

        /// <summary>
        /// An index with no case falls back to the map, so SwitchPanel(7) acts like SwitchPanel(0).
        /// The map case leaves the level selects as they are, while every other case hides them.
        /// </summary>
        public void SwitchPanel(int index)
        {
            switch (index)
            {
                case MainMenu.MAPINDEX:
                    CurrentPanel = MainMenu.PanelType.MAP;
                    // DisableAllPanels resets all button colors, so ChangeBtnColor must run after
                    // it or its red would be overwritten.
                    DisableAllPanels();
                    Panels[MainMenu.MAPINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.MAPINDEX);
                    break;

                case MainMenu.GARAGEINDEX:
                    CurrentPanel = MainMenu.PanelType.GARAGE;
                    DisableAllLevelSelects();
                    DisableAllPanels();
                    Panels[MainMenu.GARAGEINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.GARAGEINDEX);
                    break;

                case MainMenu.STOREINDEX:
                    CurrentPanel = MainMenu.PanelType.STORE;
                    DisableAllLevelSelects();
                    DisableAllPanels();
                    Panels[MainMenu.STOREINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.STOREINDEX);                 
                    break;

                case MainMenu.OPTIONSINDEX:
                    CurrentPanel = MainMenu.PanelType.OPTIONS;
                    DisableAllLevelSelects();
                    DisableAllPanels();
                    Panels[MainMenu.OPTIONSINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.OPTIONSINDEX);
                    break;

                case MainMenu.QUITINDEX:
                    CurrentPanel = MainMenu.PanelType.QUIT;

                    DisableAllLevelSelects();
                    DisableAllPanels();
                    Panels[MainMenu.QUITINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.QUITINDEX);
                    break;

                default:
                    CurrentPanel = MainMenu.PanelType.MAP;
                    DisableAllPanels();
                    Panels[MainMenu.MAPINDEX].ShowPanel();
                    ChangeBtnColor(MainMenu.MAPINDEX);
                    break;

            }
        }

        /// <summary>
        /// An empty link from the monetization database makes this button do nothing.
        /// </summary>
        public void MoreGames()
        {
            if (moreGamesUrl == string.Empty)
            {
                return;
            }
            Application.OpenURL(moreGamesUrl);
        }

        #region Panels
        /// <summary>
        /// Hides five slots, so Panels needs at least five entries or this throws an
        /// IndexOutOfRangeException.
        /// </summary>
        void DisableAllPanels()
        {
            Panels[(int)MainMenu.PanelType.MAP].HidePanel();
            Panels[(int)MainMenu.PanelType.GARAGE].HidePanel();
            Panels[(int)MainMenu.PanelType.STORE].HidePanel();
            Panels[MainMenu.QUITINDEX].HidePanel();
            Panels[MainMenu.OPTIONSINDEX].HidePanel();

            ChangeAllBtnsColor();
        }
        #endregion

        #region Colors

        /// <summary>
        /// An index outside btns is ignored, so a panel can exist without a matching button.
        /// </summary>
        void ChangeBtnColor(int index)
        {
            if (btns == null || btns.Length < 0 || index < 0 || index >= btns.Length)
            {
                return;
            }

            btns[index].color = Color.red;
        }

        void ChangeAllBtnsColor()
        {
            if (btns == null || btns.Length <= 0)
            {
                return;
            }

            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].color = beginColor;
            }
        }
        #endregion

        #region LevelSelectHandling
        /// <summary>
        /// Deactivates every level select and resets the map state to None.
        /// </summary>
        public void DisableAllLevelSelects()
        {
            if (LevelSelects == null || LevelSelects.Length <= 0)
            {
                return;
            }

            for (int i = 0; i < LevelSelects.Length; i++)
            {
                LevelSelects[i].gameObject.SetActive(false);
            }
            CurrentMapState = MainMenu.MapState.None;
        }

        /// <summary>
        /// Shows each LevelSelect whose ID equals current and hides the rest; if no ID matches, all
        /// are hidden but the state still becomes ChooseTrack.
        /// </summary>
        public void EnableLevelSelect(int current)
        {
            Debug.Log("EnableLevelSelect - Current: " + current);
            if (LevelSelects == null || LevelSelects.Length <= 0)
            {
                return;
            }
            Debug.Log("LevelSelect is not null and has more then 0 items");
            for (int i = 0; i < LevelSelects.Length; i++)
            {
                Debug.Log("i: " + i);
                if (LevelSelects[i].ID == current)
                {
                    Debug.Log("ENABLED - i: " + i + " ID: " + LevelSelects[i].ID + " Current: " + current);
                    LevelSelects[i].gameObject.SetActive(true);
                }
                else
                {
                    Debug.Log("DISABLED: i: " + i + " ID: " + LevelSelects[i].ID + " Current: " + current);
                    LevelSelects[i].gameObject.SetActive(false);
                }
            }
            CurrentMapState = MainMenu.MapState.ChooseTrack;
        }


        #endregion

        /// <summary>
        /// With no buttons, beginColor keeps the default Color value, which is transparent black.
        /// </summary>
        void GetAllPanelButtons()
        {
            if (btns != null && btns.Length > 0)
            {
                beginColor = btns[0].color;
            }
        }

        #region PlayerPrefs
        /// <summary>
        /// DelayedQuit is called by its name as a string, so renaming it breaks quitting without a
        /// compile error.
        /// </summary>
        public void QuitGame()
        {
            SaveGame();
            Invoke("DelayedQuit", 1f);
        }

        /// <summary>
        /// PlayerPrefs.Save writes pending values to disk after the database and cars have written
        /// theirs.
        /// </summary>
        void SaveGame()
        {
            Database.SaveGameProgress();
            Database.Cars.Save();
            PlayerPrefs.Save();
        }

        void DelayedQuit()
        {
            Application.Quit();
        }
        #endregion

        /// <summary>
        /// The level loads only when the stored car is the garage's current car and the scene,
        /// level config and player prefab are all set. A missing scene or level sends the player
        /// back to the map. Any other failed check, such as a different car, does nothing.
        /// </summary>
        public void PlayLevel()
        {          
            // Check if all information is not empty
            if (Database.RaceInformation.CurrentCarConfig == garagePanel.CurrentCar
                && Database.RaceInformation.SceneName != string.Empty
                && Database.RaceInformation.LevelConfig != null
                && Database.RaceInformation.PlayerPrefab != null)
            {
                LoadLevel();
            }
            // If no Track is selected go back to Map
            else if (Database.RaceInformation.SceneName == string.Empty || Database.RaceInformation.LevelConfig == null)
            { 
                SwitchPanel(MainMenu.MAPINDEX);
            }
        }

        /// <summary>
        /// Load is called after LoadingWaitTime seconds (1 by default) so the loading object can
        /// show first.
        /// </summary>
        public void LoadLevel()
        {
            if (Loading != null)
            {
                Loading.SetActive(true);
            }

            Invoke("Load", LoadingWaitTime);          
        }

        /// <summary>
        /// An empty scene name leaves the loading object visible and loads nothing.
        /// </summary>
        void Load()
        {
            if (Database.RaceInformation.SceneName == string.Empty)
            {
                return;
            }

            Application.LoadLevel(Database.RaceInformation.SceneName);
        }
    }
}
