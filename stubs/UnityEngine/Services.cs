// Stand-in for the Unity engine (UnityEngine static services: Application, Screen, Cursor, PlayerPrefs, JsonUtility, Gizmos): plain implementations of the members the game uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: the run's own folder; the paths below lie under it.
        public static string RootFolder { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "run");
        public static string dataPath => RootFolder.Replace('\\', '/') + "/Data";
        public static string persistentDataPath => RootFolder.Replace('\\', '/') + "/Persistent";
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// Fixed at true in this stub, unlike Unity, where it is false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor { get; set; }
        /// <summary>
        /// Fixed at true in this stub, unlike Unity, where it follows whether the player window has
        /// focus.
        /// </summary>
        public static bool isFocused => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the URL in this stub, unlike Unity, which opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static bool CanStreamedLevelBeLoaded(string levelName) => Host.SceneIndex(levelName) >= 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1920 by 1080 in this stub, unlike Unity, where they give
        /// the current window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen { get; set; } = true;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// Empty body: the cursor never changes in this stub, unlike Unity, which sets the given
        /// texture as the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Gizmos
    {
        // No renderer: gizmos are editor drawings and draw nothing here.
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // Kept in a text file, one "key=type:value" line each (key and value URI-escaped).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string readFrom;
        // In the run folder; when that changes, the prefs are read again from the file there.
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null && readFrom == FilePath) return prefs;
                prefs = new Dictionary<string, string>();
                readFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return prefs;
            }
        }
        static bool TryGet(string key, string type, out string value)
        {
            value = null;
            if (!Prefs.TryGetValue(key, out var v) || !v.StartsWith(type)) return false;
            value = v.Substring(type.Length);
            return true;
        }
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, "i:", out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => TryGet(key, "f:", out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var lines = new List<string>();
            foreach (var p in Prefs) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    // Unity's serializer rules: public or [SerializeField] instance fields of serializable types
    // (primitives, enums, strings, UnityEngine value types, [Serializable] own types, one-level arrays and lists of those).
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : (T)JsonSerializer.Deserialize(json, typeof(T), options);

        static bool Serializable(Type t, bool inList = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !inList && (!t.IsArray || t.GetArrayRank() == 1) && Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], true);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
        }

        // Unity writes null strings, arrays and lists as empty ones.
        static object Empty(Type t) => t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : typeof(System.Collections.IList).IsAssignableFrom(t) ? Activator.CreateInstance(t) : null;

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            Type t = info.Type;
            if (!t.IsValueType)
            {
                var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                info.CreateObject = ctor != null ? () => ctor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(t);
            }
            var names = new HashSet<string>();
            for (Type d = t; d != null && d != typeof(object); d = d.BaseType)
                foreach (var f in d.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))
                        || !Serializable(f.FieldType) || !names.Add(f.Name)) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = o => f.GetValue(o) ?? Empty(f.FieldType);
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
            {
                info.OnSerializing = o => ((ISerializationCallbackReceiver)o).OnBeforeSerialize();
                info.OnDeserialized = o => ((ISerializationCallbackReceiver)o).OnAfterDeserialize();
            }
        }
    }
}
