// Stand-in for Unity rendering and audio components and assets (Unity engine): they hold values, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal static readonly List<string> names = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) { id = names.Count; names.Add(name); ids[name] = id; }
            return id;
        }
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        static string N(int id) { return Shader.names[id]; }
        static T Get<T>(Dictionary<string, T> d, string key) { d.TryGetValue(key, out T v); return v; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color c) { colors[n] = c; }
        public void SetColor(int id, Color c) { colors[N(id)] = c; }
        public Color GetColor(string n) { return Get(colors, n); }
        public Color GetColor(int id) { return Get(colors, N(id)); }
        public void SetFloat(string n, float f) { floats[n] = f; }
        public void SetFloat(int id, float f) { floats[N(id)] = f; }
        public float GetFloat(string n) { return Get(floats, n); }
        public void SetVector(string n, Vector4 v) { vectors[n] = v; }
        public void SetVector(int id, Vector4 v) { vectors[N(id)] = v; }
        public Vector4 GetVector(string n) { return Get(vectors, n); }
        public void SetTexture(string n, Texture t) { textures[n] = t; }
        public void SetTexture(int id, Texture t) { textures[N(id)] = t; }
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
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instance;
        Material shared;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
        public Material material
        {
            get
            {
                if (instance == null && shared != null) { instance = new Material(shared) { name = shared.name + " (Instance)" }; shared = instance; }
                return instance;
            }
            set { shared = value; instance = value; }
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
        public Color color { get; set; } = Color.white;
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
        bool emitting = true;
        public bool isPlaying { get; private set; } = true;
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public void Stop() { isPlaying = false; }

        public struct EmissionModule
        {
            ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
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
