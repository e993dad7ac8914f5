// Stand-in for the Unity player's loop: no Unity type of this name exists. It runs the frames of the
// objects in the scene and lets the host (example/) build scenes, feed input, click GUI buttons and
// read what the game printed and drew.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float DeltaTime = 0.02f;
        public const int PixelsPerUnit = 50;

        public static string PlayerPrefsPath = "PlayerPrefs.txt";

        /// <summary>Builds the named scene once Application.LoadLevel has cleared the old one.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Every line the game printed (sounds included), and what OnGUI drew in the last frame.</summary>
        public static readonly List<string> Output = new List<string>();
        public static readonly List<string> Gui = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string levelToLoad;
        static string sClicked;
        static GameObject sMouseDownObject;
        static GameObject sTouched;
        static Collider sToucher;
        static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

        public static GameObject[] Roots => objects.Where(go => go.transform.parent == null).ToArray();

        public static void Log(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => Input.buttons[button] = down;
        public static void SetMousePosition(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        /// <summary>The enabled button with this label returns true in the next frame.</summary>
        public static void Click(string label) => sClicked = label;

        /// <summary>In the next frame, other enters the trigger.</summary>
        public static void Touch(GameObject trigger, Collider other)
        {
            sTouched = trigger;
            sToucher = other;
        }

        /// <summary>Takes the object out of the scene: an asset to Instantiate, never run nor unloaded.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform) Prefab(child.gameObject);
        }

        /// <summary>Destroys every object and forgets time, input and the saved preferences read.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            destroyQueue.Clear();
            Output.Clear();
            Gui.Clear();
            levelToLoad = sClicked = null;
            sMouseDownObject = sTouched = null;
            sToucher = null;
            Time.time = 0;
            Random.generator = new System.Random(1);
            Input.keys.Clear();
            Input.axes.Clear();
            Input.buttons = new bool[3];
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Forget();
        }

        public static void Frame()
        {
            Time.time += DeltaTime;
            Mouse();
            SendAll("Update");
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component component in go.components.ToArray())
                {
                    if (component is Rigidbody body && !body.isKinematic) body.position += body.velocity * DeltaTime;
                    (component as Animation)?.Advance(DeltaTime);
                    (component as AudioSource)?.Advance(DeltaTime);
                }
            }
            if (sTouched) SendTo(sTouched, "OnTriggerEnter", sToucher);
            sTouched = null;
            SendAll("LateUpdate");
            Gui.Clear();
            SendAll("OnGUI");
            sClicked = null;
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (levelToLoad != null)
            {
                string scene = levelToLoad;
                levelToLoad = null;
                foreach (GameObject root in Roots) if (!root.keepOnLoad) DestroyNow(root);
                SceneBuilder?.Invoke(scene);
            }
        }

        internal static bool Button(string label)
        {
            Gui.Add("button " + label + (GUI.enabled ? "" : " (disabled)"));
            if (!GUI.enabled || label != sClicked) return false;
            sClicked = null;
            return true;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component component in go.components) component.destroyed = true;
                go.transform.Attach(null);
                objects.Remove(go);
            }
            else if (o is Component component) component.gameObject.components.Remove(component);
            o.destroyed = true;
        }

        /// <summary>The mouse messages go to the nearest box under the cursor; OnMouseUp to the one pressed.</summary>
        static void Mouse()
        {
            Camera camera = Camera.main;
            GameObject over = null;
            if (camera)
            {
                RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(Input.mousePosition), float.MaxValue);
                if (hits.Length > 0) over = hits.OrderBy(hit => hit.distance).First().collider.gameObject;
            }
            if (over && Input.GetMouseButtonDown(0))
            {
                sMouseDownObject = over;
                SendTo(over, "OnMouseDown");
            }
            if (over) SendTo(over, "OnMouseOver");
            if (!Input.GetMouseButtonUp(0)) return;
            if (sMouseDownObject) SendTo(sMouseDownObject, "OnMouseUp");
            sMouseDownObject = null;
        }

        /// <summary>Each behaviour gets Start once, just before its first other message.</summary>
        static List<MonoBehaviour> Behaviours()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour behaviour in Active().Where(b => !b.started).ToList())
                {
                    behaviour.started = again = true;
                    Send(behaviour, "Start");
                }
            }
            return Active().ToList();
        }

        static IEnumerable<MonoBehaviour> Active() =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled);

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                GUI.enabled = true;
                Send(behaviour, message);
            }
        }

        static void SendTo(GameObject go, string message, params object[] args)
        {
            Behaviours();
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, args);
        }

        /// <summary>Calls the message method if the behaviour still runs; an exception is printed and the frame goes on.</summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) return;
            if (!sMessages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
                sMessages[(behaviour.GetType(), message)] = method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
