// Stand-in for the Unity engine (UnityEngine): the enums the scripts name, with the values they use.
namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Cube = 3, Plane = 4 }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleRight = 5, LowerRight = 8 }

    public enum FontStyle { Normal = 0, Bold = 1 }

    public enum TextAlignment { Left = 0, Center = 1 }

    public enum FilterMode { Point = 0 }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

    public enum LogType { Log = 3 }

    public enum StackTraceLogType { None = 0 }

    /// <summary>
    /// KeyCode has no members in this stub, unlike Unity, which names every key.
    /// </summary>
    public enum KeyCode { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0 }

    public enum ReflectionProbeUsage { Off = 0 }
}
