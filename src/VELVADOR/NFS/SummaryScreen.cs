/*
 * Shows the end-of-race summary panel and settles its outcome. Each time the panel is enabled it
 * starts pulse animations, shows the level group name, and flags whether the player can afford an
 * upgrade or a locked car. Outside code then passes the race outcome to SetResult, which sets the
 * buttons, fills or animates the stars, reports analytics, saves unlocks on a win and works out a
 * reward from the finishing position. That reward is added to money, counted up on screen and
 * passed doubled to SuperSonic for the rewarded video. Most methods read the current race from
 * Database.RaceInformation, and the Restart, Continue and ToMenu buttons load scenes through Load
 * and the LoadingScreen.
 */
using System;
using System.Collections;
using TorviMex.Core;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
    public class SummaryScreen : MonoBehaviour
    {
        #region Fields

        public MonetizationDatabase MonetizationDatabase;
        public RaceGameDatabase Database;

        public Text LevelNameText;
        public Text ResultText;
        public Text RewardText;
        public Text PositionText;
        public Text TimeText;

        public AnaliticsBehaviour analitics;

        public GameObject Panel_Failed;
        public GameObject Panel_Completed;

        public GameObject ContinueButton;
        public GameObject RestartButton;

        public GameObject CanUpgradeImage;
        public GameObject CanBuyCarImage;

        public CanvasGroup LoadingScreenCanvas;
        /// <summary>
        /// Written only by Load, which passes it straight to the LoadingScreen.
        /// </summary>
        string loadSceneName = string.Empty;
        private RaceLevelConfig level;

        public Image StarFill1;
        public Image StarFill2;
        public Image StarFill3;

        public bool AnimateStars;
        /// <summary>
        /// Scene name that ToMenu loads.
        /// </summary>
        public string MenuSceneName = "Menu2";
        /// <summary>
        /// Seconds each star's fill loop runs. Stars fill one after another, so three stars at the
        /// defaults take about 3 × (0.2 + 0.5) = 2.1 s.
        /// </summary>
        public float AnimateTime = 0.5f;
        /// <summary>
        /// Seconds to wait before each star starts filling.
        /// </summary>
        public float DelayTime = 0.2f;

        public OverAllSounds SoundHandler;

        public SuperSonicBehaviour SuperSonic;

        public GameObject DoubleRewardGO;

        public LoadingScreen LoadingScreen;

        #endregion

        #region Unity lifecycle

        /// <summary>
        /// Unity runs Awake before OnEnable, so the databases that OnEnable reads are loaded here
        /// if the inspector left them empty. Both hint images start hidden, so only CheckIfCanBuy
        /// can show them.
        /// </summary>
        void Awake()
        {
            if (MonetizationDatabase == null)
            {
                MonetizationDatabase = (MonetizationDatabase)Resources.Load("MonetizationDatabase");
            }
            if (Database == null)
            {
                Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            }
            CanUpgradeImage.SetActive(false);
            CanBuyCarImage.SetActive(false);
        }

        /// <summary>
        /// Runs every time the panel is shown. The LoadingScreen lookup happens here, so the button
        /// handlers that call Load have it by the time they run.
        /// </summary>
        void OnEnable()
        {
            AnimateDoubleReward();
            SetLevelInformation(Database.RaceInformation.LevelConfig.Group.LevelGroupName);
            CheckIfCanBuy();
            if(LoadingScreen == null)
            {
                LoadingScreen = FindObjectOfType<LoadingScreen>();
            }
        }

        #endregion

        #region Buttons

        public void AnimateDoubleReward()
        {
            // Pulses the double-reward object to 1.1 scale and back every 0.5 s, looping.
            LeanTween.scale(DoubleRewardGO, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setLoopPingPong();
        }
        /// <summary>
        /// The doubled amount shown in the video offer was already handed to SuperSonic by
        /// SetRewardAmount.
        /// </summary>
        public void DoubleReward()
        {
            Debug.Log("Double The Reward!");
            analitics.PlayerPressedButton("Summary" + Database.RaceInformation.LevelConfig.LevelName, "DoubleReward");
            SuperSonic.ShowRewardedVideo();
        }

        public void AnimateResult(int result)
        {
            // Counts from 0 up to the reward over 2 s after a 0.5 s delay. Each step calls
            // OnUpdateCallback, which overwrites the "$ amount" text that SetRewardAmount just
            // wrote.
            LeanTween.value(gameObject, OnUpdateCallback, 0, (float)result, 2.0f).setDelay(0.5f).setOnComplete(OnComplete);
        }

        public void Restart()
        {
            // An empty scene name exits before the time scale is touched.
            if (Database.RaceInformation.SceneName == string.Empty)
            {
                return;
            }

            // Time.timeScale carries over across scene loads in Unity, so it is set back to normal
            // speed before reloading.
            Time.timeScale = 1f;

            Load(Database.RaceInformation.SceneName);
        }

        void DelayedSwitchSound()
        {
            SoundHandler.SwitchSoundState();
        }

        /// <summary>
        /// Loads the same RaceInformation scene as Restart, but leaves Time.timeScale as it is.
        /// </summary>
        public void Continue()
        {
            Load(Database.RaceInformation.SceneName);
        }

        public void ToMenu()
        {
            Load(MenuSceneName);
        }

        /// <summary>
        /// Empty names are ignored. If no LoadingScreen was found, the name is stored and nothing
        /// is loaded.
        /// </summary>
        private void Load(string sceneName)
        {
            if (sceneName == string.Empty)
            {
                return;
            }

            loadSceneName = sceneName;
            if(LoadingScreen != null)
            {
                LoadingScreen.Load(loadSceneName);
            }
        }

        void DelayedLoading()
        {
        }

        #endregion

        #region Setters

        public void SetLevelInformation(string name)
        {
            LevelNameText.text = name;
        }

        void SetPositionText(int pos)
        {
            PositionText.text = string.Format("{0} {1}", "Postion:", pos.ToString());
        }

        void SetTimeText(float time)
        {
            // Uses the no-fraction form, so 83.4 s gives minutes 1 and seconds 23, shown as
            // "01.23".
            TimeText.text = string.Format("{0} {1}", "Time:", FormatTime(time, false, 2));
        }

        /// <summary>
        /// Called from outside with the race outcome. The order matters: buttons, then stars, then
        /// the play counter, then the outcome text with analytics and unlocks, and last the reward,
        /// which needs the possibly changed pos.
        /// </summary>
        public void SetResult(ResultType result, float time, int pos, bool busted)
        {
            if (Database == null)
            {
                return;
            }
            // Only the first summary of a level whose name contains "Tutorial" hides both buttons.
            // Setting the flag makes every later call show them.
            if(!Global.TutorialState && Database.RaceInformation.LevelConfig.LevelName.Contains("Tutorial"))
            {
                ContinueButton.SetActive(false);
                RestartButton.SetActive(false);
                Global.TutorialState = true;
            }
            else
            {
                ContinueButton.SetActive(true);
                RestartButton.SetActive(true);
            }
            // The star count comes from the level config, not from this race's time or position.
            if (AnimateStars)
            {
                StartCoroutine(SetAnimatedStars(Database.RaceInformation.LevelConfig.Stars));
                Debug.Log(Database.RaceInformation.LevelConfig.LevelName + "    STARSSSSS: " + Database.RaceInformation.LevelConfig.Stars);
            }
            else
            {
                SetStars(Database.RaceInformation.LevelConfig.Stars);
            }

            // Counted for every result, failed or completed.
            RatingScript.LevelsPlayed += 1;

            if (result == ResultType.Failed)
            {
                if (busted)
                {
                    ResultText.text = "Busted";
                    analitics.PlayerBusted();
                    // A bust is treated as fourth place, so the reward uses the lowest tier.
                    pos = 4;
                }
                else
                {
                    ResultText.text = "Failed";
                    analitics.RaceLost();
                }
            }
            else if (result == ResultType.Completed)
            {
                ResultText.text = "Completed";
                var sceneName = Database.RaceInformation.SceneName;
                var levelName = Database.RaceInformation.LevelConfig.LevelName;

                // Saves the played level as unlocked, then unlocks the next one unless this is a
                // tutorial.
                Database.SaveLevelUnlocked(sceneName, levelName);
                if(!Database.RaceInformation.LevelConfig.LevelName.Contains("Tutorial"))
                {
                    Database.UnlockNextLevel();
                }
                analitics.RaceWon();
            }
            // Runs for failures too, so a lost race still pays by position.
            SetRewardAmount(pos, Database.RaceInformation.LevelConfig);

            SetPositionText(pos);
            SetTimeText(time);
        }

        void SetStars(int stars)
        {
            // Counts outside 0–3 leave the current fill amounts unchanged.
            switch (stars)
            {
                case 0:
                    StarFill(0, 0, 0);
                    break;
                case 1:
                    StarFill(1, 0, 0);
                    break;
                case 2:
                    StarFill(1, 1, 0);
                    break;
                case 3:
                    StarFill(1, 1, 1);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each yield waits for one star to finish before the next starts. With 0 or an
        /// out-of-range count, the fills are left as they are rather than set to zero.
        /// </summary>
        IEnumerator SetAnimatedStars(int stars)
        {
            switch (stars)
            {
                case 0:
                    break;
                case 1:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                    break;
                case 2:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                    yield return StartCoroutine(AnimateStarFilling(StarFill2));
                    break;
                case 3:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                    yield return StartCoroutine(AnimateStarFilling(StarFill2));
                    yield return StartCoroutine(AnimateStarFilling(StarFill3));
                    break;
                default:
                    break;
            }
            yield return null;
        }

        /// <summary>
        /// Each frame adds deltaTime to counter and lerps fill from 0 toward 1/AnimateTime, with
        /// the lerp factor clamped to 0–1. At the default 0.5 the target is 2, so the fill reaches
        /// 1 when counter hits 0.5, just as the loop ends. The final assignment snaps it to exactly
        /// 1.
        /// </summary>
        IEnumerator AnimateStarFilling(Image star)
        {
            yield return new WaitForSeconds(DelayTime);
            float counter = 0f;
            while (counter < AnimateTime)
            {
                counter += Time.deltaTime;
                star.fillAmount = Mathf.Lerp(0f, 1.0f / AnimateTime, counter);
                yield return null;
            }
            star.fillAmount = 1f;
        }

        void StarFill(float star1, float star2, float star3)
        {
            StarFill1.fillAmount = star1;
            StarFill2.fillAmount = star2;
            StarFill3.fillAmount = star3;
        }

        /// <summary>
        /// Each place below first loses 1000, and any result of 0 or less becomes 1000. For
        /// example, with RewardAmount 2500: first gives 2500, second 1500, third 500, and fourth
        /// gives −500, raised to 1000. Positions outside 1–4 give 0, which is also raised to 1000.
        /// </summary>
        void SetRewardAmount(int position, RaceLevelConfig level)
        {
            int amount = 0;
            switch (position)
            {
                case 1:
                    amount = level.RewardAmount;
                    break;
                case 2:
                    amount = level.RewardAmount - 1000;
                    break;
                case 3:
                    amount = level.RewardAmount - 2000;
                    break;
                case 4:
                    amount = level.RewardAmount - 3000;
                    break;
                default:
                    break;
            }
            if (amount <= 0)
                amount = 1000;
            // Only money rewards are shown, added to the balance and counted up. Other reward
            // types leave RewardText unchanged but still reach SuperSonic.
            if (level.RewardType == RewardType.Money)
            {
                RewardText.text = string.Format("{0} {1}", "$", amount);
                Global.AddMoney(amount);
                AnimateResult(amount);
            }

            // Both SuperSonic amounts are twice the reward, e.g. 3000 and 3000 for a 1500 reward.
            SuperSonic.SetRewardAmounts(amount * 2, amount * 2);

        }

        #endregion

        void OnComplete()
        {

        }

        public void OnUpdateCallback(float value)
        {
            // "0" rounds the tweened float to a whole number with no "$" prefix.
            RewardText.text = string.Format("{0:0}", value);
        }

        /// <summary>
        /// Each true check shows its image and starts a pulse. Nothing here hides an image again
        /// once it is shown.
        /// </summary>
        void CheckIfCanBuy()
        {
            bool canUpgrade = CheckIfCanUpgrade();
            bool canBuyCar = CheckIfCanBuyCar();

            if (canUpgrade)
            {
                CanUpgradeImage.SetActive(true);
                LeanTween.scale(CanUpgradeImage, new Vector3(1.1f, 1.1f, 1.1f), 0.4f).setLoopPingPong();
            }
            if (canBuyCar)
            {
                CanBuyCarImage.SetActive(true);
                LeanTween.scale(CanBuyCarImage, new Vector3(1.1f, 1.1f, 1.1f), 0.4f).setLoopPingPong();
            }
        }

        bool CheckIfCanUpgrade()
        {
            // Requires strictly more than 1000 money; exactly 1000 returns false.
            return 1000 < Global.Money ? true : false;
        }

        bool CheckIfCanBuyCar()
        {
            // True if any locked car costs strictly less than current money. An empty car list
            // returns false.
            CarConfig[] allCars = Database.Cars.AllCars();
            bool canBuyCar = false;
            foreach (var car in allCars)
            {
                if (car.GetUnlocked() == false && car.CarCost < Global.Money)
                    canBuyCar = true;
            }

            return canBuyCar;
        }

        /// <summary>
        /// Zero or negative times return the placeholder: "00:00" without a fraction, "00:00:00"
        /// with one. TimeSpan.Minutes drops whole hours, so 3700 s (1 h 1 min 40 s) gives minutes
        /// 1, seconds 40.
        /// </summary>
        public string FormatTime(float TimeValue, bool ShowFraction, float FractionDecimals)
        {
            string formattedTime = "00:00:00";

            if (!ShowFraction)
            {
                formattedTime = "00:00";
            }

            if (TimeValue > 0)
            {
                TimeSpan timeSpan = TimeSpan.FromSeconds(TimeValue);
                float minutes = timeSpan.Minutes; //floor the value without using MATH Library
                float seconds = timeSpan.Seconds; //floor the value without using MATH Library
                // For 83.456 s, 8345.6 % 100 gives 45.6, and "00" formats that as "46".
                float hundredths = (TimeValue * 100) % 100; //Modulus method.
                // Values of 99 or above are shown as 0.
                if (hundredths >= 99)
                {
                    hundredths = 0;
                }

                if (ShowFraction)
                {
                    if (FractionDecimals == 2)
                    {
                        formattedTime = string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);
                    }
                    else
                    {
                        formattedTime = string.Format("{0:00}:{1:00}.{2:0}", minutes, seconds, hundredths);
                    }
                }
                else
                {
                    formattedTime = string.Format("{0:00}.{1:00}", minutes, seconds);
                }
            }
            return formattedTime;
        }

        /// <summary>
        /// Passed to SetResult. A Failed result is shown as "Busted" when SetResult's busted flag
        /// is set.
        /// </summary>
        public enum ResultType
        {
            Failed,
            Completed
        }
    }

}
