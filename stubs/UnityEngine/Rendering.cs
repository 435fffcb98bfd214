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
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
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
        public Vector4 GetVector(int id) { return Get(vectors, N(id)); }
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
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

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
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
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
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
        public Vector3 GetPosition(int i) { return points[i]; }
    }

    public enum LightType { Spot, Directional, Point, Area }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colors, GradientAlphaKey[] alphas) { colorKeys = colors; alphaKeys = alphas; }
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
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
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
        bool emitting = true, playing = true;
        public bool isPlaying { get { return playing; } }
        public bool isEmitting { get { return playing && emitting; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }

        public struct EmissionModule
        {
            ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
        public void Play(string stateName) { parameters["state"] = stateName; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
