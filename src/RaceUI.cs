using UnityEngine;
using UnityEngine.UI;

using RacingGameKit;
using RacingGameKit.Interfaces;
using TorviMex.Racing;
using VELVADOR.NFS;

/// <summary>
/// The single-player race screen. The Race_Manager on the same object drives the countdown through
/// IRGKUI; this shows it, the player's speed and position, and at the end of the race (or when the
/// player is busted) stores the stars and opens the summary.
/// </summary>
[RequireComponent(typeof(Race_Manager))]
public class RaceUI : MonoBehaviour, IRGKUI
{
    private const float KmhToMph = 0.621371f;

    public Text CountdownText;
    public Text SpeedText;
    public Text PositionText;

    /// <summary>
    /// Inactive until the race ends; SummaryScreen sits on it or below it.
    /// </summary>
    public GameObject SummaryPanel;
    public SummaryScreen Summary;

    /// <summary>
    /// Speed of the player car in km/h, written each frame by SpeedPusher.
    /// </summary>
    public float PlayerSpeed;

    private Race_Manager raceManager;
    private RaceGameDatabase database;
    private Rigidbody playerRigidbody;
    private float currentCount;
    private bool showCountdown;
    private bool showPlacement = true;
    /// <summary>
    /// Set by the first finish or bust, so the summary is filled only once.
    /// </summary>
    private bool isEnded;

    void Awake()
    {
        raceManager = GetComponent<Race_Manager>();
        database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
    }

    void OnEnable()
    {
        PlayerHealth.OnPlayerDied += PlayerBusted;
    }

    void OnDisable()
    {
        PlayerHealth.OnPlayerDied -= PlayerBusted;
    }

    void Update()
    {
        // The count shows as a whole number, and GO! while the window stays up after zero.
        CountdownText.text = showCountdown ? (currentCount > 0 ? currentCount.ToString("0") : "GO!") : string.Empty;

        if (Global.UseKmMetricState)
            SpeedText.text = string.Format("{0:0} KM/H", PlayerSpeed);
        else
            SpeedText.text = string.Format("{0:0} MPH", PlayerSpeed * KmhToMph);

        Racer_Detail player = GetPlayerDetail();
        PositionText.text = showPlacement && player != null ? player.RacerStanding + "/" + raceManager.RegisteredRacers.Count : string.Empty;
    }

    /// <summary>
    /// Keeps the player car; its Racer_Register, added when the race manager registers the car,
    /// gives the player's standing and time.
    /// </summary>
    public void SetPlayerRigidbody(Rigidbody rb)
    {
        playerRigidbody = rb;
    }

    private Racer_Detail GetPlayerDetail()
    {
        Racer_Register register = playerRigidbody != null ? playerRigidbody.GetComponent<Racer_Register>() : null;
        return register != null ? register.RacerDetail : null;
    }

    #region Interface Members

    public float CurrentCount
    {
        get { return currentCount; }
        set { currentCount = value; }
    }

    public bool ShowCountdownWindow
    {
        get { return showCountdown; }
        set { showCountdown = value; }
    }

    public bool ShowPlacementWIndow
    {
        get { return showPlacement; }
        set { showPlacement = value; }
    }

    public bool ShowTimeWindow { get; set; }
    public bool ShowCheckPointWindow { get; set; }
    public bool ShowWrongWayWindow { get; set; }

    /// <summary>
    /// Hides the position and opens the summary panel.
    /// </summary>
    public void ShowResultsWindow()
    {
        showPlacement = false;
        SummaryPanel.SetActive(true);
    }

    public void RaceFinished(string RaceType)
    {
        EndRace(false);
    }

    public void PlayerCheckPointPassed(CheckPointItem PassedCheckPointItem)
    {
    }

    #endregion

    private void PlayerBusted()
    {
        EndRace(true);
    }

    /// <summary>
    /// Stops the race, keeps the level's best stars (1st 3, 2nd 2, 3rd 1, else none; busted none)
    /// and fills the summary: a race without a star is failed.
    /// </summary>
    private void EndRace(bool busted)
    {
        if (isEnded)
            return;
        isEnded = true;
        raceManager.IsRaceFinished = true;

        Racer_Detail player = GetPlayerDetail();
        int stars = !busted && player.RacerStanding <= 3 ? 4 - player.RacerStanding : 0;

        // The summary shows this race's stars; the level then keeps its best.
        RaceLevelConfig level = database.RaceInformation.LevelConfig;
        int best = Mathf.Max(level.Stars, stars);
        level.Stars = stars;

        ShowResultsWindow();
        Summary.SetResult(stars > 0 ? SummaryScreen.ResultType.Completed : SummaryScreen.ResultType.Failed,
            player.RacerTotalTime, player.RacerStanding, busted);

        level.Stars = best;
        database.SaveGameProgress();
    }
}
