using System;
using System.IO;
using Example;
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

        static GameTest()
        {
            // The host's prefabs are registered before the database first loads, as in the example.
            Prefabs.Register();
        }

        protected GameTest()
        {
            // The daily reward asks this machine for the time, never the public servers.
            Environment.SetEnvironmentVariable("DAYTIME_SERVER", "127.0.0.1");
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
            Host.Reset();
            PlayerPrefs.DeleteAll();
            Database = Resources.Load<RaceGameDatabase>("RaceGameDatabase");
            Database.GameProgressConfig.Load();
            Database.Cars.Load();
        }

        /// <summary>
        /// Plays the example from its first scene with the given commands, one a line, and returns
        /// what it printed.
        /// </summary>
        protected static string Play(string commands)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(commands));
            Console.SetOut(output);
            try
            {
                Program.Main();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        /// <summary>Runs the action and returns what the game logged on standard error.</summary>
        protected static string Logged(Action action)
        {
            TextWriter stderr = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(stderr);
            }
            return log.ToString();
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
