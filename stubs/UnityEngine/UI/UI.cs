// Stand-in for Unity's UnityEngine.UI (engine not available here): graphics, buttons and sliders that keep their state.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Fades and locks a UI subtree.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    /// <summary>The drawn alpha of a Graphic (CrossFadeAlpha moves it).</summary>
    public sealed class CanvasRenderer
    {
        private readonly UI.Graphic graphic;

        internal CanvasRenderer(UI.Graphic graphic) { this.graphic = graphic; }

        public float GetAlpha() { return graphic.CurrentAlpha; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas: a color and a fading alpha.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        private float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeDuration;
        private bool fadeUnscaled;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// A new wrapper is made on each read, so two reads never give the same object. In Unity
        /// this property returns the one CanvasRenderer component that sits on the object.
        /// </summary>
        public CanvasRenderer canvasRenderer { get { return new CanvasRenderer(this); } }

        /// <summary>Moves the drawn alpha to alpha over duration seconds (unscaled if ignoreTimeScale).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = CurrentAlpha;
            fadeTo = alpha;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = Now;
            fadeDuration = duration;
        }

        internal float CurrentAlpha
        {
            get { return fadeDuration <= 0f ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Now - fadeStart + 1e-4f) / fadeDuration); }
        }

        private float Now { get { return fadeUnscaled ? Time.unscaledTime : Time.time; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        /// <summary>
        /// Only Filled is defined. Unity's Image.Type also has Simple (0), Sliced (1) and Tiled
        /// (2), and Simple is its default.
        /// </summary>
        public enum Type { Filled = 3 }

        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite;
        public Type type;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    /// <summary>A control that can be made non-interactable, here or by a parent CanvasGroup.</summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// The stub has no pointer or input handling, so these listeners run only when code calls
        /// onClick.Invoke. In Unity a click or submit on an interactable button also invokes them.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
