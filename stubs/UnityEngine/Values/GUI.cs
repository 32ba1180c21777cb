// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI and GL; they hold what is set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { normal = new GUIStyleState(); }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState();
            normal.textColor = other.normal.textColor;
        }

        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; }
    }

    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!m_Styles.TryGetValue(styleName, out style))
            {
                style = new GUIStyle();
                m_Styles[styleName] = style;
            }
            return style;
        }
    }

    public class GUI
    {
        static GUISkin s_Skin;

        public static GUISkin skin
        {
            get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; }
            set { s_Skin = value; }
        }

        /// <summary>
        /// This stub never reports a click. Unity returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }

        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GL
    {
        public const int LINES = 1;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
    }
}
