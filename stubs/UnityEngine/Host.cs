// Stand-in for Unity's engine: the part that the engine itself runs, the frame loop, scene loading,
// messages and input, with the few calls by which a host program (example/) drives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s, so Time.deltaTime never varies, unlike Unity, where it
        /// follows the real time between frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static int scene;
        internal static int pendingScene = -1;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Game time run so far, in seconds.</summary>
        public static double time => frame * (double)FrameTime;

        /// <summary>The objects in creation order, inactive ones too.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        public static int Scene => scene;

        /// <summary>The builder that makes the scene of a build index.</summary>
        public static void Register(int buildIndex, Action builder) => builders[buildIndex] = builder;

        /// <summary>Starts a fresh run at the scene of the build index.</summary>
        public static void Start(int buildIndex)
        {
            foreach (var o in objects.ToList())
            {
                Kill(o);
            }
            coroutines.Clear();
            doomed.Clear();
            PlayerPrefs.values.Clear();
            Screen.Reset();
            AudioListener.volume = 1;
            RenderSettings.skybox = null;
            Axis(0, 0);
            frame = 0;
            quit = false;
            Load(buildIndex);
        }

        /// <summary>Holds the raw Horizontal and Vertical axes from now on.</summary>
        public static void Axis(float horizontal, float vertical)
        {
            Input.horizontal = horizontal;
            Input.vertical = vertical;
        }

        /// <summary>Runs one frame in which the keys go down.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.keysDown = new HashSet<KeyCode>(keys);
            foreach (var script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (var script in Scripts().Where(s => !s.started && s.enabled))
            {
                script.started = true;
                Call(script, "Start");
            }
            // Bodies move by velocity × FrameTime once per frame, before Update, with no gravity.
            // Unity instead steps physics on its own fixed timestep and applies gravity to a
            // non-kinematic Rigidbody by default.
            foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (!body.isKinematic) body.transform.position += body.velocity * FrameTime;
            }
            foreach (var script in Scripts().Where(s => s.started && s.enabled))
            {
                Call(script, "Update");
            }
            foreach (var coroutine in coroutines.ToList())
            {
                // A coroutine ends only when its script is destroyed and keeps running while its
                // object is inactive. Unity, by contrast, stops a script's coroutines when its
                // GameObject is deactivated.
                if (coroutine.owner == null) coroutine.done = true;
                else if (frame >= coroutine.resumeFrame && time >= coroutine.resumeTime - 1e-9) Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var animator in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animator>()).ToList())
            {
                animator.SendEvents();
            }
            foreach (var o in doomed.ToList())
            {
                Kill(o);
            }
            doomed.Clear();
            if (pendingScene >= 0)
            {
                foreach (var o in objects.Where(o => !o.kept).ToList())
                {
                    Kill(o);
                }
                Load(pendingScene);
            }
            frame++;
            Input.keysDown.Clear();
        }

        /// <summary>Prints a script's exception as the engine logs it; the frame goes on.</summary>
        public static void Log(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static void Load(int buildIndex)
        {
            pendingScene = -1;
            scene = buildIndex;
            builders[buildIndex]();
        }

        // Evaluated lazily, so a script switched off or destroyed earlier in the same pass is skipped.
        static IEnumerable<MonoBehaviour> Scripts() => objects.ToList()
            .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
            .Where(s => !s.destroyed && s.gameObject.activeInHierarchy);

        internal static void Destroy(Object obj) => doomed.Add(obj);

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            objects.Remove(gameObject);
            foreach (var c in gameObject.components)
            {
                c.destroyed = true;
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Log(e);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Private methods of base classes count too, as in Unity.
        static MethodInfo Method(Type type, string name, int maxParameters)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            return method != null && method.GetParameters().Length <= maxParameters ? method : null;
        }

        static void Call(MonoBehaviour script, string name) => Invoke(script, Method(script.GetType(), name, 0), null);

        static void Invoke(MonoBehaviour script, MethodInfo method, object value)
        {
            if (method == null) return;
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(script, parameters.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType(value, parameters[0].ParameterType, CultureInfo.InvariantCulture) : value });
            }
            catch (Exception e)
            {
                Log(e);
            }
        }

        internal static void Send(GameObject target, string name, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
            {
                var method = Method(script.GetType(), name, 1);
                received |= method != null;
                Invoke(script, method, value);
            }
            if (!received && requireReceiver) Debug.Log("SendMessage " + name + " has no receiver!");
        }
    }
}
