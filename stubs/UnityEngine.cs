// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects and components, a
// world of axis-aligned boxes, a camera, sound and animation that print what they do, input and
// scenes that the host sets, and Engine.Frame, the frame that the host runs. Only what the game's
// scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;
        internal GameObject Owner => this as GameObject ?? ((Component)this).gameObject;

        // As in Unity, a destroyed object (or a component of one) counts as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Unity's Equals also reports a destroyed object equal to null; this one compares
        /// references only.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unity copies the whole hierarchy and applies the rotation, and it runs Awake during the
        /// call. Here the copy gets a shallow field copy of each component, no children and no
        /// rotation, its scripts wake in the next Engine.Frame, and it logs.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original.Owner;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awake = behaviour.started = false;
                copy.components.Add(clone);
            }
            Debug.Log("Instantiated " + copy.name + " at " + position);
            return (T)(object)(original is GameObject ? copy : copy.components.First(original.GetType().IsInstanceOfType));
        }

        /// <summary>
        /// This takes effect at once, whereas Unity destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            GameObject.all.Remove(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target) => target.Owner.kept = true;
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>(); // the live objects, for the host
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes here; Unity would also run OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Awake and Start come in the next Engine.Frame here, whereas Unity calls Awake inside
        /// AddComponent.
        /// </summary>
        Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes<RequireComponentAttribute>(true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This finds inactive objects too, unlike Unity's GameObject.Find, which returns only
        /// active ones.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);

        /// <summary>
        /// A method that no script has is skipped silently here, where Unity logs an error by
        /// default.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }

        internal static List<T> Live<T>() => all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        // Calls the script's own method of that name, private or not, as the engine does.
        internal void Call(string method, object value = null)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            found?.Invoke(this, found.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// eulerAngles keeps whatever is set, with no wrapping into 0 to 360 as in Unity.
        /// </summary>
        public Vector3 position, eulerAngles;
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal float this[int axis]
        {
            get => axis == 0 ? x : axis == 1 ? y : z;
            set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            float length = Distance(vector, zero);
            return length > maxLength ? vector * (maxLength / length) : vector;
        }

        // A critically damped spring toward the target, stepped by the frame's time.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, this has no maximum speed and no check against passing
            // the target.
            float omega = 2 / smoothTime, step = omega * Time.deltaTime;
            float decay = 1 / (1 + step + 0.48f * step * step + 0.235f * step * step * step);
            Vector3 change = current - target, temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;

        public bool Contains(Vector3 point)
        {
            var (low, high) = (min, max);
            return Enumerable.Range(0, 3).All(i => low[i] <= point[i] && point[i] <= high[i]);
        }

        // True when the boxes share some volume; boxes that only touch don't overlap.
        internal bool Overlaps(Bounds other)
        {
            var (low, high) = (min, max);
            return Enumerable.Range(0, 3).All(i => low[i] < other.max[i] && other.min[i] < high[i]);
        }
    }

    // A box of size centred on its transform.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        internal HashSet<Collider> triggersInside = new HashSet<Collider>();

        // Moves one axis at a time; a solid collider in the way stops it where the two touch.
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                var position = transform.position;
                position[axis] += motion[axis];
                foreach (var solid in GameObject.Live<Collider>().Where(c => !c.isTrigger && c != this))
                {
                    if (!new Bounds(position, size).Overlaps(solid.bounds)) continue;
                    position[axis] = motion[axis] > 0 ? solid.bounds.min[axis] - size[axis] / 2 : solid.bounds.max[axis] + size[axis] / 2;
                    isGrounded |= axis == 1 && motion[axis] < 0;
                }
                transform.position = position;
            }
        }
    }

    public class ControllerColliderHit { }

    // A perspective camera looking along +z with a fixed field of view (60 degrees) and aspect (16:9).
    public class Camera : Component
    {
        const float halfHeightPerDepth = 0.57735f, aspect = 16f / 9;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var offset = position - transform.position;
            float halfHeight = offset.z * halfHeightPerDepth;
            // The camera's rotation is ignored here; Unity's conversion uses its full view
            // transform.
            return new Vector3(0.5f + offset.x / (2 * halfHeight * aspect), 0.5f + offset.y / (2 * halfHeight), offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * halfHeightPerDepth;
            return transform.position + new Vector3((position.x - 0.5f) * 2 * halfHeight * aspect, (position.y - 0.5f) * 2 * halfHeight, position.z);
        }
    }

    public class AudioClip : Object { }

    // The speaker's stand-in: it prints what it plays.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Say(clip, loop ? " looped" : "");

        /// <summary>
        /// volumeScale is ignored here, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Say(clip, " once");

        void Say(AudioClip played, string how) => Debug.Log($"{gameObject.name} at {transform.position} plays {played.name}{how}");
    }

    public class Animator : Component
    {
        /// <summary>
        /// An empty body: unlike Unity's Animator, the value is not stored.
        /// </summary>
        public void SetFloat(string name, float value) { }

        public void SetTrigger(string name) => Debug.Log(gameObject.name + " animator trigger " + name);
    }

    public static class Time
    {
        public static float deltaTime;
        internal static float time;
    }

    // The host sets the axes and the buttons pressed this frame.
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttonsDown = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        /// <summary>
        /// Each line starts with the game time, which Unity's log doesn't add.
        /// </summary>
        public static void Log(object message) => Console.WriteLine($"{Time.time:0.00} {message}");
    }

    public class RequireComponentAttribute : Attribute
    {
        internal Type type;

        public RequireComponentAttribute(Type requiredComponent) => type = requiredComponent;
    }

    // The host's side of the engine.
    public static class Engine
    {
        // One frame: Awake, then Start, for what is new, Update on the rest, trigger entries, then a
        // pending scene load.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in GameObject.Live<MonoBehaviour>().Where(b => !b.awake))
            {
                behaviour.awake = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in GameObject.Live<MonoBehaviour>().Where(b => b.awake && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in GameObject.Live<MonoBehaviour>().Where(b => b.started && b.enabled))
                behaviour.Call("Update");
            foreach (var controller in GameObject.Live<CharacterController>())
                foreach (var trigger in GameObject.Live<Collider>().Where(c => c && c.isTrigger))
                    if (!controller.bounds.Overlaps(trigger.bounds)) controller.triggersInside.Remove(trigger);
                    else if (controller.triggersInside.Add(trigger)) trigger.gameObject.SendMessage("OnTriggerEnter", controller);
            Input.buttonsDown.Clear();
            SceneManagement.SceneManager.LoadPending();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        // The scenes in build order, each a name and the code that lays out its objects: the host adds them.
        public static List<(string name, Action layout)> scenes = new List<(string, Action)>();
        static int active, pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = scenes[active].name };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.Log("Error: scene '" + sceneName + "' is not in the build");
            else pending = index;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            foreach (var old in GameObject.all.Where(g => !g.kept).ToList()) Object.Destroy(old);
            scenes[active].layout();
            Debug.Log("Loaded scene " + scenes[active].name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
