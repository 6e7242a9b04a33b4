/*
 * Displays a race level group's name and its locked or unlocked artwork, and pays a one-time
 * reward when the group's config reports it fully unlocked. Awake builds PlayerPrefs keys for each
 * group from its name. OnEnable subscribes to the config's OnFullyUnlocked event, refreshes the
 * name and reads the unlock state; OnDisable unsubscribes. The completion handler checks and sets
 * a saved flag before adding money and raising a notification through the event system.
 */
using TorviMex.Core;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

namespace VELVADOR.UI
{
    public class ShowLevelGroupInformation : MonoBehaviour
    {
        [SerializeField]
        private RaceLevelGroupConfig config;

        private bool unlocked;
        private NotificationEvent notificationEvent;
        private string lvlGrpName;

        /// <summary>
        /// Key prefixes; Awake appends the group's name so each group keeps its own flags, and the
        /// properties below depend on Awake having run.
        /// </summary>
        private string notificationCompletedFWSPrefix = "NCFWS_PREFIX_";
        private string notificationCompletedNWSPrefix = "NCNWS_PREFIX_";

        public Image LevelGroupImage;
        public Text LevelGroupName;

        public Sprite UnlockedImage;
        public Sprite LockedImage;

        /// <summary>
        /// Notification IDs raised after completion, one for each outcome.
        /// </summary>
        private static int NotificationCompletedFWS_ID = 2;
        private static int NotificationCompletedNWS_ID = 3;

        private int RewardFullyCompleted;
        private int RewardNotFullyCompleted;

        #region Properties

        public RaceLevelGroupConfig Config { get { return this.config; } set { this.config = value; } }

        #region Notification properties

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0; a missing key reads as false.
        /// </summary>
        public bool ShowedNotificationCompletedWithFullStars
        {
            get { return PlayerPrefs.GetInt(this.notificationCompletedFWSPrefix, 0) == 1 ? true : false; }
            set { PlayerPrefs.SetInt(this.notificationCompletedFWSPrefix, value == true ? 1 : 0); }
        }
        public bool ShowedNotificationCompletedNotFullStars
        {
            get { return PlayerPrefs.GetInt(this.notificationCompletedNWSPrefix, 0) == 1 ? true : false; }
            set { PlayerPrefs.SetInt(this.notificationCompletedNWSPrefix, value == true ? 1 : 0); }
        }

        #endregion

        #endregion

        #region Callbacks

        void Awake()
        {
            this.notificationCompletedFWSPrefix += this.config.LevelGroupName;
            this.notificationCompletedNWSPrefix += this.config.LevelGroupName;

            // Money added on completion: 2000 with all stars, 100 otherwise.
            this.RewardFullyCompleted = 2000;
            this.RewardNotFullyCompleted = 100;
        }

        void OnEnable()
        {
            // The handler is removed again in OnDisable, so only enabled views react and repeated
            // enables don't add it twice.
            this.config.OnFullyUnlocked += OnCompleted;
            lvlGrpName = this.config.LevelGroupName;
            UpdateInformation();

            unlocked = config.CheckUnlockedState();
            HandleUnlocked();
        }

        void OnDisable()
        {
            this.config.OnFullyUnlocked -= OnCompleted;
        }
        #endregion
        private void UpdateInformation()
        {
            if (this.LevelGroupName != null)
            {
                LevelGroupName.text = lvlGrpName;
            }

        }

        private void HandleUnlocked()
        {
            if (unlocked)
            {
                if(this.LevelGroupImage != null)
                LevelGroupImage.sprite = UnlockedImage;

                if(this.LevelGroupName != null)
                LevelGroupName.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                // A locked group shows LockedImage and keeps its name text but makes it fully
                // transparent.
                if (this.LevelGroupImage != null)
                LevelGroupImage.sprite = LockedImage;

                if (this.LevelGroupName != null)
                LevelGroupName.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        private void OnCompleted(bool allStars)
        {
            Debug.Log("allStars: " + allStars);
            // The two flags are separate. A group first completed without all stars pays 100, and
            // completing it later with all stars pays 2000 more; repeating either outcome pays
            // nothing.
            if (allStars)
            {
                // The flag is set before paying, and it lives in PlayerPrefs, so it outlasts this
                // component.
                if (!this.ShowedNotificationCompletedWithFullStars)
                {
                    ShowedNotificationCompletedWithFullStars = true;
                    NFS.Global.AddMoney(RewardFullyCompleted);
                    this.notificationEvent = new NotificationEvent();
                    this.notificationEvent.ID = NotificationCompletedFWS_ID;
                    this.notificationEvent.OverrideValues = false;
                    
                    EventSystem.Instance.Raise(this.notificationEvent);
                }
            }
            else
            {
                if (!this.ShowedNotificationCompletedNotFullStars)
                {
                    ShowedNotificationCompletedNotFullStars = true;
                    NFS.Global.AddMoney(RewardNotFullyCompleted);
                    this.notificationEvent = new NotificationEvent();
                    this.notificationEvent.ID = NotificationCompletedNWS_ID;
                    this.notificationEvent.OverrideValues = false;

                    EventSystem.Instance.Raise(this.notificationEvent);
                }
            }
        }
    }
}
