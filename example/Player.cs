// The host: does what the Unity player would. With no argument it starts from the start objects;
// with a scene name it plays that scene on its own. Then it runs the commands typed on standard
// input, one a line, and prints what the game prints and the GUI of a frame when it changed.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// The joined GUI of the last step. A GUI line is printed only when it differs from this. Start
    /// resets it to null so the first frame always prints, even an empty GUI, since "" differs from
    /// null.
    /// </summary>
    static string sLastGui;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        // Reads commands until the end of input. A number that won't parse, an unknown key name or
        // a missing second value prints Bad command and the loop goes on; any other exception ends
        // the program.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Bad command: " + line);
            }
        }
    }

    public static void Start(string scene)
    {
        // Set before building, so that Application.LoadLevel, handled at the end of Engine.Frame,
        // can build later scenes the same way.
        Engine.SceneBuilder = Scenes.Build;
        if (scene == null) Scenes.CreateStartObjects();
        else Scenes.Build(scene);
        sLastGui = null;
        Step();
    }

    public static void Run(string command)
    {
        // Text after # is dropped and only the first space splits. So "axis Horizontal 0.5 #
        // right" gives the command axis, the argument "Horizontal 0.5" and the values Horizontal
        // and 0.5.
        string[] words = command.Split('#')[0].Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        string[] values = argument.Split(' ');
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(argument); i > 0; i--) Step();
                break;
            // Down in one frame and up in the next, so the game sees GetKeyDown first, then
            // GetKeyUp.
            case "key":
                Engine.SetKey(Enum.Parse<KeyCode>(argument), true);
                Step();
                Engine.SetKey(Enum.Parse<KeyCode>(argument), false);
                Step();
                break;
            case "hold":
            case "release":
                Engine.SetKey(Enum.Parse<KeyCode>(argument), words[0] == "hold");
                Step();
                break;
            case "axis":
                // Invariant culture, so 0.5 parses with a point whatever the system locale.
                Engine.SetAxis(values[0], float.Parse(values[1], CultureInfo.InvariantCulture));
                Step();
                break;
            case "mouse":
                Engine.SetMousePosition(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture));
                Step();
                break;
            case "down":
            case "up":
                Engine.SetMouseButton(int.Parse(argument), words[0] == "down");
                Step();
                break;
            case "click":
                Engine.Click(argument);
                Step();
                break;
            case "touch":
                GameObject trigger = GameObject.Find(argument);
                GameObject creature = GameObject.Find("LevelPersistentAnimal");
                if (trigger == null)
                {
                    Console.WriteLine("No active object named " + argument);
                    break;
                }
                // In the next frame, the creature's first collider enters the trigger, or null
                // does when no creature is found.
                Engine.Touch(trigger, creature == null ? null : creature.GetComponentInChildren<Collider>());
                Step();
                break;
            case "objects":
                // Prints the tree without running a frame.
                foreach (GameObject root in Engine.Roots) PrintObject(root.transform, "");
                break;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    static void Step()
    {
        Engine.Frame();
        string gui = string.Join(" | ", Engine.Gui);
        if (gui != sLastGui) Console.WriteLine("GUI: " + gui);
        sLastGui = gui;
    }

    static void PrintObject(Transform transform, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!transform.gameObject.activeSelf) return;
        var components = new System.Collections.Generic.List<string>();
        foreach (Component component in transform.gameObject.GetComponents<Component>())
            if (!(component is Transform)) components.Add(component.GetType().Name);
        // The z rotation is rounded to whole degrees. Transform is left out of the list, as every
        // object has one.
        Console.WriteLine(FormattableString.Invariant($"{indent}{transform.gameObject.name} {transform.position} z {transform.localRotation.eulerAngles.z:0} scale {transform.localScale} [{string.Join(", ", components)}]"));
        foreach (Transform child in transform) PrintObject(child, indent + "  ");
    }
}
