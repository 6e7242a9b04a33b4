using UnityEngine;

/// <summary>
/// While on, turns this object (the menu camera) round Target at Speed degrees a second, facing
/// it; turning it off puts the camera back where it was.
/// </summary>
public class OrbitAroundObject : MonoBehaviour
{
    private const float Speed = 20f;

    public Transform Target;

    private bool isOrbiting;
    private Vector3 startPosition;
    private Quaternion startRotation;

    public void SetState(bool state)
    {
        if (state && !isOrbiting)
        {
            startPosition = transform.position;
            startRotation = transform.rotation;
        }
        else if (!state && isOrbiting)
        {
            transform.position = startPosition;
            transform.rotation = startRotation;
        }
        isOrbiting = state;
    }

    void Update()
    {
        if (!isOrbiting || Target == null)
            return;

        transform.RotateAround(Target.position, Vector3.up, Speed * Time.deltaTime);
        transform.LookAt(Target);
    }
}
