// Stand-in for Unity's immediate-mode GUI (engine not available here): records what OnGUI drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { Repaint = 7 }

    public enum ScaleMode { StretchToFill }

    public class Event
    {
        public static Event current { get; set; }

        public EventType type;
    }

    /// <summary>Draws nothing; Label texts, Window titles and DrawTexture are recorded in Drawn.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>What OnGUI drew during the last frame: texts, titles and "[texture name]".</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static GUISkin skin { get; set; }

        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }

        public static void DrawTexture(Rect position, Texture image) { if (image != null) Drawn.Add("[" + image.name + "]"); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true, float imageAspect = 0f) { DrawTexture(position, image); }

        /// <summary>Records the title and calls the window's function at once.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record(text);
            func(id);
            return clientRect;
        }

        private static void Record(string text)
        {
            if (!string.IsNullOrEmpty(text)) Drawn.Add(text);
        }
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";

        /// <summary>A style named in the current skin (or a plain one).</summary>
        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin != null ? GUI.skin.GetStyle(str) : new GUIStyle { name = str };
        }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            return Array.Find(customStyles, s => s.name == styleName) ?? new GUIStyle { name = styleName };
        }
    }
}
