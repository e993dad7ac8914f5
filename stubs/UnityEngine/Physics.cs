// Stand-in for Unity's physics, with only the members the game calls: no gravity, no collisions and
// no solver. A body that is not kinematic moves by its velocity each frame (mass 1), joints are only
// recorded, and rays find the boxes they enter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation => transform.localRotation;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.deltaTime;
        }

        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rotation) => transform.localRotation = rotation;
        public void WakeUp() { }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A box of size (scaled) centred on the object.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) => RaycastAll(new Ray(origin, direction), distance);

        /// <summary>Every box the ray enters within the distance; a box holding the origin is not entered.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component component in go.components)
                {
                    if (!(component is BoxCollider box)) continue;
                    float enter = Enter(ray, box);
                    if (enter >= 0 && enter <= distance) hits.Add(new RaycastHit { collider = box, distance = enter });
                }
            }
            return hits.ToArray();
        }

        static float Enter(Ray ray, BoxCollider box)
        {
            Vector3 centre = box.transform.position, scale = box.transform.localScale;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { centre.x - Math.Abs(box.size.x * scale.x) / 2, centre.y - Math.Abs(box.size.y * scale.y) / 2, centre.z - Math.Abs(box.size.z * scale.z) / 2 };
            float[] high = { 2 * centre.x - low[0], 2 * centre.y - low[1], 2 * centre.z - low[2] };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < low[axis] || origin[axis] > high[axis]) return -1;
                    continue;
                }
                float t1 = (low[axis] - origin[axis]) / direction[axis], t2 = (high[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }
}
