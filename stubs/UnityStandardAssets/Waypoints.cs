// Stand-in for Unity Standard Assets' WaypointCircuit and WaypointProgressTracker (package not available here).
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// A circuit whose waypoints are its children, in order.
    /// </summary>
    public class WaypointCircuit : MonoBehaviour
    {
        internal Transform[] Points()
        {
            Transform[] points = new Transform[transform.childCount];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = transform.GetChild(i);
            }

            return points;
        }
    }

    /// <summary>
    /// Once SetCircuit has given it a circuit, drives its car round it at a steady speed: it turns
    /// toward the next waypoint and takes the one after once close.
    /// </summary>
    public class WaypointProgressTracker : MonoBehaviour
    {
        /// <summary>Metres per second.</summary>
        private const float Speed = 20f;
        private const float TurnDegreesPerSecond = 90f;
        /// <summary>Metres within which a waypoint counts as reached.</summary>
        private const float WaypointReach = 6f;

        private Transform[] points;
        private int current;

        public void SetCircuit(WaypointCircuit circuit)
        {
            points = circuit != null ? circuit.Points() : null;
            current = 0;
        }

        private void Update()
        {
            if (points == null || points.Length == 0)
            {
                return;
            }

            Vector3 heading = points[current].position - transform.position;
            heading.y = 0f;
            if (heading.magnitude < WaypointReach)
            {
                current = (current + 1) % points.Length;
                heading = points[current].position - transform.position;
                heading.y = 0f;
            }

            if (heading.sqrMagnitude > 0.01f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(heading), TurnDegreesPerSecond * Time.deltaTime);
            }

            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null && !body.isKinematic)
            {
                body.velocity = transform.forward * Speed + Vector3.up * body.velocity.y;
            }
            else
            {
                transform.position += transform.forward * Speed * Time.deltaTime;
            }
        }
    }
}
