using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: registers the scenes and prefabs, loads the first scene, then runs frames
    /// by the commands read from standard input and prints what each command changed.
    /// </summary>
    public static class Program
    {
        private static readonly Dictionary<Graphic, (string Name, string Line)> shown = new Dictionary<Graphic, (string Name, string Line)>();
        private static string scene;

        public static void Main()
        {
            Prefabs.Register();
            Menu2Scene.Register();
            MenuScene.Register();
            RaceScene.Register();
            SplitScreenScene.Register();
            QueueScene.Register();

            Application.LoadLevel("Menu2");
            Frame();
            Report();

            string line;
            while (Host.Running && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
                if (Run(words[0].ToLowerInvariant(), arg))
                    Report();
            }
            if (Host.Running)
                Application.Quit();
        }

        /// <summary>Runs one command; false when it changed nothing worth reporting.</summary>
        private static bool Run(string command, string arg)
        {
            switch (command)
            {
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        return Say("wait needs a number of seconds");
                    for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / Host.FrameStep)); i > 0 && Host.Running; i--)
                        Frame();
                    return true;
                case "click":
                    Button button = Find(FindActive<Button>(), arg, b => b.enabled && b.IsInteractable());
                    if (button == null)
                        return Say("no button to click: " + arg);
                    Call(button.onClick.Invoke);
                    break;
                case "press":
                case "release":
                    HoldButton hold = Find(FindActive<HoldButton>(), arg, h => h.enabled);
                    if (hold == null)
                        return Say("no button to " + command + ": " + arg);
                    Call(command == "press" ? (Action)hold.onPress.Invoke : hold.onRelease.Invoke);
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(arg, true, out key))
                        return Say("unknown key: " + arg);
                    Input.SetKeyUp(key);
                    break;
                case "tilt":
                    float x;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        return Say("tilt needs a number");
                    Input.SetAcceleration(new Vector3(x, 0f, 0f));
                    return false;
                case "screen":
                    PrintScreen();
                    return false;
                case "load":
                    Application.LoadLevel(arg);
                    break;
                case "prefs":
                    foreach (KeyValuePair<string, object> entry in PlayerPrefs.Entries.OrderBy(e => e.Key, StringComparer.Ordinal))
                        Console.WriteLine(entry.Key + " = " + Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                    return false;
                case "quit":
                    Application.Quit();
                    return false;
                default:
                    return Say("unknown command: " + command);
            }
            Frame();
            return true;
        }

        /// <summary>Runs one frame, and one more when it loaded a scene, so the new scene's Start has run.</summary>
        private static void Frame()
        {
            string before = Application.loadedLevelName;
            Host.Frame();
            if (Host.Running && Application.loadedLevelName != before)
                Host.Frame();
        }

        private static bool Say(string text)
        {
            Console.WriteLine(text);
            return false;
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static List<T> FindActive<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c != null).ToList();
        }

        /// <summary>The first usable, visible component whose object has the name or ends with the path a/b.</summary>
        private static T Find<T>(List<T> all, string name, Func<T, bool> usable) where T : Component
        {
            return all.FirstOrDefault(c => (c.gameObject.name == name || PathOf(c.transform).EndsWith("/" + name)) && usable(c) && Visible(c.transform));
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
        }

        /// <summary>
        /// False under a CanvasGroup whose alpha is 0 (a hidden pop-up) or when the UI offsets
        /// (RectTransforms' local positions, summed) put it off the screen (a bar slid away).
        /// </summary>
        private static bool Visible(Transform t)
        {
            Vector3 offset = Vector3.zero;
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0f)
                    return false;
                if (t is RectTransform)
                    offset += t.localPosition;
            }
            return Mathf.Abs(offset.x) <= Screen.width / 2f && Mathf.Abs(offset.y) <= Screen.height / 2f;
        }

        /// <summary>
        /// Each visible graphic (active, enabled, not faded out, Visible) that shows something,
        /// with its name and its line: `Name: text` for a non-empty Text, `Name: 60%` for a filled
        /// Image, `Name: [sprite]` for another Image with a sprite.
        /// </summary>
        private static Dictionary<Graphic, (string Name, string Line)> VisibleTexts()
        {
            var texts = new Dictionary<Graphic, (string Name, string Line)>();
            foreach (Graphic graphic in FindActive<Graphic>())
            {
                Text text = graphic as Text;
                Image image = graphic as Image;
                string shows = text != null ? text.text
                    : image == null ? null
                    : image.type == Image.Type.Filled ? Mathf.RoundToInt(image.fillAmount * 100f) + "%"
                    : image.sprite != null ? "[" + image.sprite.name + "]" : null;
                if (graphic.enabled && graphic.color.a > 0f && graphic.canvasRenderer.GetAlpha() > 0f && Visible(graphic.transform) && !string.IsNullOrEmpty(shows))
                    texts[graphic] = (graphic.gameObject.name, graphic.gameObject.name + ": " + shows.Replace("\n", " | "));
            }
            return texts;
        }

        private static void PrintScreen()
        {
            foreach (var text in VisibleTexts().Values)
                Console.WriteLine(text.Line);
            foreach (string drawn in GUI.Drawn)
                Console.WriteLine("gui: " + drawn);
        }

        /// <summary>
        /// Prints a scene change and the visible texts that appeared, changed or (in the same
        /// scene) disappeared since the last report.
        /// </summary>
        private static void Report()
        {
            bool sameScene = Application.loadedLevelName == scene;
            if (!sameScene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("scene: " + scene);
            }
            var now = VisibleTexts();
            foreach (var gone in shown.Where(e => sameScene && !now.ContainsKey(e.Key)))
                Console.WriteLine("- " + gone.Value.Name);
            foreach (var text in now)
            {
                if (!shown.TryGetValue(text.Key, out var before) || before.Line != text.Value.Line)
                    Console.WriteLine(text.Value.Line);
            }
            shown.Clear();
            foreach (var text in now)
                shown[text.Key] = text.Value;
        }
    }
}
