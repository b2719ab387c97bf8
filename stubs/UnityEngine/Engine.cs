// Stand-in for Unity's engine (UnityEngine and UnityEngine.SceneManagement): a plain replacement,
// not a rebuild, with only the members that the game's scripts call. Own code written from those
// calls. Host.cs runs the frames; this file holds the objects, components and engine services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        /// <summary>An active copy of the object with copies of its components and their field values.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;

        /// <summary>Active itself and under active parents.</summary>
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>The first component of T or of a subclass of T.</summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>The first active object with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Calls the method on every script of the object that has it.</summary>
        public void SendMessage(string methodName, object value = null) => Host.Send(this, methodName, value, true);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.Copied();
            return copy;
        }

        /// <summary>Lets a copy drop the state that must not be shared with its original.</summary>
        internal virtual void Copied()
        {
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Only the activity of the parent is passed on; positions stay in world space.</summary>
        public Transform parent;

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        internal override void Copied()
        {
            awoken = false;
            started = false;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime => Host.FrameTime;
    }

    public enum KeyCode
    {
        Return,
        Tab,
        Escape,
        E,
        L,
        P,
        S,
        W
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static float horizontal;
        internal static float vertical;

        /// <summary>True only in the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to, not including, max; min when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;

        /// <summary>The current state, for display; back to "" once a state's clip has sent its events.</summary>
        public string state = "";

        /// <summary>Given by the host: for a state or trigger name, the methods that its clip calls as animation events.</summary>
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();

        List<(string method, int frame)> queued = new List<(string, int)>();

        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            Queue(stateName);
        }

        public void SetTrigger(string name)
        {
            state = name;
            Queue(name);
        }

        void Queue(string name)
        {
            if (!events.TryGetValue(name, out var methods)) return;
            foreach (var method in methods)
            {
                queued.Add((method, Host.frame));
            }
        }

        /// <summary>Sends the events queued on earlier frames, unless the animator is disabled or stopped.</summary>
        internal void SendEvents()
        {
            if (!enabled || speed == 0) return;
            var due = queued.Where(e => e.frame < Host.frame).ToList();
            if (due.Count == 0) return;
            queued.RemoveAll(due.Contains);
            foreach (var e in due)
            {
                Host.Send(gameObject, e.method, null, true);
            }
            if (queued.Count == 0) state = "";
        }

        internal override void Copied() => queued = new List<(string, int)>();
    }

    /// <summary>The legacy animation component; it keeps the clip last played.</summary>
    public class Animation : Behaviour
    {
        public string state = "";

        public void Play(string animation) => state = animation;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        bool paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass;
    }

    /// <summary>Every collider is a sphere of radius 0.5 around its object.</summary>
    public class Collider : Component
    {
        internal const float Radius = 0.5f;

        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves the object, then reports each other collider that it touches.</summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            foreach (var other in Physics.OverlapSphere(transform.position, Radius).Where(c => c.gameObject != gameObject))
            {
                Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other, moveDirection = motion.normalized }, false);
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        /// <summary>The active colliders that reach into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Host.objects
            .Where(o => o.activeInHierarchy && Vector3.Distance(o.transform.position, position) <= radius + Collider.Radius)
            .SelectMany(o => o.components.OfType<Collider>())
            .ToArray();
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetFloat(string key, float value) => values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);

        /// <summary>Writes PlayerPrefs.txt in the working folder, one key=value a line.</summary>
        public static void Save() => File.WriteAllLines("PlayerPrefs.txt", values.Select(p => p.Key + "=" + p.Value));
    }

    public struct Resolution
    {
        public int width;
        public int height;

        public override string ToString() => width + " x " + height;
    }

    /// <summary>The display's stand-in: a small fixed list of modes.</summary>
    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 }
        };

        public static bool fullScreen = true;

        public static Resolution[] resolutions => (Resolution[])modes.Clone();

        public static Resolution currentResolution { get; private set; } = modes[2];

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(modes[2].width, modes[2].height, true);
    }

    public static class Application
    {
        /// <summary>Ends the host's run.</summary>
        public static void Quit() => Host.quit = true;
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
    }
}
