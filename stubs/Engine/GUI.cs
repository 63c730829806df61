// Part of the plain stand-in for the Unity engine: immediate-mode GUI (GUI, GUIStyle). Nothing is
// drawn; a GUI.Button returns true once after the host clicked its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public static class GUI
    {
        static HashSet<string> drawnThisFrame = new HashSet<string>();
        static HashSet<string> drawnLastFrame = new HashSet<string>();
        static string pendingClick;
        static readonly List<string> labels = new List<string>();

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;

        public static bool Button(Rect position, string text)
        {
            drawnThisFrame.Add(text ?? "");
            // Position and style play no part: a click matches by text alone, so among several
            // buttons with the same text only the first one drawn after the click returns true.
            if (pendingClick != null && pendingClick == text)
            {
                pendingClick = null;
                return true;
            }
            return false;
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static void Label(Rect position, string text) { labels.Add(text ?? ""); }

        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

        public static void DrawTexture(Rect position, Texture image) { }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        public static void Box(Rect position, string text) { }

        // ---- host side ----

        /// <summary>The labels drawn with GUI.Label during the last frame.</summary>
        internal static readonly List<string> lastLabels = new List<string>();

        internal static void BeginFrame()
        {
            drawnThisFrame = new HashSet<string>();
            labels.Clear();
            color = Color.white;
        }

        internal static void EndFrame()
        {
            drawnLastFrame = drawnThisFrame;
            lastLabels.Clear();
            lastLabels.AddRange(labels);
        }

        internal static bool Click(string label)
        {
            if (!drawnLastFrame.Contains(label)) return false;
            pendingClick = label;
            return true;
        }

        internal static void Reset()
        {
            drawnThisFrame = new HashSet<string>();
            drawnLastFrame = new HashSet<string>();
            pendingClick = null;
            labels.Clear();
            lastLabels.Clear();
            color = Color.white;
        }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8,
    }
}
