// Stand-in for the Unity engine's static services: not Unity. Scene loading by name or build
// index, a key/value PlayerPrefs that can be kept in a file, input set from outside, box hits for
// Physics and Physics2D, a fixed-step clock, and lines printed for logs and URLs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) => Engine.pendingLoad = name;
        public static void LoadLevel(int index) =>
            LoadLevel(index >= 0 && index < Engine.Scenes.Length ? Engine.Scenes[index] : "#" + index);
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel => Array.IndexOf(Engine.Scenes, loadedLevelName);
        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
    }

    /// <summary>A key/value store; with a file set it is read from and written to that file.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static string FilePath
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (var line in File.ReadAllLines(file))
                {
                    var p = line.Split(new[] { '\t' }, 3);
                    values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
            }
        }

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        static void Set(string key, object value)
        {
            values[key] = value;
            Engine.Print("saved " + key + " = " + value);
            if (file != null)
                File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
    }

    public static class Time
    {
        public static float time => Engine.frame * Engine.FrameStep;
        public static float deltaTime => Engine.FrameStep;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 960, where Unity reports the real screen height.
        /// </summary>
        public static int height => 960;
    }

    /// <summary>Holds what the start sets: the mouse button, touches and the device's tilt.</summary>
    public static class Input
    {
        public static bool mouseButtonDown { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 acceleration { get; set; }
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Stays true until the flag is cleared, whereas Unity's is true only in the frame the
        /// button went down; buttons other than 0 always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same numbers, unlike Unity, which seeds from an
        /// arbitrary value at startup.
        /// </summary>
        static readonly System.Random random = new System.Random(1);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// Never returns max, since NextDouble stays below 1, while Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + message);
        public static void LogWarning(object message) => Engine.Print("warning " + message);
    }

    static class Hits
    {
        internal static T Front<T>(Vector2 p, Func<T, bool> enabled, Func<T, Vector2> size) where T : Component =>
            Engine.Objects.Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<T>())
                .Where(c => c != null && enabled(c) && Holds(c.transform.position, size(c), p))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();

        static bool Holds(Vector3 centre, Vector2 size, Vector2 p) =>
            Math.Abs(p.x - centre.x) <= size.x / 2 && Math.Abs(p.y - centre.y) <= size.y / 2;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            // The ray's direction and the distance are ignored: the hit is the enabled collider
            // whose box holds the origin's x and y with the smallest z, even one behind the
            // origin, whereas Unity casts along the ray.
            var c = Hits.Front<Collider>(ray.origin, x => x.enabled, x => x.size);
            hit = new RaycastHit { transform = c?.transform };
            return c != null;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) => Hits.Front<Collider2D>(point, x => x.enabled, x => x.size);
    }

    /// <summary>Fills an object's public and [SerializeField] fields from JSON, as Unity's serializer sees them.</summary>
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        public static void FromJsonOverwrite(string json, object target) =>
            JsonConvert.PopulateObject(json, target, new JsonSerializerSettings { ContractResolver = new Fields() });
    }
}
