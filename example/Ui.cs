using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small kit the scene builders use to place UI objects, as a scene file would hold them.
    /// </summary>
    public static class Ui
    {
        /// <summary>A new GameObject, parented to <paramref name="parent"/> when given.</summary>
        public static GameObject Obj(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static Text Text(string name, GameObject parent, string text = "")
        {
            var label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, GameObject parent, UnityAction onClick = null)
        {
            var go = Obj(name, parent);
            var button = go.AddComponent<Button>();
            button.image = go.AddComponent<Image>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        public static Image Image(string name, GameObject parent)
        {
            return Obj(name, parent).AddComponent<Image>();
        }

        public static CanvasGroup Group(string name, GameObject parent)
        {
            return Obj(name, parent).AddComponent<CanvasGroup>();
        }

        public static HoldButton Hold(string name, GameObject parent, UnityAction press, UnityAction release)
        {
            var hold = Obj(name, parent).AddComponent<HoldButton>();
            hold.onPress.AddListener(press);
            hold.onRelease.AddListener(release);
            return hold;
        }
    }
}
