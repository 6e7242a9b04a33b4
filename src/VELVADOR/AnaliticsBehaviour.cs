/*
 * Sends category/action event hits through Analytics.gua, but only when IsEnabled is set and that
 * object exists. Start reports the loaded scene name. The race methods build the category "Level:
 * " plus a level name read from a RaceGameDatabase asset loaded from Resources, while the button
 * and purchase methods pass the caller's strings through.
 */
using UnityEngine;

namespace VELVADOR
{
    public class AnaliticsBehaviour : MonoBehaviour
    {
        TorviMex.Racing.RaceGameDatabase Database;

        public bool IsEnabled = false;

        private void Awake()
        {
            if (Database == null)
            {
                // Loads the asset named RaceGameDatabase from a Resources folder; the race event
                // methods read the current level name from it.
                Database = (TorviMex.Racing.RaceGameDatabase)Resources.Load("RaceGameDatabase");
            }
        }

        void Start()
        {
            SendEventToAnalytics("In Scene: ", Application.loadedLevelName);
        }

        void SendEventToAnalytics(string category, string action)
        {
            // Hits are dropped silently when tracking is disabled or Analytics.gua is null, so
            // callers need no checks of their own.
            if (!IsEnabled || Analytics.gua == null) return;
            Analytics.gua.sendEventHit(category, action, null, -1);
        }

        string GetCurrentLevelName()
        {
            // Repeats the Awake load so the lookup works even if Database is still null at this
            // point.
            if (Database == null)
                Database = (TorviMex.Racing.RaceGameDatabase)Resources.Load("RaceGameDatabase");
            return Database.RaceInformation.LevelConfig.LevelName;
        }

        /* === events === */

        public void RaceStart()
        {
            // The level name is looked up before SendEventToAnalytics checks IsEnabled, so the
            // database is read even when tracking is off.
            SendEventToAnalytics("Level: " + GetCurrentLevelName(), "Start");
        }

        public void RaceLost()
        {
            SendEventToAnalytics("Level: " + GetCurrentLevelName(), "Lost");
        }

        public void RaceWon()
        {
            SendEventToAnalytics("Level: " + GetCurrentLevelName(), "Won");
        }

        public void PlayerBusted()
        {
            SendEventToAnalytics("Level: " + GetCurrentLevelName(), "Busted");
        }

        public void PlayerPressedButton(string where, string buttonType)
        {
            SendEventToAnalytics("Button: " + where, buttonType);
        }

        public void PlayerSuccesFullyBuyed(string what)
        {
            SendEventToAnalytics("Buyed: ", what);
        }
    }
}
