namespace VELVADOR.NFS
{
    using RacingGameKit;
    using UI = UnityEngine.UI;
    using UnityEngine;

    /// <summary>
    /// Player controller.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public bool DEBUG = false;
        /// <summary>
        /// The is enabled.
        /// </summary>
        public bool IsEnabled = false;

        /// <summary>
        /// The car controller.
        /// </summary>
        public RCCCarControllerV2 CarController = null;
        
        /// <summary>
        /// The nitro controller.
        /// </summary>
        public NitroBehaviour NitroController = null;

        /// <summary>
        /// The throttle touched.
        /// </summary>
        private bool throttleTouched = false;

        /// <summary>
        /// The brake touched.
        /// </summary>
        private bool brakeTouched = false;

        /// <summary>
        /// The left touched.
        /// </summary>
        private bool leftTouched = false;

        /// <summary>
        /// The right touched.
        /// </summary>
        private bool rightTouched = false;

        /// <summary>
        /// The nos touched.
        /// </summary>
        private bool nosTouched = false;

        /// <summary>
        /// The automatic throttle.
        /// </summary>
        public bool AutoThrottle = false;

        /// <summary>
        /// The accel for steer.
        /// </summary>
        public bool AccelerometerForSteer = false;
        
        /// <summary>
        /// The auto fill nitro.
        /// </summary>
        public bool AutoFillNitro = false;
        
        /// <summary>
        /// Do we have some nitros?
        /// </summary>
        public bool NitroEnable = false;

        /// <summary>
        /// The gyro controller sensor sensitivity.
        /// </summary>
        public float GyroTiltMultiplier = 1f;

        /// <summary>
        /// The nitro fill speed.
        /// </summary>
        public float NitroFillSpeed = 1f;

        /// <summary>
        /// The sensitivity.
        /// </summary>
        public float Sensitivity = 3f;

        public UI.Image FillImageNos;
        public float NosLeft;
        public float NosLevel;
        float fillAmount;

        float leftInput, rightInput;

        /// <summary>
        /// Turns touch or tilt input into motor and steer input on the car controller each frame;
        /// nothing runs until IsEnabled is set and a car is assigned.
        /// </summary>
        private void Update()
        {
            if (!IsEnabled || CarController == null)
            {
                return;
            }

            if (AutoThrottle)
            {
                HandleAutoThrottle();
            }
            else
            {
                // Throttle runs before brake, so a held brake pulls motorInput toward -1 after the
                // throttle step, in the same frame.
                HandleThrottle();
            }

            HandleBrake();

            if (AccelerometerForSteer)
            {
                HandleAccelerometerForSteer();

                // The multiplier is copied to the car controller too, so both sides use the same
                // tilt scale.
                CarController.gyroTiltMultiplier = GyroTiltMultiplier;
            }
            else
            {

                // Each steer button ramps its own value from 0 to 1 at Sensitivity per second; at
                // 3 a full turn takes about 0.33 s and lets go just as fast.
                if (leftTouched)
                {
                    leftInput += Time.deltaTime * Sensitivity;
                }
                else
                {
                    leftInput -= Time.deltaTime * Sensitivity;
                }

                if (leftInput < 0f) { 
                    leftInput = 0f;
                }

                if (leftInput > 1f) { 
                    leftInput = 1f;
                }

                if (rightTouched) { 
                    rightInput += Time.deltaTime * Sensitivity; 
                } else { 
                    rightInput -= Time.deltaTime * Sensitivity; 
                }

                if (rightInput < 0f) {
                    rightInput = 0f;
                }

                if (rightInput > 1f) {
                    rightInput = 1f;
                }

                // Both buttons held give 1 - 1 = 0, so they cancel rather than one winning.
                CarController.steerInput = rightInput + -leftInput;
            }

            HandleNos();
            HandleCenterSteer();

            GetNosInfo();
        }

        private void GetNosInfo()
        {
            if (NitroController != null)
            {
                NosLeft = NitroController.NitroLeft;
                NosLevel = NitroController.NitroLevel;

                // Gives the remaining share of nitro, from 0 to 1, for the UI fill; for example 30
                // left of 60 gives 0.5.
                fillAmount = (NosLeft/NosLevel);

                if (FillImageNos != null)
                {
                    FillImageNos.fillAmount = fillAmount;
                }
            }
        }
        
        private void LateUpdate()
        {
            if (DEBUG && NitroController != null)
            {
                // Debug only: Backspace holds nitro, and while DEBUG is on, every frame without it
                // releases nitro.
                if (Input.GetKey (KeyCode.Backspace))
                {
                    NitroController.PushedNitroButton ();
                }
                else
                {
                    NitroController.ReleasedNitroButton ();
                }
            }
        }

        private void HandleCenterSteer()
        {
        }

        /// <summary>
        /// Gas.
        /// </summary>
        private void HandleThrottle()
        {
            if (throttleTouched)
            {
                // While shifting gear, motor input eases toward 0 even with the throttle held.
                if (!CarController.changingGear)
                {
                    if (!brakeTouched)
                    {
                        // Lerp at deltaTime * 10 closes about a sixth of the gap per frame at 60
                        // fps, so throttle builds smoothly instead of jumping.
                        CarController.motorInput = Mathf.Lerp (CarController.motorInput, 1f, Time.deltaTime * 10f);
                    }
                } else
                {
                    CarController.motorInput = Mathf.Lerp(CarController.motorInput, 0f, Time.deltaTime * 10f);
                }
            }
            else if (!brakeTouched)
            {
                // Letting go of the throttle cuts motor input at once, with no ramp down; a held
                // brake keeps it, so HandleBrake can ramp it down to -1.
                CarController.motorInput = 0f;
            }
        }

        /// <summary>
        /// Gas.
        /// </summary>
        private void HandleAutoThrottle()
        {
            if (!CarController.changingGear)
            {
                // Auto throttle still gives way to the brake so HandleBrake can drive motorInput
                // negative.
                if (!brakeTouched)
                {
                    CarController.motorInput = Mathf.Lerp(CarController.motorInput, 1f, Time.deltaTime * 10f);
                }
            } else 
            {
                CarController.motorInput = Mathf.Lerp(CarController.motorInput, 0f, Time.deltaTime * 10f);
            }
        }

        /// <summary>
        /// Brake.
        /// </summary>
        private void HandleBrake()
        {
            if (brakeTouched)
            {
                CarController.motorInput = Mathf.Lerp(CarController.motorInput, -1f, Time.deltaTime * 10f);
            }
        }

        /// <summary>
        /// Handles the accelerometer for steer.
        /// </summary>
        private void HandleAccelerometerForSteer()
        {
            // Tilt replaces the buttons; steerInput is not clamped here, so a large multiplier can
            // push it past 1.
            CarController.steerInput = Input.acceleration.x * GyroTiltMultiplier;
        }

        /// <summary>
        /// Handles the nos.
        /// </summary>
        private void HandleNos()
        {
        }

        /// <summary>
        /// Steers the left pressed.
        /// </summary>
        public void SteerLeftPressed()
        {
            leftTouched = true;
        }

        /// <summary>
        /// Steers the left released.
        /// </summary>
        public void SteerLeftReleased()
        {
            leftTouched = false;
        }

        /// <summary>
        /// Steers the right pressed.
        /// </summary>
        public void SteerRightPressed()
        {
            rightTouched = true;
        }

        /// <summary>
        /// Steers the right released.
        /// </summary>
        public void SteerRightReleased()
        {
            rightTouched = false;
        }

        /// <summary>
        /// Throttles the pressed.
        /// </summary>
        public void ThrottlePressed()
        {
            throttleTouched = true;
        }

        /// <summary>
        /// Throttles the released.
        /// </summary>
        public void ThrottleReleased()
        {
            throttleTouched = false;
        }

        /// <summary>
        /// Brakes the pressed.
        /// </summary>
        public void BrakePressed()
        {
            brakeTouched = true;
        }

        /// <summary>
        /// Brakes the released.
        /// </summary>
        public void BrakeReleased()
        {
            brakeTouched = false;
        }

        /// <summary>
        /// Noses the pressed.
        /// </summary>
        public void NosPressed()
        {
            // Nitro buttons do nothing until the controller is enabled, but NitroController must
            // already be set after that.
            if (!IsEnabled) {
                return;
            }

            NitroController.PushedNitroButton ();
        }

        /// <summary>
        /// Noses the released.
        /// </summary>
        public void NosReleased()
        {
            if (!IsEnabled) { 
                return;
            }

            NitroController.ReleasedNitroButton();
        }

        public void SetCarController(RCCCarControllerV2 carController) {
            CarController = carController;
            // The siren volume is measured from this car, so PoliceSound must exist before a car
            // is assigned.
            PoliceSound.GetInstance ().SetPlayer (CarController.transform);
        }

        public void SetNitroController(NitroBehaviour nitroController) {
            NitroController = nitroController;
            // Pushes this controller's fill speed into the nitro behaviour, so set NitroFillSpeed
            // before calling.
            NitroController.NitroRefillSpeed = NitroFillSpeed;
        }
    }
}
