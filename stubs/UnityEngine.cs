// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: only the members
// this project calls, plus Engine, the host's side of the player loop. It renders nothing; its only
// physics is a raycast against box colliders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

        public static Vector3 operator -(Vector3 v) { return new Vector3(-v.x, -v.y, -v.z); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1;
        }

        public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class GameObject
    {
        public Transform transform = new Transform();
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// As in Unity, a new GameObject is in the scene.
        /// </summary>
        public GameObject()
        {
            Engine.scene.Add(this);
        }

        /// <summary>
        /// Sends no Awake: the host builds prefabs with it, and a prefab is never woken.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T)
                    return component as T;
            }
            return null;
        }

        // Calls the named method, public or not, on every component that has one.
        internal void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(component, null);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Clones original with its components as Unity serialises them: public fields are copied,
        /// the rest start fresh. Then every component of the clone gets Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject();
            clone.layer = original.layer;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            for (int i = 0; i < clone.components.Count; i++)
            {
                foreach (FieldInfo field in original.components[i].GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(clone.components[i], Remap(field.GetValue(original.components[i]), original, clone));
                }
            }
            clone.SendMessage("Awake");
            return clone;
        }

        // Unity points a clone's references into its own original at the clone's parts; here that is
        // done for the listeners of a notice, which is what this project's prefabs wire.
        private static object Remap(object value, GameObject original, GameObject clone)
        {
            Delegate notice = value as Delegate;
            if (notice == null)
                return value;

            Delegate result = null;
            foreach (Delegate listener in notice.GetInvocationList())
            {
                int i = original.components.IndexOf(listener.Target as Component);
                result = Delegate.Combine(result, i < 0 ? listener : Delegate.CreateDelegate(listener.GetType(), clone.components[i], listener.Method));
            }
            return result;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// An axis-aligned box of the given size around its object's position.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        // The distance along the ray at which it enters the box. A ray that starts inside misses.
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = transform.position[i] - size[i] / 2, high = transform.position[i] + size[i] / 2;
                if (direction[i] == 0)
                {
                    if (origin[i] < low || origin[i] > high)
                        far = -1;
                    continue;
                }
                float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near > 0 && near <= far;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider within maxDistance, on an object whose layer is in layerMask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            direction = new Vector3(direction.x / length, direction.y / length, direction.z / length);
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject gameObject in Engine.scene)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                float distance;
                if (box != null && (layerMask & (1 << gameObject.layer)) != 0 && box.Hit(origin, direction, out distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = new Vector3(origin.x + direction.x * distance, origin.y + direction.y * distance, origin.z + direction.z * distance);
                    found = true;
                }
            }
            return found;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded; min is returned when the two are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Game time in seconds, advanced by Engine.Step.
        /// </summary>
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Not a Unity API: the host's side of the player loop, which Unity runs itself. It holds the
    /// scene's objects; Step is one frame, advancing game time and sending Update to every component.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            foreach (GameObject gameObject in scene.ToArray())
                gameObject.SendMessage("Update");
        }

        /// <summary>
        /// Starts an empty scene at game time 0.
        /// </summary>
        public static void Clear()
        {
            scene.Clear();
            Time.time = 0;
        }
    }
}
