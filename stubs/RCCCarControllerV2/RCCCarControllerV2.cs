// Stand-in for the Realistic Car Controller V2 car controller (package not available here).
using UnityEngine;

/// <summary>
/// Drives its Rigidbody plainly. While canControl, motorInput (-1..1) speeds the car up along its
/// forward axis by engineTorque up to maxspeed km/h (or brakes and reverses), and steerInput turns
/// it about its up axis, more so the faster it goes. speed (km/h) and EngineRPM follow the
/// Rigidbody's velocity along the car's forward axis.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class RCCCarControllerV2 : MonoBehaviour
{
    public enum MobileGUIType { Unity46Controller }

    /// <summary>Metres per second squared gained per unit of engineTorque at full motorInput.</summary>
    private const float TorqueToAcceleration = 0.02f;
    private const float CoastDeceleration = 2f;
    private const float ReverseShare = 0.3f;
    private const float SteerDegreesPerSecond = 60f;
    /// <summary>Metres per second from which steering turns at its full rate.</summary>
    private const float FullSteerSpeed = 10f;
    private const float IdleRPM = 1000f;

    public bool canControl = true;
    public bool mobileController;
    public MobileGUIType _mobileControllerType;
    public float motorInput;
    public float steerInput;
    /// <summary>Always false: the stand-in has no gearbox.</summary>
    public bool changingGear;
    public float gyroTiltMultiplier = 1f;
    public float engineTorque = 300f;
    public float maxspeed = 180f;
    public float maxEngineRPM = 7000f;
    public float EngineRPM = IdleRPM;
    public float speed;

    private Rigidbody body;

    /// <summary>Takes the car's Rigidbody and sets the engine to idle.</summary>
    public void Init()
    {
        body = GetComponent<Rigidbody>();
        EngineRPM = IdleRPM;
    }

    /// <summary>Does nothing: the stand-in makes no sound of its own.</summary>
    public void SetSoundState(bool state)
    {
    }

    private void Update()
    {
        if (body == null)
        {
            Init();
        }

        float deltaTime = Time.deltaTime;
        float forwardSpeed = Vector3.Dot(body.velocity, transform.forward);
        if (canControl && deltaTime > 0f)
        {
            float motor = Mathf.Clamp(motorInput, -1f, 1f);
            float top = maxspeed / 3.6f;
            float gain = engineTorque * TorqueToAcceleration * deltaTime;
            if (motor > 0f)
            {
                forwardSpeed = forwardSpeed < top ? Mathf.Min(forwardSpeed + motor * gain, top) : Mathf.MoveTowards(forwardSpeed, top, CoastDeceleration * deltaTime);
            }
            else if (motor < 0f)
            {
                forwardSpeed = Mathf.Max(forwardSpeed + motor * gain, -top * ReverseShare);
            }
            else
            {
                forwardSpeed = Mathf.MoveTowards(forwardSpeed, 0f, CoastDeceleration * deltaTime);
            }

            float turn = Mathf.Clamp(steerInput, -1f, 1f) * Mathf.Clamp(forwardSpeed / FullSteerSpeed, -1f, 1f);
            transform.Rotate(0f, turn * SteerDegreesPerSecond * deltaTime, 0f);
            body.velocity = transform.forward * forwardSpeed + Vector3.up * body.velocity.y;
        }

        speed = Mathf.Abs(forwardSpeed) * 3.6f;
        EngineRPM = Mathf.Lerp(IdleRPM, maxEngineRPM, speed / Mathf.Max(maxspeed, 1f));
    }
}
