// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour. Objects live in one world (Engine); a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Deactivating sends no OnDisable and destroying sends no OnDestroy here, though the engine
    /// sends both.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame; null is a no-op.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => destroyed = true;

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>
        /// Copies the object, its children and its components; fields that point into the copied
        /// hierarchy point into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, map);
            // Every declared field from the component's type down to just above Component is
            // copied, private and non-serialized ones included, where the engine copies only
            // serialized fields and leaves the rest at their initial values.
            foreach (var pair in map)
                if (pair.Key is Component source && !(source is Transform))
                    for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                        if (t != typeof(MonoBehaviour))
                            foreach (var field in t.GetFields(Engine.Declared))
                                field.SetValue(pair.Value, Remap(field.GetValue(source), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.building && copy.activeSelf)
                copy.WakeTree();
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.activeSelf;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in from.children)
                Copy(child.gameObject, map).transform.SetParent(to, false);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Lists and dictionaries become new collections holding the same elements, so
            // references inside them are not remapped to the copy, unlike the engine's serialized
            // copy.
            if (value is IDictionary || value is IList)
                return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Engine.objects.Where(go => go.InScene && (includeInactive || go.activeInHierarchy))
                .SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        /// <summary>Set by the host: a prefab is kept out of the scene and gets no messages.</summary>
        public bool isPrefab;
        internal bool keep;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && !transform.root.gameObject.isPrefab;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            includeInactive || activeInHierarchy
                ? GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray()
                : new T[0];

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>() =>
            GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (!Engine.building && InScene && activeInHierarchy)
                component.Wake();
            return component;
        }

        /// <summary>
        /// Activating sends Awake (the first time) and OnEnable down the tree; deactivating stops
        /// the tree's coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (Engine.building || !InScene || was == activeInHierarchy)
                return;
            if (value)
                WakeTree();
            else
                foreach (var script in GetComponentsInChildren<MonoBehaviour>(true))
                    script.StopAllCoroutines();
        }

        internal void WakeTree()
        {
            foreach (Component c in components.ToArray())
                if (activeInHierarchy && !c.destroyed)
                    c.Wake();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.WakeTree();
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method no script has is skipped silently; the engine's default option logs an
            // error for a message with no receiver.
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(script, methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike the engine, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(go => go.InScene && go.activeInHierarchy && go.tag == tag);

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                c.DestroyNow();
            transform.SetParent(null, false);
            Engine.objects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Awaken();
            }
            Enabled();
        }

        internal virtual void Awaken() { }

        internal virtual void Enabled() { }

        internal override void DestroyNow()
        {
            if (this is MonoBehaviour script)
                script.StopAllCoroutines();
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, unlike the engine's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Awaken() => Engine.Send(this, "Awake");

        internal override void Enabled()
        {
            if (enabled) Engine.Send(this, "OnEnable");
        }

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // It starts even on an inactive object, where the engine refuses with an error.
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            if (!coroutine.done)
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.routine == routine))
                c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this))
                c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int resumeFrame;
        double resumeTime;

        internal bool Ready => Engine.frame >= resumeFrame && Time.now >= resumeTime - 1e-9;

        /// <summary>
        /// Resumes the routine; null and the frame waits resume next frame, WaitForSeconds after
        /// that much scaled time.
        /// </summary>
        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            resumeFrame = Engine.frame + 1;
            // Any other yield, including WaitForEndOfFrame or another Coroutine, resumes next
            // frame; the engine runs end-of-frame waits later in the same frame and waits on a
            // yielded Coroutine until it finishes.
            resumeTime = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }
    }
}
