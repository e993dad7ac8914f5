// Stand-in for Unity's Input, Time, PlayerPrefs and Application, with only the members the game
// calls. Input is what the host set for the frame; PlayerPrefs are kept in a plain file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Return, UpArrow, DownArrow }

    /// <summary>The Down and Up calls are true only in the frame of the change.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static bool[] buttons = new bool[3], lastButtons = new bool[3];
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = (bool[])buttons.Clone();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.DeltaTime;
    }

    /// <summary>Lines of key=value in the file Engine.PlayerPrefsPath, read on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> sValues;

        static Dictionary<string, int> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, int>();
                if (File.Exists(Engine.PlayerPrefsPath))
                {
                    foreach (string line in File.ReadAllLines(Engine.PlayerPrefsPath))
                    {
                        int split = line.LastIndexOf('=');
                        if (split > 0) sValues[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                    }
                }
                return sValues;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(Engine.PlayerPrefsPath, Values.Select(pair => pair.Key + "=" + pair.Value));
        internal static void Forget() => sValues = null;
    }

    public static class Application
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
