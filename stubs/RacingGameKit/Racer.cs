// Stand-in for the Racing Game Kit's racer registration and racer detail (package not available here).
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit
{
    /// <summary>
    /// Marks a car as a racer; the Race_Manager fills RacerDetail when it registers the car.
    /// </summary>
    public class Racer_Register : MonoBehaviour
    {
        public bool IsPlayer;
        public string RacerName;
        public Racer_Detail RacerDetail;
    }

    /// <summary>
    /// One racer's standing and times, kept by the Race_Manager every frame of the race.
    /// </summary>
    public class Racer_Detail
    {
        public string RacerName;
        /// <summary>Straight-line metres left to the FinishPoint; 0 once finished.</summary>
        public float RacerDistance;
        /// <summary>1 for the leader; finished racers keep the place they finished in.</summary>
        public int RacerStanding;
        public int RacerLap = 1;
        public bool RacerFinished;
        /// <summary>Set when the racer's car is destroyed before it finishes.</summary>
        public bool RacerDestroyed;
        /// <summary>Set while the racer faces away from the FinishPoint.</summary>
        public bool RacerWrongWay;
        public float RacerCurrentLapTime;
        public float RacerLastTime;
        public float RacerBestTime;
        public float RacerTotalTime;
        public List<float> RacerLapTimes = new List<float>();
    }

    /// <summary>
    /// A checkpoint of the race; the stand-in keeps no checkpoint timing.
    /// </summary>
    public class CheckPointItem : MonoBehaviour
    {
    }
}
