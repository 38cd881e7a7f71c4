// A plain stand-in for the Unity engine: the frame loop, time, input, coroutines and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wake;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        static List<Routine> routines = new List<Routine>();
        public static int frame;

        public static double time { get { return frame * (double)Time.fixedDeltaTime; } }

        // A prefab belongs to no scene until Instantiate copies it into one.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Step();
        }

        public static void Step()
        {
            frame++;
            Input.NextFrame();
            // A scene from LoadSceneAsync replaces the current one at the very next step; Unity
            // loads it in the background, which can take several frames.
            var load = loads.Find(l => l.allowSceneActivation);
            if (load != null)
            {
                SceneManager.LoadScene(load.sceneBuildIndex);
                load.isDone = true;
            }
            // Awake and Start both run in the first step after an object appears; Unity calls
            // Awake as soon as the object is created or loaded.
            var fresh = Behaviours().Where(b => !b.started).ToList();
            foreach (var b in fresh)
            {
                b.started = true;
                Send(b, "Awake");
            }
            foreach (var b in fresh)
                Send(b, "Start");
            foreach (var b in Behaviours().Where(b => b.started))
                Send(b, "FixedUpdate");
            Physics2D.Simulate();
            foreach (var b in Behaviours().Where(b => b.started))
                Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (routines.Contains(r) && frame > r.frame && time >= r.wake - 1e-6 && !Advance(r))
                    routines.Remove(r);
            }
            foreach (var go in doomed)
                Remove(go);
            doomed.Clear();
            Input.NextFrame();
        }

        internal static void Unload()
        {
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            doomed.Clear();
            loads.Clear();
            routines.Clear();
        }

        static void Remove(GameObject go)
        {
            go.transform.SetParent(null);
            foreach (Transform child in go.transform)
                Remove(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().ToList();
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && target.gameObject.activeInHierarchy)
                method.Invoke(target, args.Length == 0 ? null : args);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r))
                routines.Add(r);
        }

        internal static void StopCoroutine(IEnumerator body)
        {
            routines.RemoveAll(r => r.body == body);
        }

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext())
                return false;
            r.frame = frame;
            r.wake = time + ((r.body.Current as YieldInstruction)?.seconds ?? 0);
            return true;
        }

        internal static void FillEmpty(object target)
        {
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(target) == null))
            {
                if (f.FieldType.IsArray)
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string))
                    f.SetValue(target, "");
                else if (f.FieldType == typeof(UnityEvent))
                    f.SetValue(target, new UnityEvent());
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02, the same as fixedDeltaTime, so each Update frame matches one
        /// physics step; in Unity deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // The host presses keys (down for the next frame) and holds axes.
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out var value) ? value : 0;
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // Keys pressed between frames are down for the next frame, and only for it.
        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    // Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class YieldInstruction
    {
        internal float seconds;
    }

    public class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public class AsyncOperation
    {
        internal int sceneBuildIndex;
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public int handle;
    }

    // The host lists one builder per build index, as the build settings list scene files.
    public static class SceneManager
    {
        public static List<Action> scenesInBuild = new List<Action>();
        static Scene active = new Scene { buildIndex = -1 };

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            active = new Scene { buildIndex = sceneBuildIndex, handle = active.handle + 1 };
            // The new scene is built at once inside this call, and the old objects are dropped
            // immediately; Unity finishes LoadScene on the next frame.
            scenesInBuild[sceneBuildIndex]();
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var load = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            Engine.loads.Add(load);
            return load;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}
