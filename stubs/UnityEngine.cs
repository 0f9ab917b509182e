// Stand-in for the Unity engine (UnityEngine), which cannot run here. It holds only the members
// that the game's scripts and the start call, plus Engine: running one frame and the table of
// scenes. No rendering, and no physics or maths beyond sphere raycasts and positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        // Copies the hierarchy with its components; serialized fields that point into it point
        // at the copy's own parts.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.Attach(parent);
            if (copy.activeInHierarchy)
                copy.Propagate(true);
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, Remap(field.GetValue(from), copies));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object && copies.TryGetValue((Object)value, out copy))
                return copy;
            Array array = value as Array;
            if (array == null)
                return value;
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                array.SetValue(Remap(array.GetValue(i), copies), i);
            return array;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            // Only a GameObject can be destroyed here; Unity's Destroy also takes a component and
            // an optional delay.
            Engine.pendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// A component argument fails the cast here; Unity also accepts a component and keeps its
        /// whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour)
                (component as MonoBehaviour).Enable();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Propagate(!was);
        }

        /// <summary>
        /// Compares the whole name only; Unity's GameObject.Find treats a name containing '/' as a
        /// path, which Program.Find walks itself instead.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here, where Unity throws.
            return all.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        // Awake (once) and OnEnable, or OnDisable, down the active part of the hierarchy.
        internal void Propagate(bool enable)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (enable)
                    behaviour.Enable();
                else
                    behaviour.Send("OnDisable");
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.Propagate(enable);
            }
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in components)
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copies).transform.Attach(copy.transform);
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            if (activeInHierarchy)
                Propagate(false);
            Kill();
            transform.Attach(null);
        }

        private void Kill()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Kill();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                    behaviour.Send("OnDestroy");
                component.destroyed = true;
            }
            transform.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing and runs the routine to its first yield even on an inactive object;
        /// Unity returns a Coroutine and refuses to start one on an inactive object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        // Calls the message by name on the component's own type.
        internal void Send(string message)
        {
            // A message that returns IEnumerator, such as a coroutine Start, is invoked but its
            // body never runs; Unity starts it as a coroutine.
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    // No rotation: forward is set directly.
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 forward = new Vector3(0f, 0f, 1f);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Adds parent positions only, ignoring the scale and rotation that Unity applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            // Matches direct children by name only; Unity's Transform.Find also takes a path with
            // '/'.
            return children.FirstOrDefault(child => child.name == name);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            Attach(parent);
            if (worldPositionStays)
                position = world;
            if (was != gameObject.activeInHierarchy)
                gameObject.Propagate(!was);
        }

        internal void Attach(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        internal static float frameLength;
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return frameLength * timeScale; }
        }
    }

    // What only the engine does: the table of scenes that SceneManager loads, and running a frame.
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        private static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.wait = wait == null ? 0f : wait.seconds;
            return true;
        }

        public static void RunFrame(float seconds)
        {
            Time.frameLength = seconds;
            if (SceneManager.pending != null)
            {
                string scene = SceneManager.pending;
                SceneManager.pending = null;
                foreach (GameObject root in GameObject.all.Where(go => go.transform.parent == null && !go.kept).ToList())
                    root.DestroyNow();
                Scenes[scene]();
            }
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                    behaviour.Send("Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                // A coroutine ends with its object's deactivation or destruction.
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                routine.wait -= Time.deltaTime;
                if (routine.wait <= 0.0001f && !Step(routine))
                    routines.Remove(routine);
            }
            while (pendingDestroy.Count > 0)
            {
                GameObject obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                obj.DestroyNow();
            }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(Dot(this, this)); }
        }

        public Vector3 normalized
        {
            // A zero vector gives NaN here, while Unity returns a zero vector for one too small to
            // normalize; look at an object at the camera's own position would hit this.
            get { return this * (1f / magnitude); }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // The maximum is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
                return cameraObject == null ? null : cameraObject.GetComponent<Camera>();
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest enabled collider that the ray enters within maxDistance; a ray that starts
        // inside a sphere does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction.normalized;
            float nearest = maxDistance;
            foreach (SphereCollider collider in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 toCenter = collider.transform.position - origin;
                float along = Vector3.Dot(toCenter, ray);
                float offset = Vector3.Dot(toCenter, toCenter) - along * along;
                // The radius ignores the transform's scale, which Unity's sphere collider applies.
                float radius = collider.radius * collider.radius;
                if (!collider.enabled || offset > radius)
                    continue;
                float distance = along - (float)Math.Sqrt(radius - offset);
                if (distance >= 0f && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Animator : Component
    {
        public void Play(string stateName)
        {
            // Only logs the state name; no animation state changes, unlike Unity's Animator.
            Debug.Log("Animator " + name + ": " + stateName);
        }
    }

    // Art and sound are blank placeholders: a name and nothing else.
    public class Sprite : Object { }

    public class AudioClip : Object { }

    // A device: it prints what it plays.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            Debug.Log("Audio: music " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // volumeScale is ignored and nothing is heard; only the clip name is printed.
            Debug.Log("Audio: sound " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;

        // On the next frame every object not kept with DontDestroyOnLoad is destroyed and the
        // scene is built from Engine.Scenes.
        public static void LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
        }
    }
}
