// Stand-in for the Unity engine (UnityEngine): time, prefs, resources, sprites, application, input, logging, audio, GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.now;
    }

    // Kept in the file FilePath (one "type<TAB>key<TAB>value" line each, escaped), in memory when it is null.
    public static class PlayerPrefs
    {
        public static string FilePath;
        static Dictionary<string, (char t, string v)> data;
        static string loaded;

        static Dictionary<string, (char t, string v)> Data()
        {
            if (data != null && loaded == FilePath) return data;
            data = new Dictionary<string, (char, string)>(); loaded = FilePath;
            if (FilePath != null && File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var p = line.Split('\t');
                    if (p.Length == 3 && p[0].Length == 1) data[Un(p[1])] = (p[0][0], Un(p[2]));
                }
            return data;
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Un(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else b.Append(s[i]);
            return b.ToString();
        }
        /// <summary>
        /// Each set, delete or clear writes the whole file straight away (when FilePath is set),
        /// where Unity keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, char t, string v) { Data()[key] = (t, v); Save(); }
        static string Get(string key, char t) => Data().TryGetValue(key, out var e) && e.t == t ? e.v : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Data().ContainsKey(key);
        public static void DeleteKey(string key) { Data().Remove(key); Save(); }
        public static void DeleteAll() { Data().Clear(); Save(); }
        public static void Save()
        {
            if (FilePath == null) return;
            var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Data().Select(p => p.Value.t + "\t" + Esc(p.Key) + "\t" + Esc(p.Value.v)), new UTF8Encoding(false));
        }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public sealed class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    // Loads ResourcesRoot/<path>.png as a Sprite named after the file, sized from the PNG header.
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Engine.ResourcesRoot, path + ".png");
            if (!cache.TryGetValue(file, out var s))
            {
                if (!File.Exists(file)) return null;
                var h = new byte[24];
                using (var f = File.OpenRead(file)) f.ReadExactly(h, 0, Math.Min(24, (int)f.Length));
                int w = h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19], ht = h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23];
                var n = Path.GetFileNameWithoutExtension(file);
                s = cache[file] = Sprite.Create(new Texture2D(w, ht) { name = n }, new Rect(0, 0, w, ht), new Vector2(.5f, .5f));
                s.name = n;
            }
            // Only .png files are read, and a type that can hold neither a Sprite nor a Texture2D
            // gives null here, where Unity loads other asset types, such as an AudioClip.
            return type.IsAssignableFrom(typeof(Sprite)) ? s : type.IsAssignableFrom(typeof(Texture2D)) ? s.texture : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Does nothing here, while Unity's call frees assets that nothing references and returns
        /// an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { English, Turkish, German, Spanish }

    public static class Application
    {
        /// <summary>
        /// Fixed values here, whatever machine runs the code.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage
        {
            get
            {
                var l = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(l)) l = Environment.GetEnvironmentVariable("LANG") ?? "";
                l = l.ToLowerInvariant();
                return l.StartsWith("tr") ? SystemLanguage.Turkish : l.StartsWith("de") ? SystemLanguage.German
                    : l.StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }
        /// <summary>
        /// Only prints the address to standard output here, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>
    /// A fixed 1920 by 1080 here, not the real display size.
    /// </summary>
    public static class Screen { public static int width => 1920; public static int height => 1080; }
    public static class Input { public static Vector3 mousePosition { get; internal set; } }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public sealed class AudioClip : Object { }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag here: no sound plays, the delay is ignored, and isPlaying never turns
        /// false again, where Unity's turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
    }
    public sealed class AudioListener : Behaviour { public static float volume = 1; }
    public sealed class Canvas : Behaviour { }

    // Immediate-mode GUI: answers the input the host gave for this pass and records what was drawn.
    public static class GUI
    {
        static void Draw(string s) => Engine.GuiDrawn.Add(s);
        public static void Box(Rect position, string text) => Draw("Box: " + text);
        public static bool Button(Rect position, string text) { Draw("Button: " + text); return Engine.guiClick == text; }
        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Engine.guiClick == text) value = !value;
            Draw("Toggle: " + text + " = " + value);
            return value;
        }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Engine.guiSlide is float s) value = Math.Clamp(s, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
            Draw(FormattableString.Invariant($"Slider: {value} ({leftValue}..{rightValue})"));
            return value;
        }
        public static void DrawTexture(Rect position, Texture image) => Draw("Texture: " + (image ? image.name : ""));
    }
}
