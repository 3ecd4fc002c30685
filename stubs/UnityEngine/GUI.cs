// Stand-in for Unity's immediate-mode GUI (not the real engine): nothing is drawn and no control is ever pressed
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            if (other != null)
            {
                normal.textColor = other.normal.textColor;
            }
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static bool enabled = true;
        public static GUISkin skin = new GUISkin();
    }

    public class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        /// <summary>
        /// Always false here, so no button ever counts as pressed; in Unity this returns true on
        /// the frame the user clicks the button.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        /// <summary>
        /// Returns the given text unchanged, while Unity returns the text as the user has edited
        /// it.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
    }
}
