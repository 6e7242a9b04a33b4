/*
 * Configures a RacingGameKit Race_Manager from a RaceGameDatabase asset. Awake resolves the level,
 * shows the matching map and direction, and generates opponents. Start schedules SetupRaceManager
 * after 1 second; it copies the direction's points, race type, player prefab and opponents into
 * the manager. Two seconds later HideLoadingScreen initializes the race, and a coroutine starts it
 * once the tutorial ends. raceManager must be set before that first call, or setup is skipped.
 * Other objects draw opponents one at a time and waypoints from the active direction.
 */
namespace VELVADOR.RGK
{
    using VELVADOR.NFS;
    using TorviMex.Racing;
    using RacingGameKit;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityStandardAssets.Utility;

    public class RGKBridge : MonoBehaviour
    {
        private OpponentGenerator opponentGenerator;
        private RaceInformation raceInformation;
        private OpponentGenerator.OpponentInformation[] opponentInformations;
        /// <summary>
        /// Index of the next opponent AskForOpponentInformation hands out; it only ever moves
        /// forward.
        /// </summary>
        private int indexOfNames = 0;

        // Our levelConfig.
        public RaceLevelConfig currentLevel;

        // Selected map id.
        private int mapId;

        /// <summary>
        /// The Maps entry whose ID matches mapId; with duplicate IDs, the last one wins, since the
        /// loop does not stop early.
        /// </summary>
        private MapIDHandler currentMap;

        public MapIDHandler[] Maps;        

        public CanvasGroup LoadingScreen;

        public AnaliticsBehaviour AnaliticsBehaviour;

        private void Awake()
        {
            // An inspector-assigned database is kept; otherwise the asset is loaded from
            // Resources.
            if (Database == null)
            {
                Database = Resources.Load<RaceGameDatabase>("RaceGameDatabase");
            }

            opponentGenerator = Database.OpponentGenerator;
            raceInformation = Database.RaceInformation;

            currentLevel = raceInformation.LevelConfig;
            mapId = currentLevel.Group.MapID;

            // Must run in Awake: it sets currentDirection, which SetupRaceManager and the waypoint
            // getters read later.
            HandleMapID();

            // Generates OpponentAmount Easy opponents; SetupOpponents later reads this many
            // entries from the array.
            opponentInformations = opponentGenerator.GenerateListOfOpponents(currentLevel.GameMode.OpponentAmount, false, OpponentGenerator.OpponentDifficulty.Easy);
        }

        private void Start()
        {
            AnaliticsBehaviour.RaceStart ();

            // Invoke finds methods by name, so renaming either method silently stops it from
            // running.
            Invoke("SetupRaceManager", 1f);
            Invoke("SetupRaceCamera", 1.1f);
        }

        private void HideLoadingScreen()
        {
            // Alpha 0 with raycasts and interaction off stops the screen from showing or catching
            // input.
            LoadingScreen.alpha = 0f;
            LoadingScreen.blocksRaycasts = false;
            LoadingScreen.interactable = false;
            // The race is initialized here, before the coroutine can call StartRace.
            raceManager.InitRace ();

            StartCoroutine (WaitForTutorial ());
        }

        /// <summary>
        /// Handles the map I.
        /// </summary>
        private void HandleMapID()
        {
            if (Maps == null || Maps.Length <= 0)
            {
                return;
            }

            for (int i = 0; i < Maps.Length; i++)
            {
                if (mapId == Maps[i].ID)
                {
                    currentMap = Maps[i];
                }
            }

            // The level's direction is copied onto the map before SwitchDirection reads it.
            currentMap.Direction = currentLevel.DirectionType;
            currentMap.Show();

            SwitchDirection(currentMap);

            UnityEngine.Debug.Log("Map ID: " + mapId);
            UnityEngine.Debug.Log("CurrentMap: " + currentMap);
            UnityEngine.Debug.Log("Direction: " + currentMap.Direction);
            UnityEngine.Debug.Log(string.Empty);
        }

        /// <summary>
        /// Switchs the direction.
        /// </summary>
        /// <param name="map">Map.</param>
        private void SwitchDirection(MapIDHandler map)
        {
            // Any other DirectionType leaves currentDirection as it was.
            switch (map.Direction)
            {
                case DirectionType.Normal:
                    map.NormalDirection.Show();
                    map.ReversedDirection.Hide();
                    currentDirection = map.NormalDirection;
                break;

                case DirectionType.Reversed:
                    map.NormalDirection.Hide();
                    map.ReversedDirection.Show();
                    currentDirection = map.ReversedDirection;
                break;
            }
        }

        private void StartRace()
        {
            raceManager.StartRace ();
        }

        /// <summary>
        /// Waits for tutorial.
        /// </summary>
        /// <returns>The for tutorial.</returns>
        private IEnumerator WaitForTutorial()
        {
            // Checks once per frame until the tutorial ends.
            while (RaceTutorial.IsInTutorial)
            {
                yield return null;
            }

            StartRace ();
        }

        /// <summary>
        /// Sets the up race manager.
        /// </summary>
        private void SetupRaceManager ()
        {
            // Returning here also skips scheduling HideLoadingScreen, so the loading screen stays
            // and the race is never started.
            if (raceManager == null || Database == null) {
                return;
            }

            UnityEngine.Debug.Log ("RaceManager Setup!");

            raceManager.SpawnPoints = currentDirection.SpawnPoints;
            raceManager.CheckPoints = currentDirection.CheckPoints;
            raceManager.Waypoints = currentDirection.WayPoints;
            raceManager.StartPoint = currentDirection.StartPoint;
            raceManager.FinishPoint = currentDirection.FinishPoint;

            // Classic chooses Sprint or Circuit from the course type; TimeTrail is always Sprint.
            // Any other pairing leaves RaceType unchanged.
            switch(currentLevel.GameMode.GameModeType)
            {
                case GameModeType.Classic:
                    switch(currentLevel.CourseType)
                    {
                        case CourseType.Sprint:
                            SetupGamemodeClassicSprint();
                        break;

                        case CourseType.Circuit:
                            SetupGamemodeClassicCircuit();
                        break;
                    }
                break;

                case GameModeType.TimeTrail:
                    SetupGamemodeTimetrail();
                break;
            }
            

            raceManager.HumanRacerPrefab = raceInformation.PlayerPrefab;
            SetupOpponents (currentLevel.GameMode.OpponentType, currentLevel.GameMode.OpponentAmount);
            // Runs 2 seconds after setup, 3 seconds after Start.
            Invoke ("HideLoadingScreen", 2f);
        }

        private void SetupRaceCamera()
        {

            if (raceCamera == null || Database == null)
            {
                return;
            }
        }

        /// <summary>
        /// Sets the up gamemode classic.
        /// </summary>
        private void SetupGamemodeClassicSprint()
        {
            raceManager.RaceType = RaceTypeEnum.Sprint;
        }

        private void SetupGamemodeClassicCircuit()
        {
            raceManager.RaceType = RaceTypeEnum.Circuit;
        }

        private void SetupGamemodeTimetrail()
        {
            // Time trials use the same race type as a classic sprint.
            raceManager.RaceType = RaceTypeEnum.Sprint;
        }
        /// <summary>
        /// Sets up the opponents.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="amount">Amount.</param>
        private void SetupOpponents(OpponentType type, int amount)
        {
            GameObject[] opponents = new GameObject[amount];

            for (int i = 0; i < amount; i++) {
                // Prefabs are taken in the order they were generated.
                opponents [i] = opponentInformations [i].Prefab;
            }

            raceManager.AiSpawnMode = eAISpawnMode.Random;
            raceManager.AiSpawnOrder = eAISpawnOrder.Random;
            raceManager.AiNamingMode = eAINamingMode.Random;

            // One slot more than the opponents, for the human racer: 3 opponents give 4 players.
            raceManager.RacePlayers = amount + 1;
            raceManager.AIRacerPrefab = opponents;
        }

        /// <summary>
        /// Asks for opponent information.
        /// </summary>
        /// <returns>The for opponents information.</returns>
        public OpponentGenerator.OpponentInformation AskForOpponentInformation()
        {
            // Returns null when no opponents exist or all have been handed out: with 3 opponents,
            // the fourth call returns null.
            if (opponentInformations == null || opponentInformations.Length <= 0) {
                return null;
            }

            if(indexOfNames >= opponentInformations.Length)
            {
                return null;
            }

            OpponentGenerator.OpponentInformation opponent = opponentInformations[indexOfNames];
            // Advanced after reading, so each opponent is handed out once.
            indexOfNames++;
            UnityEngine.Debug.Log("Temp: " + opponent + " || indexOfNames: " + indexOfNames);
            return opponent;
        }

        /// <summary>
        /// Gets the waypoints as array.
        /// </summary>
        /// <returns>The waypoints as array.</returns>
        public Transform[] GetWaypointsAsArray()
        {
            // GetComponentsInChildren includes the root's own Transform, so the result is one
            // shorter: a root with 3 children returns 4 transforms and 3 waypoints.
            Transform[] transforms = currentDirection.WayPoints.GetComponentsInChildren<Transform>();
            Transform[] wp = new Transform[transforms.Length - 1];
            int count = 0;

            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i] != currentDirection.WayPoints.transform)
                {
                    wp[count] = transforms[i];
                    count++;
                }
            }

            return wp;
        }

        /// <summary>
        /// Gets the waypoints as list.
        /// </summary>
        /// <returns>The waypoints as list.</returns>
        public List<Transform> GetWaypointsAsList()
        {
            // Same filtering as GetWaypointsAsArray, but into a list.
            Transform[] transforms = currentDirection.WayPoints.GetComponentsInChildren<Transform>();
            List<Transform> wp = new List<Transform>();

            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i] != currentDirection.WayPoints.transform)
                {
                    wp.Add(transforms[i]);
                }
            }

            return wp;
        }

        /// <summary>
        /// Sets our race manager.
        /// </summary>
        /// <param name="raceManager">Race manager.</param>
        public void SetRaceManager(Race_Manager raceManager)
        {
            // Must be called before SetupRaceManager runs, 1 second after Start.
            this.raceManager = raceManager;
        }

        /// <summary>
        /// Sets our race camera.
        /// </summary>
        /// <param name="raceCamera">Race camera.</param>
        public void SetRaceCamera(Race_Camera raceCamera)
        {
            this.raceCamera = raceCamera;
        }

        /// <summary>
        /// Gets all information relative to our current car.
        /// </summary>
        /// <returns>Our car configuration.</returns>
        public CarConfig GetCurrentCarConfig()
        {
            return raceInformation.CurrentCarConfig;
        }

        public Race_Manager raceManager;
        public Race_Camera raceCamera;

        public RaceGameDatabase Database;
        
        /// <summary>
        /// Set by SwitchDirection; stays null until it runs.
        /// </summary>
        RaceDirection currentDirection;

        public WaypointCircuit GetWaypointCircuit() {
            // Reads the circuit from the map, not from the RaceDirection's own WaypointCircuit.
            return currentMap.GetWaypointCircuit ();
        }
    }
}
