// Stand-in for Unity's audio, texture, sprite, material and renderer types (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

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
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public float time;
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; time = 0f; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }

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

        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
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

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Color GetColor(string name) { return values.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public Texture GetTexture(string name) { return values.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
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

    public class Font : Object { }
}
