// Stand-in for Unity's UnityEngine.Resources, TextAsset and PlayerPrefs (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Loads what the host registered, else a file under the game assembly's Resources folder:
    /// a .asset is one ScriptableObject as JSON naming its "class"; .txt/.json/.bytes is a TextAsset.
    /// One path gives one instance.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectConverter() },
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        });

        /// <summary>Makes Load(path) give this asset (a prefab, for instance).</summary>
        public static void Register(string path, Object asset) { loaded[path] = asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out Object o)) o = LoadFile(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        private static Object LoadFile(string path)
        {
            Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
            string dir = Path.Combine(Path.GetDirectoryName(game?.Location ?? "") ?? "", "Resources");
            if (!Directory.Exists(dir)) dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(dir, path);
            if (File.Exists(file + ".asset"))
            {
                return FromJson(JObject.Parse(File.ReadAllText(file + ".asset")), typeof(ScriptableObject), path);
            }
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                if (!File.Exists(file + ext)) continue;
                // A .bytes file is read as text like the others. Unity's TextAsset also has a
                // bytes property that gives the raw file content, and this class has no such
                // property.
                var text = new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                return loaded[path] = text;
            }
            return null;
        }

        /// <summary>Makes the ScriptableObject a JSON object describes, then sends it Awake and OnEnable.</summary>
        private static Object FromJson(JObject json, Type fallback, string path)
        {
            string typeName = (string)(json["class"] ?? json["$type"]);
            json.Remove("class");
            json.Remove("$type");
            Type type = typeName == null ? fallback : FindType(typeName.Split(',')[0].Trim());
            if (type == null || type.IsAbstract) { Debug.LogError("Resources: unknown class '" + typeName + "' in " + path); return null; }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = path == null ? "" : Path.GetFileName(path);
            if (path != null) loaded[path] = o;
            serializer.Populate(json.CreateReader(), o);
            Host.Send(o, "Awake");
            Host.Send(o, "OnEnable");
            return o;
        }

        private static Type FindType(string name)
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            return all.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? all.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                    .FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
        }

        /// <summary>Serializes fields as Unity does: public ones and [SerializeField] private ones.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        /// <summary>A string in place of an engine object is the resource path of that object.</summary>
        private sealed class ObjectConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.StartObject) return FromJson(JObject.Load(reader), objectType, null);
                if (reader.TokenType != JsonToken.String) { reader.Skip(); return null; }
                Object o = Load((string)reader.Value);
                if (o is GameObject go && typeof(Component).IsAssignableFrom(objectType)) return go.GetComponent(objectType);
                return objectType.IsInstanceOfType(o) ? o : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) { throw new NotSupportedException(); }
        }
    }

    /// <summary>A text resource.</summary>
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }

        public override string ToString() { return m_Text; }
    }

    /// <summary>Stored preferences in one JSON file (FilePath), read at first use, written on Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;
        private static string dataPath;

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";

        private static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && dataPath == FilePath) return data;
                dataPath = FilePath;
                data = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return data;
                foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                {
                    data[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
                }
                return data;
            }
        }

        /// <summary>Every stored key and value (for the host to show).</summary>
        public static IReadOnlyDictionary<string, object> Entries { get { return Data; } }

        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }

        /// <summary>
        /// Changes reach the file only when this method is called. Unity also writes preferences to
        /// disk by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
    }
}
