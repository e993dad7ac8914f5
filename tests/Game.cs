// Runs the game as the host does, from a clean engine, with its own PlayerPrefs file.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>The store parts, by place from the top.</summary>
    public const int Eyes = 0, Body = 1, Brain = 2, Ears = 3, Mouth = 4, Jump = 5, Leg = 6;

    /// <summary>Starts from the welcome screen, or the scene on its own, with these saved best scores.</summary>
    public static void Start(string scene = null, string prefs = "")
    {
        Engine.Reset();
        Engine.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "creature-tests-prefs.txt");
        File.WriteAllText(Engine.PlayerPrefsPath, prefs);
        Player.Start(scene);
    }

    public static string SavedPrefs => File.ReadAllText(Engine.PlayerPrefsPath).Trim();

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
    }

    public static void ToEditor(string level = "Level1") =>
        Run("key Return", "key Return", "click " + level, "click Build up your creature !", "frames 1");

    /// <summary>From the welcome screen: the parts dragged into the editor, then Play with controls on.</summary>
    public static void Play(params (int store_index, int cell_x, int cell_y)[] parts)
    {
        ToEditor();
        foreach ((int store_index, int cell_x, int cell_y) in parts) Drag(store_index, cell_x, cell_y);
        Run("click Play !", "frames 2");
    }

    /// <summary>Screen pixels of a grid cell, and of a store part.</summary>
    public static string Cell(int x, int y) => "mouse " + (300 + 50 * x) + " " + (200 + 50 * y);
    public static string Store(int index) => "mouse 650 " + (450 - 50 * index);

    public static void Drag(int store_index, int cell_x, int cell_y) =>
        Run(Store(store_index), "down 0", Cell(cell_x, cell_y), "up 0");

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static string[] Children(string name) =>
        Find(name).GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name).ToArray();

    public static bool Printed(string line) => Engine.Output.Contains(line);
}
