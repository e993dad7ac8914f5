// Stand-in for Unity's immediate GUI, with only the members the game calls: nothing is laid out or
// drawn; each frame Engine.Gui records what OnGUI drew, and a button returns true in the frame the
// host clicked its label, while GUI.enabled.
namespace UnityEngine
{
    public enum ScaleMode { ScaleAndCrop }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 600;
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        public static bool enabled = true;

        public static bool Button(Rect position, string text) => Engine.Button(text);
        public static void DrawTexture(Rect position, Texture image) => Engine.Gui.Add("texture " + image.name);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image);
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static bool Button(string text, params GUILayoutOption[] options) => Engine.Button(text);
        public static void Box(string text, params GUILayoutOption[] options) => Engine.Gui.Add("box " + text.Replace('\n', ' ').Trim());
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height) => new Rect(0, 0, width, height);
    }
}
