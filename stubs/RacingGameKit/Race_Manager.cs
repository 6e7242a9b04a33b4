// Stand-in for the Racing Game Kit's race manager (package not available here).
using System.Collections.Generic;
using RacingGameKit.Interfaces;
using UnityEngine;

namespace RacingGameKit
{
    public enum RaceTypeEnum { Sprint, Circuit }

    /// <summary>Kept for the caller's setting; the stand-in spawns in order.</summary>
    public enum eAISpawnMode { Random }

    /// <summary>Kept for the caller's setting; the stand-in spawns in order.</summary>
    public enum eAISpawnOrder { Random }

    /// <summary>Kept for the caller's setting; unnamed AI racers are called "Racer N".</summary>
    public enum eAINamingMode { Random }

    /// <summary>
    /// Runs one race, a sprint or a circuit run as one lap: InitRace spawns and registers the
    /// racers, StartRace counts down through the IRGKUI on this GameObject, then every frame keeps
    /// each racer's Racer_Detail until Player1 reaches the FinishPoint.
    /// </summary>
    public class Race_Manager : MonoBehaviour
    {
        /// <summary>Metres from the FinishPoint within which a racer finishes: about a road's width.</summary>
        private const float FinishReach = 10f;

        public RaceTypeEnum RaceType;
        public int TimerCountdownFrom = 3;
        public int RaceLaps = 1;
        /// <summary>Always 0: the stand-in keeps no checkpoint timing.</summary>
        public float TimeNextCheckPoint;
        /// <summary>Racers in all: the human racers, then AI racers up to this count.</summary>
        public int RacePlayers = 1;
        public eAISpawnMode AiSpawnMode;
        public eAISpawnOrder AiSpawnOrder;
        public eAINamingMode AiNamingMode;

        /// <summary>Its children, in order, are the grid places: Player1 first.</summary>
        public GameObject SpawnPoints;
        public GameObject CheckPoints;
        public GameObject Waypoints;
        public GameObject StartPoint;
        public GameObject FinishPoint;

        public GameObject HumanRacerPrefab;
        /// <summary>Used in turn, one per AI racer.</summary>
        public GameObject[] AIRacerPrefab;

        /// <summary>Spawned from HumanRacerPrefab by InitRace, or placed by the scene.</summary>
        public GameObject Player1;
        /// <summary>A second human car the scene places; InitRace registers it.</summary>
        public GameObject Player2;

        public List<Racer_Detail> RegisteredRacers = new List<Racer_Detail>();

        public bool IsRaceReady;
        public bool IsRaceStarted;
        public bool IsRaceFinished;

        private readonly List<Racer_Register> racers = new List<Racer_Register>();
        private Racer_Detail player1Detail;
        private int finishedCount;
        private bool countingDown;
        private int count;
        private float tick;

        private IRGKUI GameUI
        {
            get { return GetComponent(typeof(IRGKUI)) as IRGKUI; }
        }

        /// <summary>
        /// Spawns Player1 from HumanRacerPrefab (when set) and the AI racers at the SpawnPoints'
        /// children, registers every racer and makes the race ready.
        /// </summary>
        public void InitRace()
        {
            racers.Clear();
            RegisteredRacers.Clear();
            finishedCount = 0;

            if (HumanRacerPrefab != null)
            {
                Player1 = Spawn(HumanRacerPrefab);
            }

            player1Detail = Register(Player1, true);
            Register(Player2, true);

            int humans = racers.Count;
            for (int i = humans; i < RacePlayers && AIRacerPrefab != null && AIRacerPrefab.Length > 0; i++)
            {
                Register(Spawn(AIRacerPrefab[(i - humans) % AIRacerPrefab.Length]), false);
            }

            IsRaceReady = true;
        }

        /// <summary>
        /// Counts down from TimerCountdownFrom, a whole second a step; at zero the race starts, and
        /// a second later the countdown window is hidden.
        /// </summary>
        public void StartRace()
        {
            count = Mathf.Max(TimerCountdownFrom, 0);
            tick = 1f;
            countingDown = true;
            IsRaceStarted = count == 0;

            IRGKUI ui = GameUI;
            if (ui != null)
            {
                ui.CurrentCount = count;
                ui.ShowCountdownWindow = true;
            }
        }

        private GameObject Spawn(GameObject prefab)
        {
            Transform place = transform;
            if (SpawnPoints != null && SpawnPoints.transform.childCount > 0)
            {
                place = SpawnPoints.transform.GetChild(racers.Count % SpawnPoints.transform.childCount);
            }

            return (GameObject)Instantiate(prefab, place.position, place.rotation);
        }

        private Racer_Detail Register(GameObject car, bool isPlayer)
        {
            if (car == null)
            {
                return null;
            }

            Racer_Register register = car.GetComponent<Racer_Register>();
            if (register == null)
            {
                register = car.AddComponent<Racer_Register>();
            }

            register.IsPlayer = isPlayer;
            if (string.IsNullOrEmpty(register.RacerName))
            {
                register.RacerName = (isPlayer ? "Player " : "Racer ") + (racers.Count + 1);
            }

            register.RacerDetail = new Racer_Detail { RacerName = register.RacerName, RacerStanding = racers.Count + 1 };
            racers.Add(register);
            RegisteredRacers.Add(register.RacerDetail);
            return register.RacerDetail;
        }

        private void Update()
        {
            if (countingDown)
            {
                CountDown();
            }

            if (!IsRaceStarted)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            Vector3 finish = FinishPoint != null ? FinishPoint.transform.position : transform.position;
            for (int i = 0; i < racers.Count; i++)
            {
                Racer_Detail detail = racers[i].RacerDetail;
                if (detail.RacerFinished || detail.RacerDestroyed)
                {
                    continue;
                }

                if (racers[i] == null)
                {
                    detail.RacerDestroyed = true;
                    continue;
                }

                detail.RacerName = racers[i].RacerName;
                detail.RacerCurrentLapTime += deltaTime;
                detail.RacerTotalTime += deltaTime;
                detail.RacerDistance = Vector3.Distance(racers[i].transform.position, finish);
                detail.RacerWrongWay = Vector3.Dot(racers[i].transform.forward, finish - racers[i].transform.position) < 0f;
                if (detail.RacerDistance <= FinishReach)
                {
                    Finish(detail);
                }
            }

            List<Racer_Detail> running = RegisteredRacers.FindAll(d => !d.RacerFinished);
            running.Sort((a, b) => a.RacerDestroyed != b.RacerDestroyed ? a.RacerDestroyed.CompareTo(b.RacerDestroyed) : a.RacerDistance.CompareTo(b.RacerDistance));
            for (int i = 0; i < running.Count; i++)
            {
                running[i].RacerStanding = finishedCount + i + 1;
            }
            // Kept in standing order, as the results windows rank the racers by their place in the list.
            RegisteredRacers.Sort((a, b) => a.RacerStanding.CompareTo(b.RacerStanding));

            if (!IsRaceFinished && player1Detail != null && player1Detail.RacerFinished)
            {
                IsRaceFinished = true;
                IRGKUI ui = GameUI;
                if (ui != null)
                {
                    ui.RaceFinished(RaceType.ToString());
                }
            }
        }

        private void CountDown()
        {
            tick -= Time.deltaTime;
            if (tick > 0f)
            {
                return;
            }

            tick += 1f;
            IRGKUI ui = GameUI;
            if (count > 0)
            {
                count--;
                IsRaceStarted = count == 0;
                if (ui != null)
                {
                    ui.CurrentCount = count;
                }
            }
            else
            {
                countingDown = false;
                if (ui != null)
                {
                    ui.ShowCountdownWindow = false;
                }
            }
        }

        private void Finish(Racer_Detail detail)
        {
            detail.RacerFinished = true;
            detail.RacerDistance = 0f;
            detail.RacerStanding = ++finishedCount;
            detail.RacerLastTime = detail.RacerCurrentLapTime;
            detail.RacerBestTime = detail.RacerCurrentLapTime;
            detail.RacerLapTimes.Add(detail.RacerCurrentLapTime);
            detail.RacerCurrentLapTime = 0f;
        }
    }
}
