namespace VELVADOR.NotificationSystem
{
    using UnityEngine;
    using UnityEngine.UI;
    using VELVADOR.NFS;

    /// <summary>
    /// Shows short messages through a ShowNotification and its Text. ShowMessage is static and goes
    /// to the instance that woke last; without one in the scene it does nothing.
    /// </summary>
    public class NotificationSystem : MonoBehaviour
    {
        public ShowNotification Notification;
        public Text MessageText;

        /// <summary>
        /// Seconds a message stays before it is hidden again.
        /// </summary>
        private const float ShowTime = 2f;

        private static NotificationSystem instance;
        private bool animate;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Shows the message; a newer message replaces the one shown.
        /// </summary>
        /// <param name="animate">Fade in and out instead of switching at once.</param>
        /// <param name="autoHide">Hide the message again after ShowTime seconds.</param>
        public static void ShowMessage(string message, bool animate, bool autoHide)
        {
            if (instance == null)
            {
                return;
            }

            instance.Show(message, animate, autoHide);
        }

        private void Show(string message, bool animate, bool autoHide)
        {
            this.MessageText.text = message;
            this.animate = animate;
            // A hide planned for an earlier message must not cut this one short.
            CancelInvoke("Hide");

            if (animate)
            {
                this.Notification.Show();
            }
            else
            {
                SetVisible(true);
            }

            if (autoHide)
            {
                Invoke("Hide", ShowTime);
            }
        }

        private void Hide()
        {
            if (this.animate)
            {
                this.Notification.Hide();
            }
            else
            {
                SetVisible(false);
            }
        }

        private void SetVisible(bool state)
        {
            this.Notification.CanvasGroup.alpha = state ? 1f : 0f;
            this.Notification.SetCanvasGroupState(state);
        }
    }
}
