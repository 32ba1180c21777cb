// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, SystemInfo, Input, Physics, Ping.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, levelLoad, fixedNow;
        internal static int frames;
        internal static bool inFixed;
        static Stopwatch clock = Stopwatch.StartNew();

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return (float)fixedNow; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoad); } }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Reset()
        {
            now = levelLoad = fixedNow = 0;
            frames = 0;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            clock = Stopwatch.StartNew();
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger logger { get; } = new Logger();

        static void Write(string prefix, object message)
        {
            // Messages go to standard output with a severity prefix, not to Unity's player log.
            if (logger.logEnabled) Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            LogError(exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// This is always LinuxPlayer whatever system the host runs on, whereas Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get { return Engine.activeScene; } }

        // UNITY_PERSISTENT_DATA_PATH if set, else the player's folder under ~/.config/unity3d.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "EvdaVan", "MobileSnapSHOT");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only prints the address, whereas Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit() { Engine.Quit(); }

        /// <summary>
        /// The body is empty, so the setting has no effect here.
        /// </summary>
        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) { }
    }

    public static class Screen
    {
        internal static int w = 1280, h = 720;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        /// <summary>
        /// This is a fixed 96, whereas Unity reports the display's actual density.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            w = 1280;
            h = 720;
            orientation = ScreenOrientation.LandscapeLeft;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // No device: reports what the host sets through Engine.SetTouches / SetMousePosition / SetMouseButton.
    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static Vector3 mouse;
        internal static bool[] buttons = new bool[3], lastFrame = new bool[3];

        /// <summary>
        /// This is always true, whereas Unity reports whether the device has touch input.
        /// </summary>
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastFrame[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastFrame[button]; }

        internal static void EndFrame() { Array.Copy(buttons, lastFrame, buttons.Length); }

        internal static void Reset()
        {
            current = new Touch[0];
            mouse = Vector3.zero;
            buttons = new bool[3];
            lastFrame = new bool[3];
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        // True when the ray meets the world bounds of an enabled collider on an active object of the mask's layers.
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            // The ray is tested against each collider's world bounding box, not its shape, so a
            // sphere or mesh collider is hit anywhere within its box.
            foreach (Collider c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (Hit(c.bounds, ray, out d) && d <= maxDistance) return true;
            }
            return false;
        }

        // The nearest hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (!Hit(c.bounds, ray, out d) || d > best) continue;
                best = d;
                found = true;
                hitInfo.point = ray.GetPoint(d);
                hitInfo.collider = c;
            }
            return found;
        }

        static bool Hit(Bounds b, Ray ray, out float distance)
        {
            double tmin = 0, tmax = double.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                double t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            // A ray that starts inside the box hits at distance 0, whereas Unity ignores colliders
            // that a ray begins inside.
            distance = (float)tmin;
            return true;
        }

        // World axis-aligned bounds of a local box under a transform.
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 lo = Vector3.zero, hi = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3(((i & 1) == 0 ? -0.5f : 0.5f) * size.x, ((i & 2) == 0 ? -0.5f : 0.5f) * size.y, ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
                Vector3 p = t.TransformPoint(corner);
                if (i == 0) { lo = p; hi = p; continue; }
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    // ICMP ping on a background task; time is the round trip in ms, -1 on failure.
    public sealed class Ping
    {
        volatile bool finished;
        int ms = -1;

        public Ping(string address)
        {
            Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = p.Send(address, 2000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) ms = (int)reply.RoundtripTime;
                    }
                }
                catch (Exception) { }
                finished = true;
            });
        }

        public bool isDone { get { return finished; } }
        public int time { get { return ms; } }
    }
}
