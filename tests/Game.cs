// Runs the game as the host does, from a clean engine, with its own PlayerPrefs file.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Start(string scene = null)
    {
        Engine.Reset();
        Engine.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "creature-tests-prefs.txt");
        File.Delete(Engine.PlayerPrefsPath);
        Player.Start(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
    }

    public static void ToEditor(string level = "Level1") =>
        Run("key Return", "key Return", "click " + level, "click Build up your creature !", "frames 1");

    /// <summary>Screen pixels of a grid cell, and of a store part by its place from the top (Eyes 0 to Leg 6).</summary>
    public static string Cell(int x, int y) => "mouse " + (300 + 50 * x) + " " + (200 + 50 * y);
    public static string Store(int index) => "mouse 650 " + (450 - 50 * index);

    public static void Drag(int store_index, int cell_x, int cell_y) =>
        Run(Store(store_index), "down 0", Cell(cell_x, cell_y), "up 0");

    public static GameObject Find(string name) => GameObject.Find(name);

    public static string[] Children(string name) =>
        Find(name).GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name).ToArray();

    public static bool Printed(string line) => Engine.Output.Contains(line);
}
