using System;
using System.IO;
using TorviMex.Racing;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts each test from an empty world and empty PlayerPrefs, with the game's data reloaded
    /// from those prefs, as a first launch.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly RaceGameDatabase Database;

        protected GameTest()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
            Host.Reset();
            PlayerPrefs.DeleteAll();
            Database = Resources.Load<RaceGameDatabase>("RaceGameDatabase");
            Database.GameProgressConfig.Load();
            Database.Cars.Load();
        }

        /// <summary>Runs frames for the given game time.</summary>
        protected static void Wait(float seconds)
        {
            for (float t = 0f; t < seconds; t += Host.FrameStep)
            {
                Host.Frame();
            }
        }
    }
}
