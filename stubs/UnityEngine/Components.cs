// Stand-in for Unity's built-in components and services (UnityEngine): Transform, physics with
// axis-aligned boxes, camera, input fed by the host, renderers that report leaving the camera's
// view, audio and Animator triggers printed as they happen, animation events and position keys,
// Resources read from disk, Application and Handheld. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentT; } }
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.position + parentT.rotation * localPos; }
            set { localPos = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (wasActive && p != null && !p.gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (!wasActive) Engine.Wake(gameObject);
        }

        /// <summary>
        /// Only direct children with a matching name are searched here. Unity's FindChild also
        /// accepts a path such as a/b through nested children.
        /// </summary>
        public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    public class RectTransform : Transform
    {
        /// <summary>The screen rectangle the host gives this UI element.</summary>
        public Rect rect;

        /// <summary>
        /// The corners come only from the rect the host sets, with z zero. Unity derives them from
        /// the element's world position, rotation and scale.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            corners[0] = new Vector3(rect.x, rect.y, 0);
            corners[1] = new Vector3(rect.x, rect.y + rect.height, 0);
            corners[2] = new Vector3(rect.x + rect.width, rect.y + rect.height, 0);
            corners[3] = new Vector3(rect.x + rect.width, rect.y, 0);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// Any collider other than a box is just the point at its position here, whereas Unity
        /// gives each collider type its own shape.
        /// </summary>
        internal virtual Vector3 min { get { return transform.position; } }
        internal virtual Vector3 max { get { return transform.position; } }
        internal bool live { get { return enabled && gameObject.activeInHierarchy; } }
    }

    /// <summary>An axis-aligned box at its world position; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Scale is ignored too, since this Transform has none. Unity scales the box by the
        /// object's scale.
        /// </summary>
        internal override Vector3 min { get { return transform.position + center - size / 2; } }
        internal override Vector3 max { get { return transform.position + center + size / 2; } }
    }

    /// <summary>Not simulated: forces move nothing.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool detectCollisions = true;
        public void AddForce(Vector3 f) { }
    }

    public static class Physics
    {
        internal static HashSet<Tuple<Collider, Collider>> pairs = new HashSet<Tuple<Collider, Collider>>();

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // All layers are tested here. Unity's default mask leaves out the Ignore Raycast
            // layer.
            return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, ~0);
        }

        /// <summary>The nearest live collider of the mask that the ray enters within the distance; a
        /// ray starting inside a box does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.FindAll<Collider>())
            {
                if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float enter = 0, exit = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
                Vector3 mn = c.min, mx = c.max;
                float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(v[i]) < 1e-7f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    miss = enter > exit;
                }
                bool inside = o[0] > lo[0] && o[0] < hi[0] && o[1] > lo[1] && o[1] < hi[1] && o[2] > lo[2] && o[2] < hi[2];
                if (miss || inside || enter > maxDistance || enter >= hit.distance) continue;
                hit = new RaycastHit { collider = c, distance = enter, point = origin + d * enter };
            }
            return hit.collider != null;
        }

        static bool overlap(Collider a, Collider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
        }

        /// <summary>Trigger messages for the overlaps of colliders that have a Rigidbody. A pair that ends
        /// because a collider was disabled or deactivated is dropped without OnTriggerExit.</summary>
        internal static void Step()
        {
            Dictionary<Collider, Rigidbody> live = Engine.FindAll<Collider>().Where(c => c.live).ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Rigidbody> a in live)
            {
                Rigidbody body = a.Value;
                // Every overlap is treated as a trigger here. Colliders have no isTrigger setting
                // and no OnCollision message is ever sent, unlike in Unity.
                if (body == null || !body.detectCollisions) continue;
                foreach (KeyValuePair<Collider, Rigidbody> b in live)
                    if (b.Key != a.Key && b.Value != body && overlap(a.Key, b.Key) && !now.Contains(Tuple.Create(b.Key, a.Key)))
                        now.Add(Tuple.Create(a.Key, b.Key));
            }
            foreach (Tuple<Collider, Collider> p in now)
                send(p, pairs.Contains(p) || pairs.Contains(Tuple.Create(p.Item2, p.Item1)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (Tuple<Collider, Collider> p in pairs)
                if (!now.Contains(p) && !now.Contains(Tuple.Create(p.Item2, p.Item1)) && p.Item1.live && p.Item2.live)
                    send(p, "OnTriggerExit");
            pairs = now;
        }

        static void send(Tuple<Collider, Collider> p, string message)
        {
            deliver(p.Item1, p.Item2, message);
            deliver(p.Item2, p.Item1, message);
        }

        static void deliver(Collider self, Collider other, string message)
        {
            self.gameObject.SendMessage(message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, other);
        }
    }

    /// <summary>An orthographic camera looking straight down: screen up is -z, screen right is -x.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { return Engine.FindAll<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x - (p.x - Screen.width / 2f) * unit, c.y - p.z, c.z - (p.y - Screen.height / 2f) * unit);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.down); }

        /// <summary>As Unity renders after LateUpdate: a live renderer whose position has left the main
        /// camera's view sends OnBecameInvisible to its object.</summary>
        internal static void Render()
        {
            Camera cam = main;
            if (cam == null) return;
            foreach (Renderer r in Engine.FindAll<Renderer>())
            {
                bool live = r.enabled && r.gameObject.activeInHierarchy;
                Vector3 d = r.transform.position - cam.transform.position;
                // Only the renderer's position is tested, against the main camera's rectangle.
                // Unity tests its bounds against every camera that draws it.
                bool seen = live && Math.Abs(d.x) <= cam.orthographicSize * Screen.width / Screen.height && Math.Abs(d.z) <= cam.orthographicSize;
                if (r.visible && live && !seen) r.gameObject.SendMessage("OnBecameInvisible");
                r.visible = seen;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, whereas Unity reports the device's screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { A = 97, D = 100, S = 115, W = 119 }

    /// <summary>Input that the host feeds; a press shows as Began (or down) for one frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>();
        static float scroll;
        static int nextFinger;
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }
        /// <summary>
        /// Any axis other than the scroll wheel reads 0 here, whereas Unity reads the axes set up
        /// in the project.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }

        public static void BeginTouch(float x, float y)
        {
            touches.Add(new Touch { fingerId = nextFinger++, position = new Vector2(x, y), phase = TouchPhase.Began });
        }

        public static void EndTouches(TouchPhase phase = TouchPhase.Ended)
        {
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = phase };
        }

        /// <summary>Moves the cursor and holds the given button (none: all released).</summary>
        public static void SetMouse(float x, float y, int button = -1)
        {
            mousePosition = new Vector3(x, y, 0);
            if (button >= 0 && !held.Contains(button)) down.Add(button);
            held.Clear();
            if (button >= 0) held.Add(button);
        }

        public static void HoldKey(KeyCode key, int frames) { keys[key] = frames; }
        public static void Scroll(float amount) { scroll = amount; }

        internal static void NextFrame()
        {
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            down.Clear();
            scroll = 0;
            foreach (KeyCode k in keys.Keys.ToList())
                if (--keys[k] <= 0) keys.Remove(k);
        }

        internal static void Reset()
        {
            touches.Clear(); keys.Clear(); held.Clear(); down.Clear(); scroll = 0; mousePosition = Vector3.zero;
        }
    }

    public class Mesh : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>Not drawn; a live renderer that leaves the main camera's view sends OnBecameInvisible.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        internal bool visible;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        /// <summary>
        /// Empty, so nothing is emitted, unlike in Unity.
        /// </summary>
        public void Play() { }
    }

    /// <summary>Nothing is heard here: each play prints its clip (none, as in Unity, plays nothing).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            if (clip != null) Console.WriteLine("Sound " + clip.name);
        }

        /// <summary>
        /// Empty, so a playing sound is not stopped as it would be in Unity.
        /// </summary>
        public void Stop() { }
    }

    /// <summary>A clip's event as the scene sets it: the message and its delay. For an Animator, the
    /// parameter whose trigger (or bool set true) starts it.</summary>
    [Serializable]
    public struct AnimationEvent
    {
        public string parameter;
        public string functionName;
        public float time;
    }

    /// <summary>A clip curve's key as the scene sets it: at its time the child at path takes that local position.</summary>
    [Serializable]
    public struct PositionKey
    {
        public string path;
        public float time;
        public Vector3 localPosition;
    }

    /// <summary>Legacy animation: Play sends the clip's events after their delays (scaled time) and sets its
    /// keys at their times; a looping clip plays again after its length.</summary>
    public class Animation : Behaviour
    {
        internal static readonly List<Tuple<float, Behaviour, Action>> scheduled = new List<Tuple<float, Behaviour, Action>>();
        public bool playAutomatically;
        public AnimationEvent[] events;
        public PositionKey[] keys;
        public bool loop;
        public float length;

        void OnEnable()
        {
            if (playAutomatically) Play();
        }

        public void Play()
        {
            Stop();
            foreach (AnimationEvent e in events) schedule(this, e);
            foreach (PositionKey k in keys) schedule(this, k.time, () => transform.FindChild(k.path).localPosition = k.localPosition);
            if (loop) schedule(this, length, Play);
        }

        public void Stop()
        {
            scheduled.RemoveAll(s => s.Item2 == this);
        }

        internal static void schedule(Behaviour owner, AnimationEvent e)
        {
            schedule(owner, e.time, () => owner.gameObject.SendMessage(e.functionName));
        }

        static void schedule(Behaviour owner, float delay, Action action)
        {
            scheduled.Add(Tuple.Create(Time.time + delay, owner, action));
        }

        internal static void Run()
        {
            foreach (Tuple<float, Behaviour, Action> s in scheduled.Where(s => s.Item1 <= Time.time).ToList())
            {
                scheduled.Remove(s);
                if (s.Item2.enabled && s.Item2.gameObject.activeInHierarchy) s.Item3();
            }
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public float speed = 1f;
        public AnimationEvent[] events;

        public static int StringToHash(string name)
        {
            int id;
            // Ids count up from 1 in the order names are first used, unlike Unity's fixed hash of
            // the name. A given name's id therefore depends on call order.
            if (!hashes.TryGetValue(name, out id)) hashes[name] = id = hashes.Count + 1;
            return id;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        /// <summary>Prints the trigger by the name behind its hash, as it would be seen.</summary>
        public void SetTrigger(int id)
        {
            // An id that StringToHash never handed out throws here because no name matches. Unity
            // does not throw.
            Console.WriteLine("Trigger " + hashes.First(h => h.Value == id).Key + " on " + name);
            fire(id);
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value)
        {
            bool old;
            bools.TryGetValue(id, out old);
            bools[id] = value;
            if (value && !old) fire(id);
        }

        void fire(int id)
        {
            if (!enabled) return;
            foreach (AnimationEvent e in events)
                if (StringToHash(e.parameter) == id) Animation.schedule(this, e);
        }
    }

    /// <summary>Reads src/Resources, copied beside the program; paths come without extension.</summary>
    public static class Resources
    {
        static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Every file loads as a TextAsset, so asking for any other type fails the cast. Unity
            // returns null for an asset of a different type.
            return file == null ? null : (T)(Object)asset(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).Select(f => (T)(Object)asset(f)).ToArray();
        }

        static TextAsset asset(string file)
        {
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
        }
    }

    public enum SystemLanguage { Belarusian = 2, Dutch = 9, English = 10, French = 14, German = 15, Russian = 30, Ukrainian = 37, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// Fixed values here, the working folder and English, whereas Unity reports the device's
        /// own.
        /// </summary>
        public static string persistentDataPath = ".";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        /// <summary>No network here: the URL is printed and kept.</summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>
        /// Only sets a flag, whereas Unity closes the application.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
    }

    public static class Handheld
    {
        public static int Vibrations;
        /// <summary>
        /// Only counts calls; nothing vibrates, unlike on a device.
        /// </summary>
        public static void Vibrate() { Vibrations++; }
    }
}
