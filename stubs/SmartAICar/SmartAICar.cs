// Stand-in for the SmartAICar AI driver (package not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives its Rigidbody plainly while enabled: toward TargetToFollow while FollowTarget, otherwise
/// along waypoints in order (the next one once close, round again after the last). It turns toward
/// its goal and speeds up by EngineTorque, shaped by EngineTorqueCurve over speed / maxSpeed, up
/// to maxSpeed km/h.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class SmartAICar : MonoBehaviour
{
    /// <summary>Metres per second squared gained per unit of EngineTorque.</summary>
    private const float TorqueToAcceleration = 0.02f;
    private const float TurnDegreesPerSecond = 90f;
    /// <summary>Metres within which a waypoint counts as reached.</summary>
    private const float WaypointReach = 6f;

    public Transform TargetToFollow;
    public bool FollowTarget;
    public AnimationCurve EngineTorqueCurve;
    public float EngineTorque = 300f;
    public float maxSpeed = 150f;
    public List<Transform> waypoints = new List<Transform>();

    private Rigidbody body;
    private int current;

    /// <summary>Takes the car's Rigidbody and starts again from the first waypoint.</summary>
    public void Init()
    {
        body = GetComponent<Rigidbody>();
        current = 0;
    }

    private void Update()
    {
        Transform goal = FollowTarget && TargetToFollow != null ? TargetToFollow : NextWaypoint();
        if (goal == null)
        {
            return;
        }

        if (body == null)
        {
            Init();
        }

        Vector3 heading = goal.position - transform.position;
        heading.y = 0f;
        if (heading.sqrMagnitude > 0.01f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(heading), TurnDegreesPerSecond * Time.deltaTime);
        }

        float top = maxSpeed / 3.6f;
        float forwardSpeed = Vector3.Dot(body.velocity, transform.forward);
        if (forwardSpeed < top)
        {
            float share = EngineTorqueCurve != null && EngineTorqueCurve.length > 0 ? EngineTorqueCurve.Evaluate(forwardSpeed / top) : 1f;
            forwardSpeed = Mathf.Min(forwardSpeed + EngineTorque * share * TorqueToAcceleration * Time.deltaTime, top);
        }

        body.velocity = transform.forward * forwardSpeed + Vector3.up * body.velocity.y;
    }

    private Transform NextWaypoint()
    {
        if (waypoints == null || waypoints.Count == 0)
        {
            return null;
        }

        current %= waypoints.Count;
        Vector3 heading = waypoints[current].position - transform.position;
        heading.y = 0f;
        if (heading.magnitude < WaypointReach)
        {
            current = (current + 1) % waypoints.Count;
        }

        return waypoints[current];
    }
}
