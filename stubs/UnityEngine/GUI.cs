// Stand-in for Unity's immediate-mode GUI (engine not available here): records what OnGUI drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Event
    {
        public static Event current { get; set; }

        public EventType type;
    }

    /// <summary>Draws nothing; Label, Box, Button, Window titles and DrawTexture are recorded in Drawn.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>What OnGUI drew during the last frame: texts, titles and "[texture name]".</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        public static void Label(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
        public static void Label(Rect position, GUIContent content) { Record(content?.text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record(content?.text); }
        public static void Box(Rect position, string text) { Record(text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record(text); }

        /// <summary>Records the text; nothing is ever clicked, so it returns false.</summary>
        public static bool Button(Rect position, string text) { Record(text); return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { Record(text); return false; }

        public static void DrawTexture(Rect position, Texture image) { if (image != null) Drawn.Add("[" + image.name + "]"); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true, float imageAspect = 0f) { DrawTexture(position, image); }

        /// <summary>Records the title and calls the window's function at once.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, (GUIStyle)null); }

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

    public class GUIContent
    {
        public string text;
        public Texture image;

        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        /// <summary>A style named in the current skin (or a plain one).</summary>
        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin != null ? GUI.skin.GetStyle(str) : new GUIStyle { name = str };
        }
    }

    public class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle(), window = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            return Array.Find(customStyles, s => s.name == styleName) ?? new GUIStyle { name = styleName };
        }
    }
}
