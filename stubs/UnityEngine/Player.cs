// Stand-in of the Unity engine: the player loop on simulated time, scenes, input and application,
// with the calls that the host's part (example/) needs to build a scene and run its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        internal const double FrameTime = 0.02;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static long frameCount;
        static bool escapeDelivered;
        internal static bool escapeDown;

        /// <summary>The scenes the host can build, by name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static double time => frameCount * FrameTime;
        public static bool quit;

        internal class Timer
        {
            public object owner;
            public string name;
            public double due, rate;
            public Action call;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public bool stopped;
            public long frame;
        }

        internal static void Schedule(object owner, string name, double delay, double rate, Action call)
        {
            timers.Add(new Timer { owner = owner, name = name, due = time + delay, rate = rate, call = call });
        }

        /// <summary>Drops the current scene and builds the named one.</summary>
        public static void Load(string scene)
        {
            roots.Clear();
            timers.Clear();
            routines.Clear();
            destroyed.Clear();
            quit = false;
            scenes[scene]();
        }

        public static void DeliverEscape()
        {
            escapeDelivered = true;
        }

        /// <summary>Every active object, parents before children.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject o = stack.Pop();
                if (!o.activeSelf) continue;
                yield return o;
                for (int i = o.transform.children.Count - 1; i >= 0; i--) stack.Push(o.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            return ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>One frame: Start, the host's input (a click or a key press), Update, the
        /// invokes that fell due, the coroutines, then the objects given to Destroy.</summary>
        public static void Frame(Action input = null)
        {
            frameCount++;
            escapeDown = escapeDelivered;
            escapeDelivered = false;
            List<MonoBehaviour> waiting;
            while ((waiting = ActiveBehaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in waiting)
                {
                    b.started = true;
                    b.Call("Start");
                }
            input?.Invoke();
            foreach (MonoBehaviour b in ActiveBehaviours())
                if (b.started && b.gameObject.activeInHierarchy && !b.gameObject.destroyed)
                    b.Call("Update");
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
                while (timers.Contains(t) && t.due <= time + 1e-6)
                {
                    if (t.rate > 0) t.due += t.rate;
                    else timers.Remove(t);
                    t.call();
                }
            // a coroutine goes on in the frame after the one it yielded in
            foreach (Routine r in routines.Where(r => r.frame < frameCount).ToList())
                if (r.stopped || !r.body.MoveNext() || r.stopped)
                    routines.Remove(r);
            foreach (GameObject o in destroyed)
            {
                o.transform.parent?.children.Remove(o.transform);
                roots.Remove(o);
                MarkDestroyed(o);
            }
            destroyed.Clear();
        }

        static void MarkDestroyed(GameObject o)
        {
            o.destroyed = true;
            timers.RemoveAll(t => t.owner is Component c && c.gameObject == o);
            routines.RemoveAll(r => r.owner.gameObject == o);
            foreach (Transform child in o.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Runs frames for the given simulated time.</summary>
        public static void Run(double seconds)
        {
            for (long i = (long)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Frame();
        }
    }

    public static class Application
    {
        public static string persistentDataPath;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string version = "1.0";

        public static void Quit()
        {
            Player.quit = true;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && Player.escapeDown;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Player.Load(sceneName);
        }
    }
}
