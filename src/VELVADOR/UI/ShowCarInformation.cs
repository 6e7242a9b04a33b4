/*
 * Fills the car details view when an enabled handler gets a selection event whose first parameter
 * is a CarConfig. It sets the price and lock state, the name and logo, three stat bars and their
 * text values. Each bar is drawn with a main image plus a positive and a negative overlay. The
 * stored previous value decides which overlay marks the change and which image LeanTween animates.
 * A static instance, set in Awake, lets other code reach the last view to wake and its selected
 * CarConfig.
 */
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;

namespace VELVADOR.UI
{
    public class ShowCarInformation : BaseEventHandler
    {
        // Name of the Car
        public Text CarName;

        public Text AccelerationText;
        public Text TopSpeedText;
        public Text NitroPowerText;

        public Text CarPrice;
        public Image CoinImage;

        public Text AccelerationPriceLabel;
        public Text SpeedPriceLabel;
        public Text NitroPriceLaebel;

        public Image LockImage;

        public Image CarLogo;
        public GameObject DisabledCarPlane;

        public Image AccelerationSlider;
        public Image TopSpeedSlider;
        public Image NitroPowerSlider;

        public Image AccelerationSliderPositiveValue;
        public Image TopSpeedSliderPositiveValue;
        public Image NitroPowerSliderPositiveValue;

        public Image AccelerationSliderNegativeValue;
        public Image TopSpeedSliderNegativeValue; 
        public Image NitroPowerSliderNegativeValue;
        public Button UpgradeButton;
        public Button ColorButton;

        /// <summary>
        /// Holds the last ShowCarInformation to run Awake; GetInstance returns null before any has.
        /// </summary>
        private static ShowCarInformation instance;

        // Stats
        public float AnimateSliderTime = 0.2f;
        /// <summary>
        /// Seconds each bar tween waits before it starts, while the overlay already shows the new
        /// value; AnimateSliderTime is the length of the tween itself.
        /// </summary>
        public float DelayTime = 0.4f;
        // Current Value
        private float accelerationValue;
        /// <summary>
        /// These fields keep each bar's fill from the previous selection so the next car can be
        /// compared with it. They start at 0, so the first car's nonzero bars take the increasing
        /// branch.
        /// </summary>
        private float topSpeedValue;
        private float nitroPowerValue;

        // Value to Animate to
        private float tempAccValue;
        /// <summary>
        /// Targets computed for the car being shown; each Handle method copies its target into the
        /// stored value after queuing its tween.
        /// </summary>
        private float tempSpdValue;
        private float tempNitValue;

        // CarConfig
        private CarConfig carConfig;
        private Sprite carLogo;

        private string carName = string.Empty;
        
        /// <summary>
        /// Positive constants set in Awake and passed to the Convert methods with the stats when
        /// the acceleration and nitro texts are built.
        /// </summary>
        private float convertFactorTorqueInSeconds;
        private float convertFactorNitroPowerInKMH;

        private void Awake()
        {
            this.convertFactorTorqueInSeconds = System.Math.Abs(-0.00425f);
            this.convertFactorNitroPowerInKMH = System.Math.Abs(0.0033333334f);

            instance = this;
        }

        public static ShowCarInformation GetInstance()
        {
            return instance;
        }

        public CarConfig GetCurrentSelectedCarConfig()
        {
            // Returns the config from the last selection event that carried one, or null before
            // any did.
            return carConfig;
        }

        #region Callbacks

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnChangeSelectionEvent(WelbeVel.Events.SelectionValueEvent evt)
        {
            base.OnChangeSelectionEvent(evt);

            if (!this.IsEnabled)
                return;

            // A null first parameter keeps the car selected before, and the view is still redrawn
            // with it.
            if (evt.Parameters[0].Value != null)
            {
                this.carConfig = evt.Parameters[0].Value as CarConfig;
            }

            UpdateInformation();
        }
        #endregion

        private void UpdateInformation()
        {
            // A cost of zero or less hides the price label. Any positive cost shows it as a plain
            // number, so 15000 becomes "15000".
            if (this.carConfig.CarCost <= 0)
            {
                this.CarPrice.gameObject.SetActive(false);
            }
            else if (this.carConfig.CarCost > 0)
            {
                this.CarPrice.gameObject.SetActive(true);
                this.CarPrice.text = string.Format("{0}", this.carConfig.CarCost);
            }

            bool unlocked = this.carConfig.GetUnlocked();

            if (unlocked)
            {
                this.HandleCarPrice(true);
            }
            else
            {
                this.HandleCarPrice(false);
            }

            this.carName = this.carConfig.CarName;
            this.carLogo = this.carConfig.CarLogo;

           

            this.CarName.text = this.carName;
            this.CarLogo.sprite = this.carLogo;
            
            // Tweens still running for the car shown before would overwrite this car's bars.
            LeanTween.cancel(gameObject);
            // Acceleration Slider
            HandleAccelerationInformation();
            // Top Speed Slider
            HandleTopSpeedInformation();
            // Nitro Power Slider
            HandleNitroPowerInformation();

            // The upgraded engine torque less 2000 is converted with the torque factor and shown
            // with two decimals and " s". Top speed is shown as stored with " km/h". Nitro is
            // converted and shown with no decimals and " km/h".
            this.AccelerationText.text = string.Format("{0:0.00} {1}", Convert.ReturnTorqueInSeconds(this.carConfig.CarStatsWithUpgrades.EngineToqrue - 2000f, this.convertFactorTorqueInSeconds), "s");
            this.TopSpeedText.text = string.Format("{0} {1}", this.carConfig.CarStatsWithUpgrades.MaxSpeed, "km/h");
            this.NitroPowerText.text = string.Format("{0:0} {1}", Convert.ReturnNitroPowerInKMH(this.carConfig.CarStatsWithUpgrades.Nitro, convertFactorNitroPowerInKMH), "km/h");
        }

        /// <summary>
        /// Both branches fade over 0.5 s with CrossFadeAlpha, ignoring time scale. CarPrice,
        /// CoinImage and both buttons must be assigned; LockImage and DisabledCarPlane may be null.
        /// </summary>
        private void HandleCarPrice(bool unlocked)
        {
            if (unlocked)
            {
                this.CarPrice.CrossFadeAlpha(0f, 0.5f, true);
                this.CoinImage.CrossFadeAlpha(0f, 0.5f, true);
                if (this.LockImage != null)
                    this.LockImage.gameObject.SetActive(false);
                if (this.DisabledCarPlane != null)
                    this.DisabledCarPlane.SetActive(false);
                // Camera rotation is allowed only while the car shown is unlocked.
                CameraRotate.IsEnabled = true;

                // The button images change colour at once, white here and fully transparent in the
                // locked branch, while their labels fade.
                this.UpgradeButton.image.color = Color.white;
                this.ColorButton.image.color = Color.white;

                this.UpgradeButton.gameObject.GetComponentInChildren<Text>().CrossFadeAlpha(1f, 0.5f, true);
                this.ColorButton.gameObject.GetComponentInChildren<Text>().CrossFadeAlpha(1f, 0.5f, true);
            }
            else
            {
                this.CarPrice.CrossFadeAlpha(1f, 0.5f, true);
                this.CoinImage.CrossFadeAlpha(1f, 0.5f, true);
                if (this.LockImage != null)
                    this.LockImage.gameObject.SetActive(true);
                if (this.DisabledCarPlane != null)
                    this.DisabledCarPlane.SetActive(true);
                CameraRotate.IsEnabled = false;

                this.UpgradeButton.image.color = new Color(0, 0, 0, 0);
                this.ColorButton.image.color = new Color(0, 0, 0, 0);

                this.UpgradeButton.gameObject.GetComponentInChildren<Text>().CrossFadeAlpha(0f, 0.5f, true);
                this.ColorButton.gameObject.GetComponentInChildren<Text>().CrossFadeAlpha(0f, 0.5f, true);
            }

            // Interactable follows the unlock state after either branch, so a locked car's hidden
            // buttons also ignore clicks.
            this.UpgradeButton.interactable = unlocked;
            this.ColorButton.interactable = unlocked;
        }

        #region Update Information

        /// <summary>
        /// Worked case: the stored value is 0.6 and the new target 0.4. The negative overlay is set
        /// to 0.6 and the main bar drops to 0.4 at once. After DelayTime the overlay tweens from
        /// 0.6 to 0.4 over AnimateSliderTime, shrinking the marked loss. For an increase from 0.4
        /// to 0.6, the positive overlay goes to 0.6 at once and the main bar tweens up from 0.4. An
        /// equal value starts no tween and changes no image.
        /// </summary>
        private void HandleAccelerationInformation()
        {
            // The upgraded torque is scaled by ConvertBetweenZeroAndOne with 900. The result is
            // used as a fill amount, which Image clamps to 0..1.
            tempAccValue = Convert.ConvertBetweenZeroAndOne(900f, this.carConfig.CarStatsWithUpgrades.EngineToqrue);

            float difference = tempAccValue - accelerationValue;			// Get the difference between the values
            if (difference < 0)													// Check for negative
            {																	// if its negative we need to decrement the slidervalue
                AccelerationSliderNegativeValue.fillAmount = accelerationValue;
                AccelerationSlider.fillAmount = tempAccValue;
                AccelerationSliderPositiveValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueNegativeAcc, accelerationValue, tempAccValue, AnimateSliderTime).setDelay(DelayTime);
            }
            else if (difference > 0)											// Check for positive
            {																	// If its positive we need to increment the slidervalue
                AccelerationSliderPositiveValue.fillAmount = tempAccValue;
                AccelerationSliderNegativeValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueAcc, accelerationValue, tempAccValue, AnimateSliderTime).setDelay(DelayTime);
            }

            // The target is stored at once, before the delayed tween runs, so the next selection
            // compares against it even if the bar is still moving.
            accelerationValue = tempAccValue;
        }

        /// <summary>
        /// Same scheme as acceleration, with the upgraded max speed scaled against 420.
        /// </summary>
        private void HandleTopSpeedInformation()
        {
            tempSpdValue = Convert.ConvertBetweenZeroAndOne(420f, this.carConfig.CarStatsWithUpgrades.MaxSpeed);

            float difference = tempSpdValue - topSpeedValue;                    // Get the difference between the values
            if (difference < 0)													// Check for negative
            {																	// if its negative we need to decrement the slidervalue
                TopSpeedSliderNegativeValue.fillAmount = topSpeedValue;
                TopSpeedSlider.fillAmount = tempSpdValue;
                TopSpeedSliderPositiveValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueNegativeSpd, topSpeedValue, tempSpdValue, AnimateSliderTime).setDelay(DelayTime);
            }
            else if (difference > 0)											// Check for positive
            {																	// If its positive we need to increment the slidervalue
                TopSpeedSliderPositiveValue.fillAmount = tempSpdValue;
                TopSpeedSliderNegativeValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueSpd, topSpeedValue, tempSpdValue, AnimateSliderTime).setDelay(DelayTime);
            }

            topSpeedValue = tempSpdValue;
        }

        /// <summary>
        /// Same scheme again, with the upgraded nitro value scaled against 10000.
        /// </summary>
        private void HandleNitroPowerInformation()
        {
            tempNitValue = Convert.ConvertBetweenZeroAndOne(10000f, this.carConfig.CarStatsWithUpgrades.Nitro);

            float difference = tempNitValue - nitroPowerValue;                  // Get the difference between the values
            if (difference < 0)													// Check for negative
            {																	// if its negative we need to decrement the slidervalue
                NitroPowerSliderNegativeValue.fillAmount = nitroPowerValue;
                NitroPowerSlider.fillAmount = tempNitValue;
                NitroPowerSliderPositiveValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueNegativeNit, nitroPowerValue, tempNitValue, AnimateSliderTime).setDelay(DelayTime);
            }
            else if (difference > 0)											// Check for positive
            {																	// If its positive we need to increment the slidervalue
                NitroPowerSliderPositiveValue.fillAmount = tempNitValue;
                NitroPowerSliderNegativeValue.fillAmount = 0f;
                LeanTween.value(gameObject, OnUpdateTweenValueNit, nitroPowerValue, tempNitValue, AnimateSliderTime).setDelay(DelayTime);
            }

            nitroPowerValue = tempNitValue;
        }

        /// <summary>
        /// The increase tweens move the main bar through these callbacks.
        /// </summary>
        private void OnUpdateTweenValueAcc(float value)
        {
            AccelerationSlider.fillAmount = value;
        }

        private void OnUpdateTweenValueSpd(float value)
        {
            TopSpeedSlider.fillAmount = value;
        }

        private void OnUpdateTweenValueNit(float value)
        {
            NitroPowerSlider.fillAmount = value;
        }

        /// <summary>
        /// The decrease tweens shrink the negative overlay through these callbacks, toward the
        /// value the main bar already shows.
        /// </summary>
        private void OnUpdateTweenValueNegativeAcc(float value)
        {
            AccelerationSliderNegativeValue.fillAmount = value;
        }

        private void OnUpdateTweenValueNegativeSpd(float value)
        {
            TopSpeedSliderNegativeValue.fillAmount = value;
        }

        private void OnUpdateTweenValueNegativeNit(float value)
        {
            NitroPowerSliderNegativeValue.fillAmount = value;
        }
        #endregion
    }
}
