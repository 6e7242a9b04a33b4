namespace VELVADOR.RGK
{
    using TorviMex.Racing;
    using UnityEngine;
    using UnityStandardAssets.Utility;

    /// <summary>
    /// One map of the race scene, picked by RGKBridge when its ID equals the level group's MapID.
    /// It holds the map's two driving directions.
    /// </summary>
    public class MapIDHandler : MonoBehaviour
    {
        public int ID;
        public DirectionType Direction;
        public RaceDirection NormalDirection = new RaceDirection();
        public RaceDirection ReversedDirection = new RaceDirection();

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The circuit of the current Direction.
        /// </summary>
        public WaypointCircuit GetWaypointCircuit()
        {
            return Direction == DirectionType.Reversed ? ReversedDirection.WaypointCircuit : NormalDirection.WaypointCircuit;
        }
    }
}
