/*
 * Groups the scene objects for one driving direction of a map: the roots for spawn points,
 * waypoints, start, finish and checkpoints, plus a waypoint circuit. Show and Hide toggle the
 * whole set through a single parent object. RGKBridge copies these roots into the Race_Manager.
 */
namespace VELVADOR.RGK
{
    using RacingGameKit;
    using UnityEngine;
    using UnityStandardAssets.Utility;

    [System.Serializable]
    public class RaceDirection
    {
        /// <summary>
        /// Root object that Show and Hide toggle; when it is null, both do nothing.
        /// </summary>
        [SerializeField]
        private GameObject parent;
        
        [SerializeField]
        private WaypointCircuit waypointCircuit;

        [SerializeField]
        private GameObject spawnPoints;

        /// <summary>
        /// A root whose children are the waypoints; RGKBridge leaves out the root's own transform
        /// when listing them.
        /// </summary>
        [SerializeField]
        private GameObject wayPoints;

        [SerializeField]
        private GameObject startPoint;

        [SerializeField]
        private GameObject finishPoint;

        [SerializeField]
        private GameObject checkPoints;

        public GameObject Parent
        {
            get { return parent; }
            set { parent = value;  }
        }

        public GameObject SpawnPoints
        {
            get { return spawnPoints; }
            set { spawnPoints = value; }
        }

        public GameObject WayPoints
        {
            get { return wayPoints; }
            set { wayPoints = value; }
        }

        public GameObject StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        public GameObject FinishPoint
        {
            get { return finishPoint; }
            set { finishPoint = value; }
        }

        public GameObject CheckPoints
        {
            get { return checkPoints; }
            set { checkPoints = value; }
        }

        public WaypointCircuit WaypointCircuit
        {
            get { return waypointCircuit; }
            set { waypointCircuit = value; }
        }

        public void Hide()
        {
            if (parent != null) {
                // Deactivating the parent also hides every point object placed under it.
                parent.SetActive (false);
            }
        }

        public void Show()
        {
            if (parent != null) {
                parent.SetActive (true);
            }
        }
    }
}
