/*
 * Fades a notification in or out by driving its CanvasGroup alpha through the AlphaAnimation base.
 * Show and Hide record the direction before starting the fade. The completion callbacks then call
 * SetCanvasGroupState(true) only after a finished fade-in, and with false only after a finished
 * fade-out.
 */
using UnityEngine;
using WelbeVel.Animations;

namespace VELVADOR.NFS
{
    public class ShowNotification : AlphaAnimation
    {
        protected override void Start()
        {
            // Without a CanvasGroup no target is set, and the update callback does nothing.
            if (this.CanvasGroup != null)
                SetTarget(this.CanvasGroup.gameObject);
        }

        public override void OnUpdateCallback(float value)
        {
            if (this.CanvasGroup != null)
                this.CanvasGroup.alpha = value;
        }

        public override void OnCompleteIn()
        {
            if (this.AnimationType == AnimationType.AnimateIn)
            {
                SetCanvasGroupState(true);
            }
        }

        public override void Show()
        {
            this.AnimationType = AnimationType.AnimateIn;
            base.Show();
        }

        public override void Hide()
        {
            this.AnimationType = AnimationType.AnimateOut;
            base.Hide();
        }

        public override void OnCompleteOut()
        {
            base.OnCompleteOut();

            if (this.AnimationType == AnimationType.AnimateOut)
            {
                SetCanvasGroupState(false);
            }
        }
    }
}
