// Stand-in for the Unity engine: the frame loop, scenes, messages by name, coroutines and invokes,
// Application, Time, Screen and Debug. It is not the engine; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine player's part: a scene table that the host fills, and frames of fixed length.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        private const float Epsilon = 0.0001f;

        /// <summary>What the game logged (Debug.Log, errors, sounds), oldest first.</summary>
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static string pendingLevel;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneNames = new List<string>();
        private static bool building;
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float time, rate;
        }

        /// <summary>Adds a scene: its builder creates the objects the scene file would hold.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneNames.Add(name);
            scenes[name] = build;
        }

        /// <summary>Destroys everything, kept objects too, and starts time again at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
                MarkDestroyed(o);
            objects.Clear();
            pendingAwake.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Log.Clear();
            pendingLevel = null;
            Application.loadedLevelName = string.Empty;
            frame = 0;
            GUI.Reset();
            Input.Reset();
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Live())
                if (!b.started && Active(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Each("Update");
            ResumeCoroutines();
            RunInvokes();
            Each("LateUpdate");
            // OnGUI gets at most one input event and one Repaint per frame and never a Layout
            // event, unlike Unity, which also sends a Layout event before each.
            if (GUI.EventPending)
            {
                Event.current.type = GUI.ClickPending ? EventType.MouseUp : EventType.KeyDown;
                Each("OnGUI");
                GUI.EndEvent();
            }
            Event.current.type = EventType.Repaint;
            GUI.BeginRepaint();
            Each("OnGUI");
            GUI.EndRepaint();
            FlushDestroyed();
            if (pendingLevel != null)
                Load();
            Input.EndFrame();
            frame++;
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Active(MonoBehaviour b) { return b.enabled && !b.destroyed; }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (Active(b) && b.started)
                {
                    if (message == "OnGUI")
                        GUI.BeginCall();
                    Send(b, message);
                }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message by name, public or private; false when the behaviour has none.</summary>
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo method = Method(b.GetType(), name);
            if (method == null)
                return false;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return true;
        }

        private static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static void Created(MonoBehaviour b)
        {
            if (building)
                pendingAwake.Add(b);
            else
                Send(b, "Awake");
        }

        internal static void Awake(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                Created(b);
            foreach (Transform child in o.transform.children.ToArray())
                Awake(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            MarkDestroyed(obj);
            pendingDestroy.Add(obj);
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                foreach (Component c in o.components)
                    c.destroyed = true;
                foreach (Transform child in o.transform.children)
                    MarkDestroyed(child.gameObject);
            }
        }

        private static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj is Component c)
                {
                    if (c is MonoBehaviour b)
                        Send(b, "OnDestroy");
                    c.gameObject.components.Remove(c);
                }
                else
                    Remove((GameObject)obj);
            }
        }

        private static void Remove(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToArray())
                Remove(child.gameObject);
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                Send(b, "OnDestroy");
            if (o.transform.parent != null && !o.transform.parent.destroyed)
                o.transform.parent = null;
            objects.Remove(o);
        }

        /// <summary>
        /// Unloads every object not kept by DontDestroyOnLoad, builds the scene, then Awake on its
        /// objects and OnLevelWasLoaded on all.
        /// </summary>
        private static void Load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject o in objects.ToArray())
                if (!o.destroyed && o.transform.parent == null && !o.kept)
                    Destroy(o);
            FlushDestroyed();
            Application.loadedLevelName = name;
            building = true;
            scenes[name]();
            building = false;
            MonoBehaviour[] created = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (MonoBehaviour b in created)
                if (!b.destroyed)
                    Send(b, "Awake");
            foreach (MonoBehaviour b in Live())
                if (!b.destroyed)
                    Send(b, "OnLevelWasLoaded", sceneNames.IndexOf(name));
        }

        /// <summary>Takes a prefab out of the scene: it is only there to be instantiated.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                MakePrefab(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
            {
                c.stopped = true;
                coroutines.Remove(c);
                return;
            }
            object yielded = c.routine.Current;
            c.frame = frame + 1;
            c.www = yielded as WWW;
            c.until = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.owner.destroyed)
                {
                    coroutines.Remove(c);
                    continue;
                }
                if (frame < c.frame || Time.time < c.until - Epsilon)
                    continue;
                if (c.www != null)
                    c.www.Wait();
                Step(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && c.name == name).ToArray())
            {
                c.stopped = true;
                coroutines.Remove(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => i.owner == owner && i.name == name);
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time - Epsilon)
                    continue;
                if (i.rate < 0 || i.owner.destroyed)
                    invokes.Remove(i);
                else
                    i.time += i.rate;
                if (!i.owner.destroyed)
                    Send(i.owner, i.name);
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>Takes effect at the end of the frame; an unknown name logs an error.</summary>
        public static void LoadLevel(string name)
        {
            if (name != null && Engine.scenes.ContainsKey(name))
                Engine.pendingLevel = name;
            else
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table");
        }
    }

    public static class Time
    {
        /// <summary>Game time: frames run so far times the fixed frame time.</summary>
        public static float time { get { return Engine.frame * Engine.FrameTime; } }
        /// <summary>
        /// deltaTime is always FrameTime here, and time only moves on by that amount once per Frame
        /// call, unlike Unity, where both follow the real time each frame took.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 800;
        /// <summary>
        /// Setting sleepTimeout does nothing in this stub, unlike Unity, where it controls whether
        /// the device's screen dims.
        /// </summary>
        public static int sleepTimeout;

        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which switches the window to or
        /// from fullscreen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        /// <summary>
        /// Both only add to Engine.Log, unlike Unity, which writes them to the console with a stack
        /// trace.
        /// </summary>
        public static void Log(object message) { Engine.Log.Add(message + string.Empty); }
        public static void LogError(object message) { Engine.Log.Add("error: " + message); }
    }
}
