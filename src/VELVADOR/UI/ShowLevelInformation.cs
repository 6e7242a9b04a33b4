/*
 * Shows one race level's name, lock state and earned stars, and starts the level from its Play
 * button. Awake loads the shared database once and hooks up the button; each OnEnable reloads the
 * config and refreshes the view. Playing stores the level and its group's scene in the database's
 * race information, then raises PlayLevelEvent.
 */
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

namespace VELVADOR.UI
{
    public class ShowLevelInformation : MonoBehaviour
    {
        [SerializeField]
        private RaceLevelConfig config;
        public Button PlayButton;
        public Text LevelName;

        public Image[] StarsFilled;
        private Text btnText;

        private const string UnlockedText = "Play";
        private const string LockedText = "Locked";

        public RaceLevelConfig Config { get { return this.config; } set { this.config = value; } }

        /// <summary>
        /// Static, so all instances share one database; the Resources load runs only while it is
        /// null.
        /// </summary>
        private static RaceGameDatabase Database;

        void Awake()
        {
            if (Database == null)
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;

            if (this.PlayButton != null)
            {
                this.btnText = this.PlayButton.GetComponentInChildren<Text>();
                // Added once in Awake, so re-enabling the view does not add the listener again.
                this.PlayButton.onClick.AddListener(this.PlayLevel);
            }
        }

        void OnEnable()
        {
            this.config.Load();
            GetInformation();

        }

        /// <summary>
        /// Enable and Disable need PlayButton, because btnText is found only when it is assigned,
        /// and they also need LevelName.
        /// </summary>
        private void Enable()
        {
            this.PlayButton.interactable = true;
            this.btnText.text = UnlockedText;
            this.LevelName.color = Color.white;
        }

        private void Disable()
        {
            this.PlayButton.interactable = false;
            this.btnText.text = LockedText;
            this.LevelName.color = Color.grey;
        }

        private void CheckState()
        {
            if (this.config == null)
                return;

            if (this.config.Unlocked)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        private void GetInformation()
        {
            this.CheckState();
            if (this.LevelName != null)
            {
                this.LevelName.text = this.config.LevelName;
            }

            this.CheckStars();
        }

        private void CheckStars()
        {
            if (this.StarsFilled == null)
                return;
            if (this.config == null)
                return;

            this.config.Load();
            int stars = this.config.Stars;

            // Fills the first Stars images. With three images and 2 stars the fills are 1, 1, 0;
            // zero or fewer stars empties them all, and more stars than images fills them all.
            for (int i = 0; i < this.StarsFilled.Length; i++)
            {
                Image img = this.StarsFilled[i];
                if (i < stars)
                {
                    img.fillAmount = 1f;
                }
                else if (i >= stars)
                {
                    img.fillAmount = 0f;
                }
            }
        }

        private void UnlockStars()
        {

        }

        private void PlayLevel()
        {
            // Both values are stored in RaceInformation before PlayLevelEvent is raised; the event
            // itself carries nothing set here.
            Database.RaceInformation.SetLevelConfig(this.config);
            Database.RaceInformation.SetSceneName(this.config.Group.SceneName);

            EventSystem.Instance.Raise(new PlayLevelEvent());
        }
    }
}
