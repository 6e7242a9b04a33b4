// Stand-in for Unity's audio, texture, sprite, material and renderer types (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Declares no values, unlike Unity's AudioRolloffMode, which has Logarithmic, Linear and
    /// Custom, so the field keeps its default of zero.
    /// </summary>
    public enum AudioRolloffMode { }

    public class AudioClip : Object { }

    /// <summary>Keeps its settings; Play and Stop set isPlaying (nothing is heard).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;
        public bool ignoreListenerVolume;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip != null && enabled) Play();
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>A sprite named after its texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // Rect, pivot and pixelsPerUnit are ignored and no image is made, whereas Unity's
            // Sprite.Create cuts the sprite from that area of the texture.
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    /// <summary>Keeps named colors and textures.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material() { }

        public Material(Material source)
        {
            values = new Dictionary<string, object>(source.values);
            name = source.name;
        }

        public Color GetColor(string name) { return values.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [System.NonSerialized] private Material instance;

        /// <summary>This renderer's own copy of its shared material, made at first use.</summary>
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material()); }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }
}
