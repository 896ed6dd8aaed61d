// Stand-in for the engine's player loop and its small static services: Time, Input, Cursor,
// Application, Debug, Gizmos and the inspector attributes. The host steps frames with
// Engine.Frame; each sends Start, Update, coroutines and LateUpdate in creation order, then ends
// the frame's Destroy calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Every list and service here is static and keeps its state until Reset is called.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frame;

        /// <summary>Destroys every object and sets time, input, cursor and pointer back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                go.DestroyNow();
            coroutines.Clear();
            destroyQueue.Clear();
            SceneManager.Reset();
            Time.now = 0;
            Time.timeScale = 1;
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            EventSystem.pointerOverGameObject = false;
        }

        public static void Frame()
        {
            SceneManager.LoadPending();
            frame++;
            Time.Step();
            Input.Step();
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts)
                if (Live(script) && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (MonoBehaviour script in scripts)
                if (Live(script) && script.started)
                    Send(script, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner.gameObject.activeInHierarchy && !c.owner.destroyed && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour script in Scripts())
                if (Live(script) && script.started)
                    Send(script, "LateUpdate");
            foreach (Object o in destroyQueue.ToArray())
                o.DestroyNow();
            destroyQueue.Clear();
        }

        internal static List<MonoBehaviour> Scripts() =>
            objects.Where(go => go.InScene && go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour script) => !script.destroyed && script.enabled && script.awoken && script.gameObject.activeInHierarchy;

        /// <summary>Calls a message by name, public or private, as the engine does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            // An exception from a message is not caught, so it ends the rest of Frame; the engine
            // would log it and go on to the next script.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1;

        /// <summary>A frame is 1/60 s times the time scale.</summary>
        public static float deltaTime { get; private set; }

        public static float time => (float)now;

        internal static void Step()
        {
            deltaTime = timeScale / 60f;
            now += deltaTime;
        }
    }

    /// <summary>Reads a button and axis state that the host sets.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> current = new HashSet<string>(), previous = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButton(string buttonName, bool down)
        {
            if (down) held.Add(buttonName);
            else held.Remove(buttonName);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Step()
        {
            previous = current;
            current = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            held.Clear();
            current.Clear();
            previous.Clear();
            axes.Clear();
        }

        /// <summary>
        /// Any name works here: an unknown button is up and an unset axis reads 0, where the engine
        /// throws for names missing from its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => current.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => current.Contains(buttonName) && !previous.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => !current.Contains(buttonName) && previous.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Unlike the engine's read-only per-platform folder, this path defaults to the working
        /// directory and the host may set it.
        /// </summary>
        public static string persistentDataPath { get; set; } = ".";

        public static event Action quitting;

        /// <summary>Sends OnApplicationQuit to the live scripts, then tells the host.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour script in Engine.Scripts())
                Engine.Send(script, "OnApplicationQuit");
            quitting?.Invoke();
        }

        /// <summary>
        /// Only prints the address; the engine would open it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Draws nothing, where the engine draws the line in the scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawRay(Ray r) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }
}
