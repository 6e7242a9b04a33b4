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

        /// <summary>A filled Image (a bar or a star), empty at first, which the screen shows by its fill.</summary>
        public static Image Fill(string name, GameObject parent)
        {
            Image image = Image(name, parent);
            image.type = UnityEngine.UI.Image.Type.Filled;
            image.fillAmount = 0f;
            return image;
        }

        /// <summary>A sprite of a 1x1 texture with the name, standing for art the screen shows by name.</summary>
        public static Sprite Sprite(string name)
        {
            return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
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
