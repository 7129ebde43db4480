// A stand-in for the Unity engine, not the engine itself: the frame loop that calls the scripts'
// messages, coroutines, time, keyboard input, scene loading, quitting and the log. Its state is
// static, as the engine's is, so one game runs at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: starts a scene, runs frames and feeds contacts.</summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(GameObject self, GameObject other, bool trigger)> contacts = new List<(GameObject, GameObject, bool)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Action build;
        static string pendingScene;
        static bool building;

        /// <summary>Where the lines a player would see or hear go.</summary>
        public static TextWriter Out = Console.Out;
        public static IReadOnlyList<GameObject> Objects => objects;
        public static string SceneName { get; private set; }
        public static bool Quitting { get; internal set; }
        public static int FrameCount { get; private set; }
        public static double Now => FrameCount * 0.02;

        public static void Print(string text)
        {
            if (!building)
            {
                Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.00} {1}", Now, text));
            }
        }

        /// <summary>Starts afresh at time 0 with the scene that buildScene makes, as loading it would.</summary>
        public static void Start(string scene, Action buildScene)
        {
            FrameCount = 0;
            Quitting = false;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.Next(new KeyCode[0], new Dictionary<string, float>());
            contacts.Clear();
            build = buildScene;
            Load(scene);
        }

        /// <summary>An object not in the scene, as a prefab is.</summary>
        public static GameObject Asset(string name)
        {
            GameObject asset = new GameObject(name);
            objects.Remove(asset);
            return asset;
        }

        /// <summary>self meets other in the next frame's physics step: OnCollisionEnter, or OnTriggerEnter.</summary>
        public static void Contact(GameObject self, GameObject other, bool trigger)
        {
            contacts.Add((self, other, trigger));
        }

        internal static void LoadScene(string scene)
        {
            pendingScene = scene;
        }

        static void Load(string scene)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            routines.Clear();
            pendingScene = null;
            SceneName = scene;
            building = true;
            build();
            building = false;
            Print("scene " + scene + " loaded");
        }

        /// <summary>One frame of 0.02 s: Start, FixedUpdate, the physics step and its contacts,
        /// Update, the coroutines that are due, then the labels' new texts.</summary>
        public static void Frame(IEnumerable<KeyCode> keys, IDictionary<string, float> axes)
        {
            Input.Next(keys, axes);
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Unlike Unity, no Awake or OnEnable is ever sent; Start is the first message a
            // behaviour gets, and only once it is live.
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, where Unity may run it zero or several
            // times per rendered frame.
            behaviours.ForEach(b => Send(b, "FixedUpdate"));
            foreach (Rigidbody body in objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                body.Step();
            }
            List<(GameObject self, GameObject other, bool trigger)> met = contacts.ToList();
            contacts.Clear();
            foreach (var (self, other, trigger) in met)
            {
                Meet(self, other, trigger);
                Meet(other, self, trigger);
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (Routine r in routines.ToList())
            {
                // A disabled behaviour loses its coroutines here; Unity stops them only when the
                // object is deactivated or destroyed, not when the behaviour is disabled.
                if (!Live(r.owner))
                {
                    routines.Remove(r);
                }
                else if (r.frame < FrameCount && r.resumeAt <= Now + 1e-6)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            foreach (TextMeshProUGUI label in objects.SelectMany(o => o.components.OfType<TextMeshProUGUI>()).Where(l => l.text != l.shown))
            {
                label.shown = label.text;
                Print(label.gameObject.name + " reads " + label.text);
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
            FrameCount++;
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.gameObject.destroyed && b.gameObject.activeSelf && b.enabled;
        }

        static void Meet(GameObject self, GameObject other, bool trigger)
        {
            object with = trigger
                ? (object)(other.components.OfType<Collider>().FirstOrDefault(c => c.enabled) ?? other.GetComponent<Collider>())
                : new Collision(other);
            foreach (MonoBehaviour b in self.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", with);
            }
        }

        /// <summary>Calls a message by name, private or not, as the engine does, on a started live behaviour
        /// (Start itself excepted).</summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            // Disabled behaviours get no trigger or collision messages here, while Unity still
            // sends those to disabled MonoBehaviours.
            if (!Live(b) || !b.started)
            {
                return;
            }
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(b.GetType(), message)] = method;
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
        }

        static void Resume(Routine r)
        {
            if (r.body.MoveNext())
            {
                r.resumeAt = Now + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                r.frame = FrameCount;
                routines.Add(r);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s; in Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        A, C, D, E, F, H, I, J, L, M, N, Q, S, T, V, W,
        Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow,
        Keypad1, Keypad2, Period, Minus
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Next(IEnumerable<KeyCode> keys, IDictionary<string, float> values)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            axes = new Dictionary<string, float>(values);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        /// <summary>
        /// Gives the typed value raw and 0 for an unknown axis; Unity smooths keyboard axes and
        /// reports an error for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit()
        {
            Engine.Print("quit");
            // Only sets the flag that stops the host's loop; Unity closes the player.
            Engine.Quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message.ToString());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName };
    }
}
