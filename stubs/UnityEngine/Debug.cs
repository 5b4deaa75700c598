// Stand-in for the Unity engine (Debug, Resources, LogType): log lines go to Host.LogWriter; Resources
// loads the objects the host registered, or blank placeholders for art files in Host's resource folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType has Assert between Error and Warning, so Warning, Log and Exception here
    /// have integer values one lower than Unity's.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            Host.OnLog(type, message?.ToString() ?? "Null");
            if (!logger.logEnabled) return;
            Host.LogWriter?.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (Registered.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            if (Host.ResourcesFolder == null) return null;
            var dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : Host.Placeholder(file, type, Path.GetFileName(path));
        }
        public static T[] LoadAll<T>(string path) where T : Object =>
            Registered.Where(kv => kv.Key == path.TrimEnd('/') || kv.Key.StartsWith(path.TrimEnd('/') + "/")).Select(kv => kv.Value).OfType<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => Host.FindObjects(type, true).ToArray();
        /// <summary>
        /// Does nothing, where Unity frees the asset's loaded memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
