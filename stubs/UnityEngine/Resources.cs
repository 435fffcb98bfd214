// Stand-in for UnityEngine.Resources (Unity engine): assets are JSON files under Resources/ in the output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            Converters = { new AssetPath() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        internal static void Reset() { loaded.Clear(); }
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// A ScriptableObject comes from <path>.json; other asset types (sprites, clips, ...) are blank stand-ins named after the path.
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object o)) return type.IsInstanceOfType(o) ? o : null;
            string file = Path.Combine(Root, path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                return File.Exists(file) ? Read(path, file, type) : null;
            // GameObject, Component, abstract and plain Object requests always give null here,
            // even when a file exists, whereas Unity's Resources.Load returns the prefab or asset
            // stored at that path.
            if (type == typeof(Object) || type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            // Any other type comes back as a new blank instance named after the last path segment,
            // with or without a file behind it, whereas Unity returns null when no asset exists at
            // the path.
            o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            loaded[path] = o;
            return o;
        }

        public static Object[] LoadAll(string path, Type type)
        {
            var found = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*.json");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    Object o = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), type);
                    if (o != null) found.Add(o);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        static Object Read(string path, string file, Type type)
        {
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileNameWithoutExtension(file);
            loaded[path] = so;
            JsonConvert.PopulateObject(File.ReadAllText(file), so, settings);
            return so;
        }

        /// Unity's serialised members: public fields not [NonSerialized] and [SerializeField] fields, no properties.
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        /// A string where an asset is expected is the Resources path of that asset.
        class AssetPath : JsonConverter
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { throw new NotSupportedException(); }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String) return Load((string)reader.Value, t);
                var so = ScriptableObject.CreateInstance(t);
                s.Populate(reader, so);
                return so;
            }
        }
    }
}
