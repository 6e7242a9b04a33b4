/*
 * Turns a car information object on or off from custom action events handled while enabled. A true
 * first parameter deactivates CarInformationGO; false activates it.
 */
using UnityEngine;
using WelbeVel.Events;
using WelbeVel.UI;

namespace VELVADOR.UI
{
    public class ShowHideCarInformation : BaseEventHandler
    {
        public GameObject CarInformationGO;
        public float AnimateTime = 1f;
        RectTransform BarTarget;
        Vector3 newPos = Vector3.zero;
        Vector3 DefaultPos;
        
        private void Awake()
        {
            BarTarget = gameObject.GetComponent<RectTransform>();
            DefaultPos = BarTarget.localPosition;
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

        protected override void OnCustomActionEvent(WelbeVel.Events.CustomActionEvent evt)
        {
            base.OnCustomActionEvent(evt);

            if (!this.IsEnabled)
                return;

            // The first parameter must hold a boolean; the unboxing cast throws for any other type
            // or for null.
            SwitchState((bool)evt.Parameters[0].Value);
        }
        #endregion

        private void SwitchState(bool state)
        {
            if (state)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        private void Show()
        {
            // CarInformationGO must be assigned, since neither Show nor Hide checks it.
            CarInformationGO.SetActive(true);
        }

        private void Hide()
        {
            CarInformationGO.SetActive(false);
        }
    }
}
