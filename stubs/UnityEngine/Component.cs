// Stand-in for Unity's Component, Behaviour, MonoBehaviour and Transform, with only the members the
// game calls. The transform hierarchy carries translation only: rotation and scale stay local.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Its messages (Start, Update, OnGUI...) are private methods that Engine finds by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Engine.Log(message.ToString());
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        internal void Attach(Transform parent)
        {
            mParent?.children.Remove(this);
            mParent = parent;
            parent?.children.Add(this);
        }

        public Vector3 position
        {
            // Unity would also apply the parent's rotation and scale. Here a child at local (1, 0,
            // 0) under a parent at (2, 0, 0) is at (3, 0, 0) however the parent is turned or
            // scaled.
            get => mParent == null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent == null ? value : value - mParent.position;
        }

        public Vector3 up => localRotation * Vector3.up;
        public Vector3 right => localRotation * new Vector3(1, 0, 0);
        internal Vector3 forward => localRotation * Vector3.forward;

        public Transform GetChild(int index) => children[index];
        public int GetChildCount() => children.Count;
        public void LookAt(Vector3 worldPosition) => localRotation = Quaternion.LookRotation(worldPosition - position);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
