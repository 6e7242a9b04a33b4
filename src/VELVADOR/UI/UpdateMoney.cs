/*
 * Shows the player's money as a currency label and counts it up or down with LeanTween when a
 * custom action event reports a new balance. FromValue holds the value on display and ToValue the
 * target. isAnimating blocks new events while a count runs, and for the first half second after
 * Awake. On completion the label gets the exact target and the pulsing coin is reset. If the
 * balance in Global has moved on meanwhile, a new count starts from there.
 */
using System.Globalization;
using UnityEngine;
using WelbeVel.UI.Unity;

namespace VELVADOR.UI
{
    public class UpdateMoney : UnityUILabel
    {
        private int FromValue;
        private int ToValue; 
        private bool isAnimating;

        /// <summary>
        /// When true, Awake shows the balance at once and ignores events for 0.5 s, until
        /// SwitchAnimationOn clears both flags.
        /// </summary>
        public bool startup = true;
        public float AnimateTime = 0.5f;

        private NumberFormatInfo nfi;

        public LeanTweenType TweenTypeMoney;
        public LeanTweenType TweenTypeCoin;
        public float AnimateTimeCoin = 0.4f;
        public float DelayTime;
        public GameObject CoinGO;

        
        #region Callbacks

        protected override void Awake()
        {
            base.Awake();
            // Sets up en-US currency formatting with no decimal digits and the given symbol; every
            // label text passes through CurrencyFormat.
            this.SetCultureInfo(0, string.Empty);

            if (this.startup)
            {
                this.isAnimating = true;
                this.Invoke("SwitchAnimationOn", 0.5f);
                this.Label.text = this.CurrencyFormat(NFS.Global.Money);
            }		
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Awake runs before OnEnable, so this start value is read after the label was first
            // set; each re-enable restarts counting from the current balance.
            FromValue = VELVADOR.NFS.Global.GetMoney();
            Debug.Log("Set Fromvalue: " + FromValue);
        }

        void DelayedCheck()
        {
            ToValue = VELVADOR.NFS.Global.GetMoney();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
        #endregion

        public void SwitchAnimationOn()
        {
            startup = false;
            isAnimating = false;
        }

        protected override void OnCustomActionEvent(WelbeVel.Events.CustomActionEvent evt)
        {
            base.OnCustomActionEvent(evt);

            if (!this.IsEnabled)
                return;

            // While a count is running, further changes are not queued; OnComplete then counts on
            // to the balance as it stands. FromValue moves to ToValue only in OnComplete.
            if (!isAnimating)
            {
                isAnimating = true;

                // The event's first parameter carries the new balance as an int.
                ToValue = evt.Parameters[0].IntType;
                Debug.Log("FromValue: " + FromValue + " || ToValue: " + ToValue);
                UpdateLabel();
            }
        }

        protected override void UpdateLabel()
        {
            Debug.Log("Tween the value with the values off || FromValue: " + FromValue + " || ToValue: " + ToValue);
            // With an unchanged value no tween starts, so nothing is animating.
            if (FromValue != ToValue)
            {
                // The tween runs from the shown value to the new one, for example 1000 to 1500
                // over AnimateTime after DelayTime, and OnUpdateCallback shows each float in
                // between. The coin scales to 1.2 and back in a ping-pong loop until OnComplete
                // cancels it.
                LeanTween.value(this.gameObject, new System.Action<float>(OnUpdateCallback), FromValue, ToValue, AnimateTime).setDelay(DelayTime).setEase(TweenTypeMoney).setOnComplete(OnComplete);
                if(this.CoinGO != null)
                    LeanTween.scale(CoinGO, new Vector3(1.2f, 1.2f, 1.2f), AnimateTimeCoin).setDelay(DelayTime).setEase(TweenTypeCoin).setLoopPingPong();
            }
            else
            {
                isAnimating = false;
            }
        }

        public void OnComplete()
        {
            Debug.Log("Money With Currency Format: " + CurrencyFormat(ToValue));
            // Writing ToValue here makes the final text exact, whatever float the last tween step
            // produced.
            this.Label.text = this.CurrencyFormat(ToValue);
            FromValue = ToValue;

            isAnimating = false;
            if (this.CoinGO != null)
            {
                CoinGO.transform.localScale = Vector3.one;
                LeanTween.cancel(CoinGO);
            }

            // A change that came while counting counts on from here.
            if (ToValue != VELVADOR.NFS.Global.GetMoney())
            {
                isAnimating = true;
                DelayedCheck();
            }
        }

        public void OnUpdateCallback(float value)
        {
            this.Label.text = this.CurrencyFormat(value);
        }

        #region NumberFormatting

        /// <summary>
        /// Formats with "C" and the stored format info, so 1234.6 rounds to 1,235 with the
        /// configured symbol.
        /// </summary>
        private string CurrencyFormat(float value)
        {
            return string.Format("{0}", value.ToString("C", this.nfi));
		}
	
		private void SetCultureInfo(int decimalDigits, string symbol)
		{
			// A fresh NumberFormatInfo from en-US without user overrides, so grouping does not
			// depend on the device's settings.
			this.nfi = new CultureInfo("en-US", false).NumberFormat;
			this.nfi.CurrencyDecimalDigits = decimalDigits;
			this.nfi.CurrencySymbol = symbol;
			
		}
        #endregion
    }
}
