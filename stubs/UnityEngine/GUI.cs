// Part of the plain stand-in for the Unity engine: immediate-mode GUI that records each control drawn and answers with the host's queued input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyle
    {
        [SerializeField] Font m_font;
        public Font font { get { return m_font; } set { m_font = value; } }
    }

    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool isWidth;
        internal readonly float value;
        internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
    }

    // What the OnGUI pass recorded: kind is label, button, toggle, textfield, slider, box or texture.
    public sealed class GuiControl
    {
        public string Kind;
        public string Text;
        public Rect Rect;
        public float Value; // toggle: 1 or 0, slider: its value, else 0
        public override string ToString() { return Kind + " \"" + Text + "\"" + (Kind == "toggle" || Kind == "slider" ? " = " + Value : ""); }
    }

    public class GUI
    {
        internal static readonly GUISkin defaultSkin = new GUISkin { name = "Default" };
        internal static readonly List<Vector2> offsets = new List<Vector2>();
        static GUISkin m_skin = defaultSkin;

        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get { return m_skin; } set { m_skin = value ?? defaultSkin; } }

        internal static void ResetState() { color = Color.white; m_skin = defaultSkin; offsets.Clear(); }
        static Rect Abs(Rect r)
        {
            if (offsets.Count > 0) { var o = offsets[offsets.Count - 1]; r.x += o.x; r.y += o.y; }
            return r;
        }

        public static void BeginGroup(Rect position)
        {
            var a = Abs(position);
            offsets.Add(new Vector2(a.x, a.y));
        }
        public static void EndGroup() { if (offsets.Count > 0) offsets.RemoveAt(offsets.Count - 1); }
        // The content moves up by the scroll position (it is not clipped)
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            BeginGroup(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, position.width, position.height));
            return scrollPosition;
        }
        public static void EndScrollView() { EndGroup(); }

        public static void Label(Rect position, string text) { Gui.Record("label", text, Abs(position), 0); }
        /// <summary>
        /// The style argument is ignored here, so this records the same label as the two-argument
        /// overload, whereas Unity draws the text with that style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Gui.Record("label", text, Abs(position), 0); }
        public static void DrawTexture(Rect position, Texture image) { Gui.Record("texture", image == null ? null : image.name, Abs(position), 0); }
        public static bool Button(Rect position, string text) { return Gui.Button("button", text, Abs(position)); }
        public static string TextField(Rect position, string text, int maxLength) { return Gui.TextField(text, maxLength, Abs(position)); }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

        public static void BeginArea(Rect screenRect) { GUI.BeginGroup(screenRect); }
        public static void EndArea() { GUI.EndGroup(); }
        /// <summary>
        /// This stub computes no layout: horizontal and vertical groups do nothing, and every
        /// GUILayout control is recorded with an empty Rect, whereas Unity lays the controls out
        /// and gives each one a position.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back unchanged and no offset is applied, unlike Unity, which
        /// returns the position moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Gui.Record("label", text, default(Rect), 0); }
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Gui.Record("box", image == null ? null : image.name, default(Rect), 0); }
        public static bool Button(string text, params GUILayoutOption[] options) { return Gui.Button("button", text, default(Rect)); }
        /// <summary>
        /// The value flips only when a queued click matches the text or when the host listed this
        /// toggle's place in draw order, not in response to mouse events as in Unity.
        /// </summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            Gui.Record("toggle", text, default(Rect), value ? 1f : 0f);
            bool flipped = Gui.toggles.Remove(Gui.toggleIndex++);
            return Gui.TakeClick(text) || flipped ? !value : value;
        }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return Gui.TextField(text, maxLength, default(Rect)); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            Gui.Record("slider", null, default(Rect), value);
            int index = Gui.sliderIndex++;
            if (Gui.slides.TryGetValue(index, out var v)) { Gui.slides.Remove(index); return v; }
            return value;
        }
    }

    // The recording and the host's queued GUI input for one OnGUI pass.
    internal static class Gui
    {
        internal static List<GuiControl> controls = new List<GuiControl>();
        internal static string click, typed, unusedClick;
        internal static readonly Dictionary<int, float> slides = new Dictionary<int, float>();
        internal static int sliderIndex;
        // Toggles clicked by their place among the toggles drawn (a toggle drawn without text beside its label)
        internal static readonly HashSet<int> toggles = new HashSet<int>();
        internal static int toggleIndex;

        internal static void Record(string kind, string text, Rect rect, float value)
        {
            controls.Add(new GuiControl { Kind = kind, Text = text, Rect = rect, Value = value });
        }
        internal static string Normalize(string s)
        {
            return s == null ? "" : string.Join(" ", s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToLowerInvariant();
        }
        internal static bool TakeClick(string text)
        {
            if (click == null || Normalize(text) != Normalize(click)) return false;
            click = null;
            return true;
        }
        internal static bool Button(string kind, string text, Rect rect)
        {
            Record(kind, text, rect, 0);
            return TakeClick(text);
        }
        internal static string TextField(string text, int maxLength, Rect rect)
        {
            Record("textfield", text, rect, 0);
            if (typed == null) return text;
            var t = typed.Length > maxLength && maxLength > 0 ? typed.Substring(0, maxLength) : typed;
            typed = null;
            return t;
        }

        // Called by the loop around the OnGUI pass.
        internal static void BeginPass() { controls = new List<GuiControl>(); sliderIndex = 0; toggleIndex = 0; }
        internal static void EndPass()
        {
            if (click != null) unusedClick = click;
            click = null; typed = null; slides.Clear(); toggles.Clear();
        }
        internal static void Reset() { controls = new List<GuiControl>(); click = typed = unusedClick = null; slides.Clear(); toggles.Clear(); GUI.ResetState(); }
    }
}
