// Stand-in for the game engine's services: Input, Camera, Screen, Application, Debug, Resources, Sprite/SpriteRenderer, Animator, audio, Social (signs in a local player), scenes, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }
    public enum KeyCode { Escape = 27, Q = 113 }

    public static class Input
    {
        internal static Vector3 hostPos, lastPos;
        internal static bool hostPressed, pressed, down, up;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static Vector3 delta;

        internal static void BeginFrame()
        {
            down = hostPressed && !pressed; up = !hostPressed && pressed; pressed = hostPressed;
            delta = hostPos - lastPos; lastPos = hostPos;
            keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
        }
        internal static void EndFrame() { down = up = false; delta = Vector3.zero; keys.Clear(); }
        internal static void ResetState()
        {
            hostPos = lastPos = delta = Vector3.zero; hostPressed = pressed = down = up = false;
            pendingKeys.Clear(); keys.Clear();
        }

        public static Vector3 mousePosition => hostPos;
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 are always false here; Unity reports all
        /// three mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? delta.x : axisName == "Mouse Y" ? delta.y : 0f;
        // One finger follows the host's pointer, as on a touch screen.
        public static int touchCount => pressed || up ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            var phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta != Vector3.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = hostPos, phase = phase };
        }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// This reads the same set as GetKeyDown, so it is true in the frame a key arrives; Unity
        /// returns true only in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
    }

    public sealed class Camera : Behaviour
    {
        internal static Camera mainCache;
        public static Camera main
        {
            get
            {
                // Any enabled, active camera is taken here, and one is created when none exists;
                // Unity looks for a camera tagged MainCamera and returns null when there is none.
                if (mainCache && mainCache.isActiveAndEnabledOrBuilding) return mainCache;
                mainCache = null;
                foreach (var b in Engine.behaviours)
                    if (b is Camera c && !c.destroyed && c.isActiveAndEnabledOrBuilding) { mainCache = c; break; }
                if (mainCache == null) mainCache = new GameObject("Main Camera").AddComponent<Camera>();
                return mainCache;
            }
        }
        bool isActiveAndEnabledOrBuilding => enabled && gameObject.activeInHierarchy;
        // World units are screen pixels / 100.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x / 100f, p.y / 100f, transform.position.z + p.z);
    }

    public static class Screen
    {
        // GAME_SCREEN gives another size, such as 1125x2436.
        static int[] Size => (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "720x1280").Split('x').Select(int.Parse).ToArray();
        public static int width => Size[0];
        public static int height => Size[1];
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// This is always Android here, whatever the host runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage => EngineHost.Language;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                var path = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "block-puzzle", "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static void Quit()
        {
            PlayerPrefs.Save();   // as Android does when the app pauses on its way out
            Engine.ApplicationQuit();
            EngineHost.QuitRequested = true;
        }
        /// <summary>
        /// Unity opens the URL in a browser; here it is only written to standard output.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are written only when EngineHost.LogToStderr is set; Unity always sends them to
        /// its log.
        /// </summary>
        static void Write(string kind, object msg) { if (EngineHost.LogToStderr) Console.Error.WriteLine(kind + (msg ?? "Null")); }
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        /// <summary>
        /// The constructor arguments are ignored, and no Java object is created.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T GetStatic<T>(string field)
        {
            Console.WriteLine($"Android: {className}.{field}");
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className + "." + field);
            return default;
        }
        public T Call<T>(string method, params object[] args)
        {
            Console.WriteLine($"Android: {className}.{method}");
            // No Java code runs: the call is printed, a bool result is always true, and any other
            // result is the default value.
            return typeof(T) == typeof(bool) ? (T)(object)true : default;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // ---- assets ----
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes => (byte[])data.Clone();
        public override string ToString() => text;
    }

    public sealed class Sprite : Object
    {
        Sprite(string name, float width, float height, float pixelsPerUnit)
        {
            this.name = name; rect = new Rect(0, 0, width, height); this.pixelsPerUnit = pixelsPerUnit;
        }
        // Host-facing: the engine makes sprites from imported images; here a sprite is a name and a pixel size.
        public static Sprite Create(string name, float width = 100, float height = 100, float pixelsPerUnit = 100) =>
            new Sprite(name, width, height, pixelsPerUnit);
        public Rect rect { get; }
        public float pixelsPerUnit { get; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly HashSet<string> textExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static readonly HashSet<string> audioExt = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".wav", ".mp3", ".ogg" };

        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type systemTypeInstance) { var o = Load(path); return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null; }
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (cache.TryGetValue(path, out var cached) && cached) return cached;
            var file = FindFile(path);
            Object result = null;
            if (file != null)
            {
                string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file);
                if (textExt.Contains(ext)) result = new TextAsset(name, File.ReadAllBytes(file));
                else if (ext.Equals(".png", StringComparison.OrdinalIgnoreCase)) { var (w, h) = PngSize(file); result = Sprite.Create(name, w, h); }
                else if (audioExt.Contains(ext)) result = new AudioClip(name);
            }
            if (result != null) cache[path] = result;
            return result;
        }

        static string FindFile(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string loose = null;
            foreach (var f in Directory.GetFiles(dir))
            {
                var n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }

        static (int, int) PngSize(string file)
        {
            var b = new byte[24];
            using (var s = File.OpenRead(file)) if (s.Read(b, 0, 24) < 24) return (0, 0);
            int BE(int o) => (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3];
            return (BE(16), BE(20));
        }
    }

    // ---- rendering ----
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        Vector2? sizeSet;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
        public Vector2 size
        {
            get => sizeSet ?? (sprite ? sprite.rect.size / sprite.pixelsPerUnit : Vector2.zero);
            set => sizeSet = value;
        }
        public override Bounds bounds
        {
            get
            {
                if (!sprite) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                var unit = sprite.rect.size / sprite.pixelsPerUnit;
                // The box is centred on the transform's position and ignores rotation; Unity
                // places it around the drawn sprite, so the sprite's pivot moves it.
                return new Bounds(transform.position, new Vector3(unit.x * s.x, unit.y * s.y, 0));
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    // No clips play: the Animator remembers what it was told.
    public sealed class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly List<string> history = new List<string>();
        public IReadOnlyCollection<string> Triggers => triggers;
        public IReadOnlyList<string> TriggerHistory => history;
        public void SetTrigger(string name) { triggers.Add(name); history.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void Rebind() => triggers.Clear();
    }

    // ---- audio ----
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        readonly List<string> oneShots = new List<string>();
        public IReadOnlyList<string> OneShots => oneShots;
        /// <summary>
        /// Nothing ends playback here, so isPlaying stays true after a clip would have finished,
        /// until Stop or Pause is called.
        /// </summary>
        public void Play() { if (clip) isPlaying = true; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        /// <summary>
        /// Only the clip's name is recorded, and no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip c) { if (c) oneShots.Add(c.name); }
    }

    // ---- social ----
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            // Signs in a local player: no account, no network.
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser => user;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Unity gives the scene's own name; here the name is made from its build index.
        /// </summary>
        public string name => "Scene" + buildIndex;
    }
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityEngine.Advertisements
{
    // The scripts import this namespace but use nothing from it; a namespace needs a type to exist.
    internal static class Placeholder { }
}
