// The objects the player starts with and the scenes, built in code as Unity would load them from
// scene files, with only the objects the game looks up or needs. Art and sound are blank
// placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Sits next to the executable and is read both by CreateStartObjects and by the sLevelNames
    /// initialiser. That initialiser must stay below this field, because static fields are
    /// initialised in textual order.
    /// </summary>
    public static readonly string DescriptorPath = Path.Combine(AppContext.BaseDirectory, "LevelDescriptor.json");

    /// <summary>
    /// Builds the start objects: the camera and one StateManager object carrying the state, level,
    /// GUI and entity managers. Textures are 1x1 with names, so the GUI record shows them as
    /// "texture welcome" and the like.
    /// </summary>
    public static void CreateStartObjects()
    {
        MainCamera();
        GameObject state = new GameObject("StateManager");
        StateManager state_manager = state.AddComponent<StateManager>();
        state_manager.welcomeScreen = Texture("welcome");
        state_manager.storyScreen = Texture("story");
        state_manager.music = new AudioClip("music", 60);
        state.AddComponent<LevelManager>().levelDescriptor = new TextAsset(File.ReadAllText(DescriptorPath));
        GuiManager gui_manager = state.AddComponent<GuiManager>();
        gui_manager.guiSkin = new GUISkin();
        gui_manager.goldStarTexture = Texture("gold star");
        gui_manager.silverStarTexture = Texture("silver star");
        gui_manager.copperStarTexture = Texture("copper star");
        gui_manager.lockedStarTexture = Texture("locked star");
        state.AddComponent<EntityManager>();
    }

    /// <summary>Every scene has its camera; the level scenes are named in the level descriptor.</summary>
    public static void Build(string scene)
    {
        // The camera is built for every scene. So Empty gives only a camera, and an unknown name
        // logs its message with the camera already there.
        Camera camera = MainCamera();
        if (scene == "Editor") Editor();
        else if (sLevelNames.Contains(scene)) Level(camera);
        else if (scene != "Empty") Engine.Log("Scene '" + scene + "' couldn't be loaded");
    }

    /// <summary>
    /// Holds the level names in file order. The descriptor must be a JSON array of objects with a
    /// string name; otherwise the type's initialisation throws and Scenes cannot be used.
    /// </summary>
    static readonly string[] sLevelNames =
        JsonDocument.Parse(File.ReadAllText(DescriptorPath)).RootElement.EnumerateArray().Select(level => level.GetProperty("name").GetString()).ToArray();

    static Camera MainCamera()
    {
        // Tagged so that Camera.main finds it, which Engine's mouse handling needs. z = -10 keeps
        // it off the z = 0 plane where the boxes sit.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        return camera.AddComponent<Camera>();
    }

    static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };

    static List<AudioClip> Sounds(string name) => new List<AudioClip> { new AudioClip(name + " 1", 0.3f), new AudioClip(name + " 2", 0.3f) };

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Taken out of the scene's objects, so the template gets no messages and is not destroyed
        // on a scene load.
        Engine.Prefab(prefab);
        return prefab;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    /// <summary>The 5x5 grid centred on the origin, the creature, and a store of one part of each kind at x = 5.</summary>
    static void Editor()
    {
        EditorGrid grid = new GameObject("Grid").AddComponent<EditorGrid>();
        grid.gameObject.AddComponent<AudioSource>();
        grid.stitchesHPrefab = Prefab("StitchesH");
        grid.stitchesVPrefab = Prefab("StitchesV");
        grid.rotatePrefab = Prefab("Rotate");
        grid.blockSoundTable = Sounds("block");

        GameObject animal = new GameObject("Animal");
        EditorManager manager = new GameObject("EditorManager").AddComponent<EditorManager>();
        manager.sceneGrid = grid;
        manager.sceneAnimal = animal.AddComponent<Animal>();
        animal.AddComponent<EntitySaveScript>();
        // The private field is set by reflection to the first level in the descriptor. If that
        // field is renamed, GetField gives null and this line throws.
        typeof(EditorManager).GetField("_levelToLoad", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, sLevelNames[0]);

        // One material shared by every part as its dragged look.
        Material dragged = new Material("dragged");
        // The parts stand in a column at x = 5, one unit apart from y = 3 down to y = -3. The
        // third argument is each part's weightPrice, and the action sets its dock sides.
        manager.eyes = Part<EyesController>("Eyes", 3, 1, dragged, item =>
        {
            item.lockRotation = true;
            item.top = DockInfo.Type.Block;
            item.needsStitches = false;
        });
        Part<BodyController>("Body", 2, 2, dragged, item => { });
        Part<BrainController>("Brain", 1, 2, dragged, item => item.mirrorAxis = MirrorAxis.Y);
        Part<EarsController>("Ears", 0, 1, dragged, item =>
        {
            item.mirrorAxis = MirrorAxis.MinusX;
            item.useAlternateOrientationTable = true;
            // The chained assignment gives the three upper sides the same type.
            item.topLeft = item.top = item.topRight = DockInfo.Type.Block;
        });
        MouthController mouth = Part<MouthController>("Mouth", -1, 3, dragged, item => item.right = DockInfo.Type.Block);
        mouth.ventouseGrab = new AudioClip("grab", 0.3f);
        mouth.ventouseFail = new AudioClip("fail", 0.3f);
        mouth.ventouseRelease = new AudioClip("release", 0.3f);
        JumpController jump = Part<JumpController>("Jump", -2, 4, dragged, item =>
        {
            item.mirrorAxis = MirrorAxis.Y;
            item.bottom = DockInfo.Type.Block;
        });
        jump.fartSoundTable = Sounds("fart");
        jump.fartParticleSystem = Child<ParticleSystem>(jump.gameObject, "Fart");
        jump.fartDirectionEditorParticleSystem = Child<ParticleSystem>(jump.gameObject, "FartDirection");
        ParticleOrientationHack hack = jump.gameObject.AddComponent<ParticleOrientationHack>();
        hack.gameParticule = jump.fartParticleSystem;
        hack.editorParticule = jump.fartDirectionEditorParticleSystem;
        Part<MovementController>("Leg", -3, 3, dragged, item => item.bottom = DockInfo.Type.Block).stepSoundTable = Sounds("step");
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        // The position is set before parenting, and the parent setter keeps the world position, so
        // the child ends at a local offset of zero.
        GameObject child = new GameObject(name);
        child.transform.position = parent.transform.position;
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static T Part<T>(string name, float y, int price, Material dragged, Action<EditorItem> docks) where T : Controller
    {
        GameObject part = Box(name, new Vector3(5, y, 0), new Vector3(1, 1, 1));
        T controller = part.AddComponent<T>();
        controller.weightPrice = price;
        EditorItem item = part.AddComponent<EditorItem>();
        item.draggedMaterial = dragged;
        // The dock action runs once the EditorItem exists, before the remaining components are
        // added.
        docks(item);
        // Kinematic, so Engine.Frame does not move the part by its velocity.
        part.AddComponent<Rigidbody>().isKinematic = true;
        part.AddComponent<Animation>();
        part.AddComponent<AudioSource>();
        part.AddComponent<Renderer>().materials = new[] { new Material(name) };
        return controller;
    }

    /// <summary>
    /// The start at the origin. Nothing falls here, so the floor is laid just under the creature's
    /// bottom row and the wall 1.5 units right of its right column.
    /// </summary>
    static void Level(Camera camera)
    {
        // Only level cameras get CameraController and BlurEffect; the editor camera has neither.
        camera.gameObject.AddComponent<CameraController>();
        camera.gameObject.AddComponent<BlurEffect>();

        GameManager game_manager = new GameObject("GameManager").AddComponent<GameManager>();
        game_manager.startPosition = new GameObject("Start");
        game_manager.endPosition = new GameObject("End");
        // The end matches EndTrigger's x = 30.
        game_manager.endPosition.transform.position = new Vector3(30, 0, 0);

        // Both stay 0 when no creature or no parts are found; otherwise they take the extremes of
        // the parts' local positions.
        float bottom = 0, right = 0;
        GameObject creature = GameObject.Find("LevelPersistentAnimal");
        if (creature != null && creature.transform.GetChildCount() > 0)
        {
            // Seeded with the extremes so that the first part sets both values.
            bottom = float.MaxValue;
            right = float.MinValue;
            foreach (Transform part in creature.transform)
            {
                bottom = Math.Min(bottom, part.localPosition.y);
                right = Math.Max(right, part.localPosition.x);
            }
        }
        // The floor's centre is 0.75 below bottom and it is 1 high, so its top face is at bottom -
        // 0.25. At 100 wide around x = 15, it spans x = -35 to 65. With right = 1, the wall is
        // centred at x = 3 and its left face is at 2.5.
        Box("Floor", new Vector3(15, bottom - 0.75f, 0), new Vector3(100, 1, 1)).tag = "Ground";
        Box("Wall", new Vector3(right + 2, bottom, 0), new Vector3(1, 20, 1));

        // A ground-tagged platform 3 units under bottom at x = 10, whose path runs from there to x
        // = 15.
        GameObject platform = Box("Platform", new Vector3(10, bottom - 3, 0), new Vector3(3, 0.5f, 1));
        platform.tag = "Ground";
        MovingGround moving_ground = new GameObject("MovingGround").AddComponent<MovingGround>();
        moving_ground.ground = platform.AddComponent<Rigidbody>();
        moving_ground.ground.isKinematic = true;
        moving_ground.startPosition = new GameObject("PlatformStart").transform;
        moving_ground.startPosition.position = platform.transform.position;
        moving_ground.endPosition = new GameObject("PlatformEnd").transform;
        moving_ground.endPosition.position = platform.transform.position + new Vector3(5, 0, 0);

        // The triggers get OnTriggerEnter only through the host's touch command. The end trigger
        // is 40 high, spanning y = -20 to 20. The death trigger lies 20 under bottom, across the
        // floor's width.
        GameObject end_trigger = Box("EndTrigger", new Vector3(30, 0, 0), new Vector3(1, 40, 1));
        end_trigger.AddComponent<EndLevelCheck>();
        end_trigger.GetComponent<BoxCollider>().isTrigger = true;
        GameObject death_trigger = Box("DeathTrigger", new Vector3(15, bottom - 20, 0), new Vector3(100, 1, 1));
        death_trigger.AddComponent<DeathLevelCheck>();
        death_trigger.GetComponent<BoxCollider>().isTrigger = true;
        new GameObject("QuitLevelTest").AddComponent<QuitLevelTest>();
    }
}
