/*
 * Slides a bar sideways with LeanTween in answer to custom action events handled while enabled.
 * The first event parameter is either a boolean or a string matched against AnimateBar's bar
 * names. True or the upgrade bar name moves the bar out to NewValue; false or the bottom bar name
 * moves it back to its starting position. Any other string or parameter type leaves the bar in
 * place.
 */
using UnityEngine;
using WelbeVel.UI;

namespace VELVADOR.UI
{
    public class ShowHideButton : BaseEventHandler
    {
        public float AnimateTime = 1f;
        RectTransform BarTarget;
        Vector3 newPos = Vector3.zero;
        Vector3 DefaultPos;
        /// <summary>
        /// Target x used by Hide; y and z keep their starting values.
        /// </summary>
        public float NewValue;

        private void Awake()
        {
            BarTarget = gameObject.GetComponent<RectTransform>();
            // The starting position is captured once in Awake and serves as the target for Show;
            // LeanTween.move on a RectTransform moves its anchored position.
            DefaultPos = BarTarget.anchoredPosition3D;
        }

        #region CallBacks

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
            
            if (evt.Parameters[0].TypeFilled == UIValueType.Boolean)
            {
                SwitchState((bool)evt.Parameters[0].Value);
            }
            if (evt.Parameters[0].TypeFilled == UIValueType.String)
            {
                if ((string)evt.Parameters[0].Value == AnimateBar.UpgradeBarName)
                {
                    SwitchState(true);
                }
                else if ((string)evt.Parameters[0].Value == AnimateBar.BottomBarName)
                {
                    SwitchState(false);
                }
            }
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
            newPos = DefaultPos;

            LeanTween.move(BarTarget, newPos, AnimateTime);
        }

        private void Hide()
        {
            newPos = DefaultPos;
            // For a start position of (0, -50, 0) and a NewValue of 400, the bar tweens to (400,
            // -50, 0) over AnimateTime.
            newPos.x = NewValue;

            LeanTween.move(BarTarget, newPos, AnimateTime);
        }
    }
}
