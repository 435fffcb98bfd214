// Stand-in for Unity rendering and audio components and assets (Unity engine): they hold values, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) { id = ids.Count; ids[name] = id; }
            return id;
        }
        /// <summary>
        /// Any name gives a new Shader here, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        /// The shader only names the look; nothing is drawn, so it is not kept.
        public Material(Shader shader) { name = ""; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        static T Get<T>(Dictionary<string, T> d, string key) { d.TryGetValue(key, out T v); return v; }

        public Texture mainTexture { set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color c) { colors[n] = c; }
        public Color GetColor(string n) { return Get(colors, n); }
        public void SetFloat(string n, float f) { floats[n] = f; }
        public float GetFloat(string n) { return Get(floats, n); }
        /// Vectors are only passed to the shader, which nothing runs, so none is kept.
        public void SetVector(int id, Vector4 v) { }
        public void SetTexture(string n, Texture t) { textures[n] = t; }
        public Texture GetTexture(string n) { return Get(textures, n); }
        public void SetTextureOffset(string n, Vector2 o) { offsets[n] = o; }
        public Vector2 GetTextureOffset(string n) { return Get(offsets, n); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height; name = "";
            pixels = new Color[width * height];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Unity clamps or repeats out-of-range coordinates by the texture's wrap mode; here they
        /// index the array directly, so x past the width reads from the next row and other
        /// out-of-range pairs may throw.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        /// No sprite here is made from a texture.
        public Texture2D texture { get; }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instance;
        Material shared;
        public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
        public Material material
        {
            get
            {
                if (instance == null && shared != null) { instance = new Material(shared) { name = shared.name + " (Instance)" }; shared = instance; }
                return instance;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public Color Evaluate(float time)
        {
            Color c = Interp(colorKeys, time, k => k.time, k => k.color, Color.Lerp, Color.white);
            c.a = Interp(alphaKeys, time, k => k.time, k => k.alpha, Mathf.Lerp, 1f);
            return c;
        }
        static V Interp<K, V>(K[] keys, float t, Func<K, float> time, Func<K, V> val, Func<V, V, float, V> lerp, V none)
        {
            if (keys == null || keys.Length == 0) return none;
            if (t <= time(keys[0])) return val(keys[0]);
            for (int i = 1; i < keys.Length; i++)
                if (t <= time(keys[i]))
                {
                    float span = time(keys[i]) - time(keys[i - 1]);
                    return lerp(val(keys[i - 1]), val(keys[i]), span > 0f ? (t - time(keys[i - 1])) / span : 1f);
                }
            return val(keys[keys.Length - 1]);
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Unity evaluates a Hermite spline through each key's tangents; keys here have none, so
        /// each segment eases in and out as Unity's would with zero tangents.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float u = b.time > a.time ? (t - a.time) / (b.time - a.time) : 1f;
                    u = u * u * (3f - 2f * u);
                    return a.value + (b.value - a.value) * u;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public EmissionModule emission { get { return new EmissionModule(); } }
        public void Stop() { }

        /// Nothing emits here, so switching emission keeps nothing.
        public struct EmissionModule
        {
            public bool enabled { set { } }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour { }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
