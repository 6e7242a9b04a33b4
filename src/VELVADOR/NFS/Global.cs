using UnityEngine;
using WelbeVel.Events;

namespace VELVADOR.NFS
{
    /// <summary>
    /// Player-wide values kept in PlayerPrefs, so they hold across scenes and launches.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// ID of the CustomActionEvent that AddMoney raises; a money label listens with this ID.
        /// It is not 0, because ID 0 reaches every handler.
        /// </summary>
        public const int MoneyChangedEventID = 20;

        private const string MONEY_PREFIX = "MoneyPrefix";
        private const string GOLD_PREFIX = "GoldPrefix";
        private const string CONTROL_ID_PREFIX = "ControlIDPrefix";
        private const string TUTORIAL_STATE_PREFIX = "TutorialStatePrefix";
        private const string USE_KM_PREFIX = "UseKmMetricStatePrefix";

        /// <summary>
        /// Setting Money directly tells no label; AddMoney does.
        /// </summary>
        public static int Money
        {
            get { return PlayerPrefs.GetInt(MONEY_PREFIX, 0); }
            set { PlayerPrefs.SetInt(MONEY_PREFIX, value); }
        }

        public static int Gold
        {
            get { return PlayerPrefs.GetInt(GOLD_PREFIX, 0); }
            set { PlayerPrefs.SetInt(GOLD_PREFIX, value); }
        }

        /// <summary>
        /// Steering scheme 0 to 3 (see Controls). Until one is chosen it is 2, the arrow buttons,
        /// the scheme the tutorial's choice panel marks when it opens.
        /// </summary>
        public static int ControlID
        {
            get { return PlayerPrefs.GetInt(CONTROL_ID_PREFIX, 2); }
            set { PlayerPrefs.SetInt(CONTROL_ID_PREFIX, value); }
        }

        /// <summary>
        /// True once the tutorial race has been finished.
        /// </summary>
        public static bool TutorialState
        {
            get { return PlayerPrefs.GetInt(TUTORIAL_STATE_PREFIX, 0) == 1; }
            set { PlayerPrefs.SetInt(TUTORIAL_STATE_PREFIX, value ? 1 : 0); }
        }

        /// <summary>
        /// True shows speeds in km/h, false in mph; km/h until chosen otherwise.
        /// </summary>
        public static bool UseKmMetricState
        {
            get { return PlayerPrefs.GetInt(USE_KM_PREFIX, 1) == 1; }
            set { PlayerPrefs.SetInt(USE_KM_PREFIX, value ? 1 : 0); }
        }

        public static int GetMoney()
        {
            return Money;
        }

        /// <summary>
        /// Adds the amount (a negative one takes money away) and raises a CustomActionEvent with
        /// MoneyChangedEventID whose first parameter holds the new balance.
        /// </summary>
        public static void AddMoney(int amount)
        {
            Money += amount;

            MetaData balance = new MetaData();
            balance.IntType = Money;

            CustomActionEvent evt = new CustomActionEvent();
            evt.ID = MoneyChangedEventID;
            evt.Parameters = new MetaData[] { balance };

            EventSystem.Instance.Raise(evt);

            // The classic menu's profile, while it is open, shows the new balance too.
            ProfileInformation profile = Object.FindObjectOfType<ProfileInformation>();
            if (profile != null)
                profile.UpdateProfileInformation();
        }
    }
}
