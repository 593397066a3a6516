// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the lifecycle
// messages, Instantiate/Destroy, coroutines and time, plus the frame loop (Engine) that the
// console player and the tests drive. It is not Unity; it holds only what the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on a fixed frame loop: each GameObject owns its components,
    /// and Engine keeps global lists of objects, components, behaviours and coroutines. Hosts call
    /// Reset, build a scene between BeginLoad and Load so that Awake and OnEnable wait, then run
    /// Frame. Frame calls Start, physics, Update, coroutines, animation, LateUpdate, rendering and
    /// queued destroys, in that order. Lifecycle messages are found and invoked by reflection, and
    /// exceptions they throw are recorded in Errors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// Unity overloads == so that a destroyed object equals null; this stub has no such operator,
    /// so references to destroyed objects stay non-null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unity can instantiate a component, cloning its GameObject and returning the copied
        /// component; here anything but a GameObject fails the cast.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Engine.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = Engine.Clone((GameObject)original, true);
            go.transform.position = position;
            go.transform.rotation = rotation;
            Engine.Wake(go);
            return go;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unity calls OnDestroy on destroyed behaviours; the end-of-frame removal here never
            // does.
            if (obj != null) Engine.destroyQueue.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (!value && parentActive) Engine.Deactivate(this);
            active = value;
            if (value && parentActive) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.FillSerialized(c);
            components.Add(c);
            Engine.components.Add(c);
            if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
            if (!Engine.loading && transform != null && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>Searches this object and its children depth first, inactive ones included.</summary>
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Unity's GetComponentsInChildren&lt;T&gt;() skips inactive objects unless asked to
        /// include them; this one always includes them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(transform, found);
            return found.ToArray();
        }

        static void collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) collect(child, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>
        /// With no receiver, Unity's default SendMessage logs an error; here the message is dropped
        /// silently.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
        }

        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity logs an error when a coroutine is started on an inactive object; this stub
            // just returns null.
            if (!gameObject.activeInHierarchy) return null;
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int readyFrame;
        float resumeAt;

        internal bool Ready { get { return !done && Engine.frame >= readyFrame && Time.time >= resumeAt; } }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Engine.Error(owner, "coroutine", e);
                return;
            }
            readyFrame = Engine.frame + 1;
            // Unity makes a yielded Coroutine wait until that coroutine ends; here any yield but
            // WaitForSeconds resumes on the next frame.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        /// <summary>
        /// Unity's deltaTime follows real frame time; here every frame lasts a fixed 1/60 second
        /// before scaling.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
    }

    /// <summary>
    /// The stand-in's frame loop, the host's side: the player and the tests reset it, build a scene
    /// while loading, then run frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;
        public static readonly List<string> Errors = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int frame;
        internal static bool loading;
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Forgets every object and all engine state, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear(); components.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); Errors.Clear();
            Physics.pairs.Clear();
            Animation.scheduled.Clear();
            Input.Reset();
            Application.OpenedURLs.Clear(); Application.QuitRequested = false; Handheld.Vibrations = 0;
            Social.Reset();
            Advertisements.Advertisement.Reset();
            LocalNotification.Pending.Clear();
            SmartLocalization.LanguageManager.instance = null;
            frame = 0; Time.time = 0; Time.timeScale = 1f;
        }

        /// <summary>While loading, components wait for Load to get Awake, as in a scene file.</summary>
        public static void BeginLoad() { loading = true; }

        public static void Load()
        {
            loading = false;
            foreach (Component c in components.ToArray())
                if (c.gameObject.activeInHierarchy) Awake(c);
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        public static IEnumerable<T> FindAll<T>() { return components.Where(c => !c.gameObject.destroyed).OfType<T>(); }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.started && m.awoken && m.enabled && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    Call(m, "Start", null);
                }
            Physics.Step();
            foreach (MonoBehaviour m in live()) Call(m, "Update", null);
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            Animation.Run();
            foreach (MonoBehaviour m in live()) Call(m, "LateUpdate", null);
            Camera.Render();
            foreach (Object o in destroyQueue.ToArray()) destroy(o);
            destroyQueue.Clear();
            Input.NextFrame();
        }

        static List<MonoBehaviour> live()
        {
            return behaviours.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        static void destroy(Object o)
        {
            Component c = o as Component;
            if (c != null)
            {
                c.gameObject.components.Remove(c);
                components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            GameObject go = (GameObject)o;
            if (go.destroyed) return;
            go.SetActive(false);
            go.transform.SetParent(null);
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                t.gameObject.destroyed = true;
                foreach (Component comp in t.gameObject.components) { components.Remove(comp); behaviours.Remove(comp as MonoBehaviour); }
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake", null);
            if (c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
        }

        /// <summary>Awake or OnEnable for a tree that has just become active.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awake(c);
                else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable", null);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Wake(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.awoken) continue;
                foreach (Coroutine co in coroutines)
                    if (co.owner == b) co.done = true;
                if (b.enabled) Call(b, "OnDisable", null);
            }
        }

        internal static void Call(object target, string name, object arg)
        {
            MethodInfo mi = find(target.GetType(), name);
            if (mi == null) return;
            ParameterInfo[] ps = mi.GetParameters();
            if (ps.Length > 1 || (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))) return;
            try
            {
                mi.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Error(target, name, e.InnerException);
            }
        }

        internal static void Error(object target, string where, Exception e)
        {
            string text = string.Format("{0}.{1}: {2}", target.GetType().Name, where, e);
            Errors.Add(text);
            Console.Error.WriteLine(text);
        }

        static MethodInfo find(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            MethodInfo mi;
            if (methods.TryGetValue(key, out mi)) return mi;
            for (Type t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = mi;
            return mi;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        /// <summary>What Unity's serializer leaves in a new component: no null strings, arrays, lists
        /// or serializable classes.</summary>
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        /// <summary>Copies an object tree: names, layers, active states, transforms and the serialized
        /// fields of every component, with references into the tree pointed at the copy.</summary>
        internal static GameObject Clone(GameObject original, bool sleeping = false)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                Component from = pair.Key as Component;
                if (from == null) continue;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    if (copyable(f.FieldType)) f.SetValue(pair.Value, copyValue(f.GetValue(from), f.FieldType, map));
            }
            if (!sleeping) Wake(copy);
            return copy;
        }

        static GameObject cloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool was = loading;
            loading = true;
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { layer = original.layer, active = original.active };
            map[original] = copy;
            foreach (Component c in original.components)
                map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in original.transform.children) cloneTree(child.gameObject, copy.transform, map);
            loading = was;
            return copy;
        }

        static Type elementOf(Type type)
        {
            return type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) ? type.GetGenericArguments()[0] : null;
        }

        static bool plain(Type type) { return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type); }

        static bool copyable(Type type) { return plain(type) || (elementOf(type) != null && plain(elementOf(type))); }

        static object copyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (type.IsValueType || type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type element = elementOf(type);
            IList source = (IList)value;
            IList result = type.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < source.Count; i++)
            {
                object item = copyValue(source[i], element, map);
                if (type.IsArray) result[i] = item; else result.Add(item);
            }
            return result;
        }
    }
}
