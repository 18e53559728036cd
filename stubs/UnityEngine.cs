// Stand-in for the Unity engine, which can't be had or run here: only the members of UnityEngine that src/ and the
// example call, doing the engine's work on one scene in memory (objects, components, the frame loop, coroutines,
// rays against box colliders, rotations). It draws nothing. Engine, Resources.Register and Input's fields are the
// host's side, which the engine's editor and devices fill in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A component passed as original makes this cast give null and throw, unlike Unity,
            // which clones the component's whole object and returns the copy of that component.
            GameObject clone = (original as GameObject).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        public static void Destroy(Object obj)
        {
            // Removal is immediate and a component passed in is left in place, unlike Unity, which
            // destroys at the end of the frame and removes a destroyed component.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.Unload();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Console.Error.WriteLine(e); }   // the engine logs a script's exception and goes on
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // itself first, then its active descendants
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Matches the bare name only, unlike Unity, which also takes a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal void Unload()
        {
            foreach (GameObject g in Tree()) scene.Remove(g);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            foreach (Component component in components.Skip(1))
            {
                // MemberwiseClone is shallow, so reference fields, including those pointing into
                // the original's hierarchy, keep pointing at the originals; Unity remaps
                // references within the cloned hierarchy.
                Component copy = (Component)component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.Attach(parent);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        // keeps the place in the world, as the engine does
        public void SetParent(Transform newParent)
        {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            Attach(newParent);
            position = keptPosition;
            rotation = keptRotation;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN here, unlike Unity, which returns a zero vector for a tiny
        /// magnitude; AngleAxis and LookRotation inherit this.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public void Set(float newX, float newY, float newZ, float newW) { x = newX; y = newY; z = newZ; w = newW; }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 a = axis.normalized * MathF.Sin(angle * MathF.PI / 360);
            return new Quaternion(a.x, a.y, a.z, MathF.Cos(angle * MathF.PI / 360));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // the turn that points forward along the direction, keeping up as near as it can
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(Vector3.up, f).normalized, u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = MathF.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed) => source = new System.Random(seed);
        /// <summary>
        /// Max is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);

        public void SetColor(string property, Color value)
        {
            if (property == "_Color") color = value;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        Renderer owner;

        // each renderer gets its own copy of its material on first use
        public Material material
        {
            get
            {
                if (owner != this && shared != null) shared = (Material)shared.Copy();
                owner = this;
                return shared;
            }
            set { shared = value; owner = this; }
        }
    }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // an asset of the project's Resources folder; a GameObject becomes a prefab, out of the scene
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject)?.Unload();
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
        internal static void Clear() => assets.Clear();
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        /// <summary>
        /// An axis with no value reads 0, unlike Unity, which throws for an axis name the project
        /// does not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            axes.Clear();
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Slope => MathF.Tan(fieldOfView * MathF.PI / 360);

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 view = new Vector3((2 * point.x / pixelWidth - 1) * Slope * pixelWidth / pixelHeight, (2 * point.y / pixelHeight - 1) * Slope, 1);
            // The ray starts at the camera's position, unlike Unity, which starts it on the near
            // clip plane.
            return new Ray(transform.position, transform.rotation * view);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((view.x / (view.z * Slope * pixelWidth / pixelHeight) + 1) * pixelWidth / 2, (view.y / (view.z * Slope) + 1) * pixelHeight / 2, view.z);
        }
    }

    public static class Physics
    {
        // the nearest box collider of an active object that the ray meets
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject g in GameObject.scene.Where(g => g.activeInHierarchy))
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null) continue;
                float near = 0, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                // Boxes stay axis-aligned whatever the object's rotation, and a ray starting
                // inside one hits it at distance 0; Unity rotates the collider and misses
                // colliders containing the origin.
                float[] c = { box.bounds.center.x, box.bounds.center.y, box.bounds.center.z }, s = { box.size.x, box.size.y, box.size.z };
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (c[i] - s[i] / 2 - o[i]) / d[i], t2 = (c[i] + s[i] / 2 - o[i]) / d[i];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && near < hit.distance) hit = new RaycastHit { transform = g.transform, distance = near };
            }
            return hit.transform != null;
        }
    }

    // the engine's frame loop, run by the host
    public static class Engine
    {
        static List<(IEnumerator routine, float due)> waiting = new List<(IEnumerator, float)>();

        internal static void Step(IEnumerator routine)
        {
            // Only WaitForSeconds delays; null or any other value is due at once, so a routine
            // started in Start or Update resumes that same frame, unlike Unity, which waits for
            // the next.
            if (routine.MoveNext()) waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static List<MonoBehaviour> Running() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        // Start once for each new behaviour, then Update, then the coroutines whose wait has passed
        public static void Frame(float deltaTime)
        {
            // No Awake, OnEnable or other messages are sent here, unlike Unity.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Running().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running()) behaviour.Call("Update");
            // Routines go on after their object is destroyed or deactivated, unlike Unity, which
            // stops them.
            foreach (var wait in waiting.Where(w => w.due <= Time.time).ToList())
            {
                waiting.Remove(wait);
                Step(wait.routine);
            }
            Input.EndFrame();
        }

        // an empty scene, for the next start
        public static void Clear()
        {
            GameObject.scene.Clear();
            Resources.Clear();
            waiting.Clear();
            Time.time = 0;
            Input.mousePosition = new Vector3(0, 0, 0);
            Array.Clear(Input.held);
            Input.EndFrame();
        }
    }
}
