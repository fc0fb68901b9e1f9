// Stand-in for Unity's runtime services (UnityEngine): Time, Application and level loading, PlayerPrefs,
// Input, Screen, SystemInfo, WebCamTexture devices, QualitySettings, Debug, Gizmos, and the attributes
// and enums the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A fixed simulated frame of 1/30 s: runs are repeatable.</summary>
    public static class Time
    {
        public const float Frame = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get { return Frame * timeScale; } }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        internal static void Advance() { time += deltaTime; realtimeSinceStartup += Frame; }
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; timeScale = 1f; }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate = -1;
        public static string persistentDataPath {
            get {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLevel(name); return new AsyncOperation(); }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>Strings and ints kept in memory and in a text file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values {
            get {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom)) {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        if (p[0] == "int" && int.TryParse(v, out int i)) values[key] = i;
                        else values[key] = v;
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
        static void Write() {
            File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "int" : "string") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
        static void Set(string key, object value) { Values[key] = value; Write(); }

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        internal static void Unload() { values = null; loadedFrom = null; }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Compass
    {
        public bool enabled;
        public float magneticHeading { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    /// <summary>The phone's input; the host sets it before a frame and it clears after that frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] touches_ = new Touch[0];

        public static Touch[] touches { get { return touches_; } }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static Compass compass { get; private set; } = new Compass();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Vector3 acceleration { get; set; } = new Vector3(0, -1, 0);

        // Host side.
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetTouches(params Touch[] t) { touches_ = t; }
        internal static void EndFrame() { axes.Clear(); keysDown.Clear(); touches_ = new Touch[0]; }
        internal static void Reset() { EndFrame(); compass = new Compass(); gyro = new Gyroscope(); acceleration = new Vector3(0, -1, 0); }
    }

    public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight }

    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        /// <summary>Another screen size (the host's device; 1024x768 after a reset).</summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhoneUnknown, iPadUnknown, iPodTouchUnknown }

    /// <summary>The device the game runs on: one profile, an Android phone unless the host sets another.</summary>
    public class DeviceProfile
    {
        public string deviceModel = "Samsung GT-I9300";
        public string operatingSystem = "Android OS 4.1.2 / API-16";
        public string processorType = "ARMv7 VFPv3 NEON";
        public int systemMemorySize = 1024;
        public int graphicsMemorySize = 256;
        public int graphicsPixelFillrate = 1600;
        public bool supportsGyroscope = true;
        public WebCamDevice[] cameras = { new WebCamDevice("Camera 0", false), new WebCamDevice("Camera 1", true) };
    }

    public static class SystemInfo
    {
        public static DeviceProfile device = new DeviceProfile();
        public static string deviceModel { get { return device.deviceModel; } }
        public static string operatingSystem { get { return device.operatingSystem; } }
        public static string processorType { get { return device.processorType; } }
        public static int systemMemorySize { get { return device.systemMemorySize; } }
        public static int graphicsMemorySize { get { return device.graphicsMemorySize; } }
        public static int graphicsPixelFillrate { get { return device.graphicsPixelFillrate; } }
        public static bool supportsGyroscope { get { return device.supportsGyroscope; } }
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool front) { this.name = name; isFrontFacing = front; }
        public string name { get; }
        public bool isFrontFacing { get; }
    }

    public class WebCamTexture
    {
        public static WebCamDevice[] devices { get { return SystemInfo.device.cameras; } }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; Debug.Log("Quality level set to " + index); }
        internal static void Reset() { level = 3; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type t) { m_Type0 = t; }
    }

    public enum KeyCode
    {
        Space = 32, DownArrow = 274
    }
}
