// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn: the label and button texts of
// each OnGUI pass go to Engine.ScreenText, and Engine.Click makes the next button with a text return true.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        /// <summary>
        /// Fixed size: 10 units per character wide and 20 high, while Unity measures the text with
        /// the style's font and padding.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2(10f * (content.text ?? "").Length, 20f); }
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUI
    {
        static GUISkin m_Skin;
        internal static GUISkin defaultSkin = new GUISkin();
        internal static List<string> texts = new List<string>();
        internal static string click;

        public static GUISkin skin { get { return m_Skin ?? defaultSkin; } set { m_Skin = value; } }
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { texts.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { texts.Add(text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { texts.Add(content.text); }
        public static void DrawTexture(Rect position, Texture image) { }

        internal static bool Button(string text)
        {
            texts.Add("[" + text + "]");
            if (click != text) return false;
            click = null;
            return true;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static bool Button(GUIContent content) { return GUI.Button(content.text); }
        public static bool Button(GUIContent content, GUIStyle style) { return GUI.Button(content.text); }
    }
}
