/*
 * Runs the main menu. Awake loads the race database from Resources if none is assigned, unlocks
 * the first level and loads progress and car data, counting a rating session once per run. While
 * enabled, the menu handles play-level events by playing a start sound and passing the database's
 * scene name to a loading screen. Quitting saves progress, cars and PlayerPrefs before exiting.
 */
using UnityEngine;
using TorviMex.Racing;
using WelbeVel.Events;
using VELVADOR.NFS;

namespace VELVADOR.UI
{
public class MainMenu : WelbeVel.UI.BaseMenu {

    /// <summary>
    /// Static, so it keeps its value when the menu reloads in the same run; only the first Awake
    /// increments SessionsStarted.
    /// </summary>
    private static bool NewSession = false;

    public LoadingPanel LoadingPanel;

    public RaceGameDatabase Database;
    public AudioSource StartLevelSound;
    public ShowAd ShowAd;
    public GameObject BlackScreen;

    public LoadingScreen LoadingScreen;

    public float LoadingWaitTime = 1f;

    void Awake()
    {
        if (Database == null)
        {
            // The calls below need an asset with this name in a Resources folder when the
            // inspector field is empty.
            Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
        }
        Database.UnlockFirstLevel();
        Database.GameProgressConfig.Load();
        Database.Cars.Load();

        // NEW SESSION (NOT A INTERNAL APPLICATION REFRESH)
        if (!NewSession)
        {
            NewSession = true;
            RatingScript.SessionsStarted++;
        }

        if (RatingScript.GetInstance() != null)
        {
            RatingScript.GetInstance().CheckIfCanAskForRate();
        }
    }

    void Start()
    {
        ShowBottomBar();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        EventSystem.Instance.AddListener<CustomActionEvent>(OnCustomActionEvent);
        EventSystem.Instance.AddListener<PlayLevelEvent>(OnPlayLevelEvent);

        if (LoadingScreen == null)
        {
            LoadingScreen = FindObjectOfType<LoadingScreen>();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // Mirrors the registrations in OnEnable, so a disabled menu no longer reacts to play-level
        // events.
        EventSystem.Instance.RemoveListener<CustomActionEvent>(OnCustomActionEvent);
        EventSystem.Instance.RemoveListener<PlayLevelEvent>(OnPlayLevelEvent);
    }

    private void ShowBottomBar()
    {
        CustomActionEvent action = new CustomActionEvent();
        action.ID = 1;

        MetaData data = new MetaData();
        data.StringType = AnimateBar.BottomBarName;

        action.Parameters = new MetaData[] { data };

        EventSystem.Instance.Raise(action);
    }



    private void OnCustomActionEvent(CustomActionEvent evt)
    {
    }

    private void OnPlayLevelEvent(PlayLevelEvent evt)
    {
        PlayLevel();
    }

    public void QuitGame()
    {
        SaveGame();
        // Quits one second after saving; Invoke finds DelayedQuit by its string name, so renaming
        // that method stops the quit.
        Invoke("DelayedQuit", 1.0f);

    }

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

    public void PlayLevel()
    {
        PlayStartLevelSound();

        LoadLevel();

    }


    void PlayStartLevelSound()
    {
        StartLevelSound.Play();
    }

    public void LoadLevel()
    {
        Load();
    }


    void Load()
    {
        // With an empty scene name nothing loads, and nothing loads either if OnEnable found no
        // LoadingScreen.
        if (Database.RaceInformation.SceneName == string.Empty)
        {
            return;
        }

        string sceneName = Database.RaceInformation.SceneName;

        if (LoadingScreen != null)
        {
            LoadingScreen.Load(sceneName);
        }
    }


 }
}
