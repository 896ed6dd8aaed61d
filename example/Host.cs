/*
 * Culture is set to invariant, and the first argument (or "save") becomes the save folder. Each
 * input line goes to Run, which splits it on spaces and dispatches one command: advance frames,
 * set input, call a UI method, set a slider or toggle, move or touch objects, or print one.
 * Commands name their objects, and Find resolves those names. An exception from a command is
 * printed and reading continues, so one bad line never ends the session.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. It names the save folder, has Scenes build each scene, loads
/// scene 0 and reads one command a line from standard input until it ends or `quit`.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set through Application.quitting and cleared by Start. It is checked by the read loop and by
    /// a running frames command.
    /// </summary>
    static bool quit;

    static Host()
    {
        // Any quit, from the quit command or from game code, stops the read loop and cuts short a
        // frames command.
        Application.quitting += () => quit = true;
        // Registered before anything loads, since Start loads scene 0 through SceneManager.
        SceneManager.sceneBuilder = Scenes.Build;
    }

    public static void Main(string[] args)
    {
        // Invariant culture makes float.Parse and the printed numbers use a dot on any machine, so
        // "axis Horizontal 0.5" reads 0.5.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
        // Reached when input ended without a quit, so the application is quit here; after a quit
        // it already was.
        if (!quit) Application.Quit();
    }

    /// <summary>Starts anew with the save folder given, and loads scene 0.</summary>
    public static void Start(string dataPath)
    {
        // Start can run again: the engine is reset and quit cleared before the new folder is set
        // and scene 0 loads.
        Engine.Reset();
        quit = false;
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so "  frames   3" gives ["frames", "3"] and a blank line does
        // nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "frames":
                // "frames 3" runs three frames unless something quits first; a count of 0 or less
                // runs none.
                for (int i = int.Parse(w[1]); i > 0 && !quit; i--) Engine.Frame();
                break;
            case "hold":
            case "release":
                Input.SetButton(w[1], w[0] == "hold");
                break;
            case "axis":
                // The axis name may hold spaces: every word between the command and the last is
                // rejoined, so "axis Mouse X 2.5" sets "Mouse X" to 2.5.
                Input.SetAxis(string.Join(" ", w[1..^1]), float.Parse(w[^1]));
                break;
            case "pointer":
                // Only "on" turns it on; any other word turns it off.
                EventSystem.pointerOverGameObject = w[1] == "on";
                break;
            case "click":
                Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                break;
            case "set":
                // An object without a Slider must have a Toggle. "on" or "true" checks it, and any
                // other word unchecks it.
                Slider slider = Find(w[1]).GetComponent<Slider>();
                if (slider != null) slider.value = float.Parse(w[2]);
                else Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on" || w[2] == "true";
                break;
            case "move":
                Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
                break;
            case "touch":
                Touch(Find(w[1]), Find(w[2]));
                break;
            case "show":
                Show(Find(w[1]));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>A scene object by name: the newest active one, else the newest inactive one.</summary>
    public static GameObject Find(string name)
    {
        var named = Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).Where(go => go.name == name).ToList();
        // No match throws ArgumentException, which Main prints.
        return named.LastOrDefault(go => go.activeInHierarchy) ?? named.LastOrDefault() ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>What a UI event calls: a public method of one of the object's scripts.</summary>
    static void Click(GameObject target, string method, string arg)
    {
        // The first script with a public method of that name is used; if none has one, First
        // throws InvalidOperationException.
        MonoBehaviour script = target.GetComponents<MonoBehaviour>().First(s => s.GetType().GetMethod(method) != null);
        MethodInfo m = script.GetType().GetMethod(method);
        // Every parameter gets the same arg. A Component-typed one receives that component from
        // the object named by arg; any other is converted from the text, so an int parameter with
        // "5" gets 5.
        object[] args = m.GetParameters().Select(p => typeof(Component).IsAssignableFrom(p.ParameterType)
            ? Find(arg).GetComponent(p.ParameterType)
            : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets the method's own exception reach Main's handler instead of a
        // TargetInvocationException.
        m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>
    /// A contact between two active objects with enabled colliders: OnTriggerEnter when one is a
    /// trigger, else OnCollisionEnter, sent to the scripts on both.
    /// </summary>
    public static void Touch(GameObject a, GameObject b)
    {
        // Both objects need a Collider, since the next line reads enabled on each.
        Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
        if (!a.activeInHierarchy || !b.activeInHierarchy || !ca.enabled || !cb.enabled)
            return;
        bool trigger = ca.isTrigger || cb.isTrigger;
        // A trigger contact hands each side the other's collider; a collision hands it a Collision
        // built from that collider.
        a.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? cb : new Collision(cb));
        b.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? ca : new Collision(ca));
    }

    /// <summary>Prints the object's position, rotation and scale, and its components' public fields.</summary>
    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.position
            + " rotation " + go.transform.rotation.eulerAngles + " scale " + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // The walk climbs from the component's type through its bases and stops at Component
            // or MonoBehaviour, so members declared there and above are left out.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MemberInfo member in t.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    // Methods, events and indexed properties yield the member itself, which the
                    // next check skips.
                    object value = member is FieldInfo f ? f.GetValue(c)
                        : member is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : member;
                    if (value != (object)member)
                        Console.WriteLine("    " + member.Name + " = " + Format(value));
                }
        }
    }

    /// <summary>
    /// A destroyed Unity object tests false and prints "null". String comes before IEnumerable so
    /// text is not split into characters. Collections format recursively, so an int array {1, 50}
    /// prints "[1, 50]".
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        string s => s,
        LayerMask m => m.value.ToString(),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}
