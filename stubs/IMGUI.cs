// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout): labels and buttons are recorded
// for the host's `look`; a button returns true in the frame after the host clicked its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public static class GUI
    {
        static readonly List<string> drawing = new List<string>();
        static string clicked, clicking;
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>What the last frame's OnGUI calls showed ("label: ..." and "button: ...").</summary>
        public static IReadOnlyList<string> shown { get; private set; } = new string[0];

        /// <summary>Host side: a click on the button with this label, seen by the next frame's OnGUI.</summary>
        public static void Click(string label) { clicked = label; }

        public static bool Button(Rect position, string text) { return Button(text); }

        internal static bool Button(string text) {
            drawing.Add("button: " + text);
            if (clicking != text) return false;
            clicking = null;
            return true;
        }
        internal static void Label(string text) { drawing.Add("label: " + text); }
        internal static void BeginFrame() { drawing.Clear(); clicking = clicked; clicked = null; }
        internal static void EndFrame() { shown = drawing.ToArray(); clicking = null; }
        internal static void Reset() { drawing.Clear(); shown = new string[0]; clicked = clicking = null; }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
