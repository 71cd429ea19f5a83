// Stand-in for UnityEngine's static services: Time, Input, Application, Debug, Screen,
// Resources, SystemLanguage. Written from what Gravityball's scripts call; not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // 0.02 inside FixedUpdate, a frame's length elsewhere.
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Engine.s_KeysUp.Contains(key); }
    }

    public enum LogType
    {
        Error = 0,
        Log = 3,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; internal set; }

        public static int targetFrameRate { get; set; }

        public static void Quit() { Engine.QuitRequested = true; }

        internal static void Log(string message, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null)
                handler(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }

        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Error ? "Error: " + text : text);
            Application.Log(text, type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed portrait values, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Objects the host registered, else files in the Resources folder beside the program:
        // .xml/.txt as TextAsset, .png as Texture2D, Texture or Sprite; missing gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            if (Engine.s_Resources.TryGetValue(key, out var cached) || Engine.s_Resources.TryGetValue(path, out cached))
                if (systemTypeInstance.IsInstanceOfType(cached))
                    return cached;

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object loaded = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string extension in new[] { ".xml", ".txt" })
                    if (loaded == null && File.Exists(file + extension))
                        loaded = new TextAsset(File.ReadAllText(file + extension));
            if (loaded == null && File.Exists(file + ".png"))
            {
                Texture2D texture = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
                if (systemTypeInstance == typeof(Sprite))
                    loaded = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
                    loaded = texture;
            }
            if (loaded == null)
                return null;
            loaded.name = Path.GetFileName(path);
            Engine.s_Resources[key] = loaded;
            return loaded;
        }

        /// <summary>
        /// This does nothing in this stub, whereas Unity unloads assets that nothing references any
        /// more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }
}
