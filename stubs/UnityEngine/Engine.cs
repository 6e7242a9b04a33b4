// Stand-in for Unity's UnityEngine.Time, Input, Screen, Application, Debug and SystemInfo (engine not available here).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Frame time; a frame lasts Host.FrameStep seconds scaled by timeScale.</summary>
    public static class Time
    {
        private static double now, unscaledNow;

        public static float timeScale = 1f;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Host.FrameStep;
            deltaTime = Host.FrameStep * timeScale;
            now += deltaTime;
            unscaledNow += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Only two of Unity's many key codes are declared here, and their numbers match Unity's.
    /// </summary>
    public enum KeyCode { Backspace = 8, Escape = 27 }

    /// <summary>Input the host set for the coming frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; private set; }

        /// <summary>Makes GetKeyUp(key) true during the coming frame only.</summary>
        public static void SetKeyUp(KeyCode key) { up.Add(key); }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else if (keys.Remove(key)) up.Add(key);
        }

        public static void SetAcceleration(Vector3 value) { acceleration = value; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        internal static void EndFrame() { up.Clear(); }

        internal static void Clear()
        {
            EndFrame();
            keys.Clear();
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Loads the scene the host registered under that name, at the frame's end.</summary>
        public static void LoadLevel(string name) { Host.PendingScene = name; }

        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>Saves PlayerPrefs and ends the host's loop.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Host.Running = false;
        }
    }

    /// <summary>Writes one line to standard error per call.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }

        public static void LogException(Exception exception)
        {
            // Only the first stack-trace line is kept, on the same line as the message, while
            // Unity logs the whole trace.
            string where = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception", exception.GetType().Name + ": " + exception.Message + (where != null ? " " + where : ""));
        }

        private static void Write(string kind, object message)
        {
            Console.Error.WriteLine("[" + kind + "] " + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", " | "));
        }
    }

    public static class SystemInfo
    {
        /// <summary>A fixed id made from the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }

    }

    /// <summary>Editor drawing; nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
