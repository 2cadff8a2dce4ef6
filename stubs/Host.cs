// Stand-in for the Unity player loop and its build settings: the host part that the engine does
// for the game (scenes, frames, messages by name, coroutines, deferred Destroy, the physics step),
// plus the small host API that example/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static bool QuitAsked;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool loading;
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int sceneIndex = -1;
        static int pendingScene = -1;
        static Queue<Action> later = new Queue<Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static GameObject prefabs;

        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float wake; public int frame; }

        /// <summary>Adds a scene to the build, in order, with the code that builds it.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>Builds the named scene now, as the player does with the first scene.</summary>
        public static void Open(string name) { RequestScene(name); Build(); }

        /// <summary>A new object kept out of the scene (under an inactive holder), to be instantiated.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            if (!prefabs) { prefabs = new GameObject("Prefabs"); prefabs.self = false; }
            var g = new GameObject(name, components);
            g.transform.SetParent(prefabs.transform, false);
            return g;
        }

        /// <summary>The objects active in the hierarchy, in creation order.</summary>
        public static IEnumerable<GameObject> Active { get { return objects.Where(g => g.activeInHierarchy).ToList(); } }

        public static void Touches(params Vector2[] positions) { Input.touches = positions.Select(p => new Touch { position = p }).ToArray(); }
        public static void KeyDown(KeyCode key) { Input.down.Add(key); }

        public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f && !QuitAsked; t += FrameTime) Frame(); }

        public static void Reset()
        {
            objects.Clear(); destroys.Clear(); routines.Clear(); scenes.Clear(); later.Clear(); touching.Clear();
            sceneIndex = pendingScene = -1;
            prefabs = null;
            QuitAsked = false;
            PlayerPrefs.prefs.Clear();
            PlayerPrefs.file = null;
            Time.timeScale = 1; Time.time = Time.unscaledTime = 0; Time.frameCount = 0;
            Input.touches = new Touch[0]; Input.down.Clear();
            CrossPlatformInputManager.axes.Clear();
            PlayerIOClient.PlayerIO.rooms.Clear();
            // Random gets the same fixed seed on every reset, so runs repeat, unlike Unity, which
            // seeds it differently at each start.
            Random.rng = new System.Random(7);
            Application.companyName = "DefaultCompany";
            Application.productName = "Shooter";
            Application.bundleIdentifier = "com.defaultcompany.shooter";
            Screen.width = 1280;
            Screen.height = 720;
        }

        /// <summary>Keeps PlayerPrefs in a file under the user's config folder, by company and product: reads it now, PlayerPrefs.Save writes it.</summary>
        public static void KeepPrefs()
        {
            PlayerPrefs.file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                Application.companyName, Application.productName, "prefs.json");
            PlayerPrefs.Load();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            for (int n = later.Count; n > 0; n--)
                try { later.Dequeue()(); } catch (Exception e) { Debug.LogError(e.ToString()); }
            foreach (Component c in Live().Where(c => !c.started))
                if (Running(c)) { c.started = true; Call(c, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame with the frame's
                // scaled delta, unlike Unity, which runs them zero or more times per frame on its
                // own fixed timestep.
                foreach (Component c in Live().Where(c => c.started)) if (Running(c)) Call(c, "FixedUpdate");
                PhysicsStep();
            }
            foreach (Component c in Live().Where(c => c.started)) if (Running(c)) Call(c, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.go.activeInHierarchy) routines.Remove(r);
                else if (Time.frameCount > r.frame && Time.time >= r.wake) Step(r);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            Input.down.Clear();
            if (pendingScene >= 0) Build();
        }

        internal static void Later(Action a) { later.Enqueue(a); }

        internal static void RequestScene(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = i;
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        static void Build()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); destroys.Clear(); routines.Clear(); touching.Clear();
            sceneIndex = pendingScene;
            pendingScene = -1;
            loading = true;
            try { scenes[sceneIndex].build(); } finally { loading = false; }
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy) foreach (Component c in g.comps.ToList()) Wake(c);
        }

        static List<Component> Live() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToList(); }
        static bool Running(Component c) { return c && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled); }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object arg)
        {
            bool any = false;
            foreach (Component c in g.comps.ToList()) any |= Call(c, name, arg);
            return any;
        }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable");
        }

        internal static void WakeTree(GameObject g)
        {
            foreach (GameObject t in Tree(g).ToList()) foreach (Component c in t.comps.ToList()) Wake(c);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform k in g.transform.kids.ToList())
                if (k.gameObject.self) foreach (GameObject t in Tree(k.gameObject)) yield return t;
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (GameObject t in Tree(g).ToList())
                foreach (Component c in t.comps.ToList())
                {
                    bool enabled = !(c is Behaviour b) || b.enabled;
                    if (on && !c.awoken) Wake(c);
                    else if (enabled && c.awoken) Call(c, on ? "OnEnable" : "OnDisable");
                    if (!on) routines.RemoveAll(r => r.owner == c);
                }
        }

        internal static void Step(Routine r)
        {
            bool more = false;
            try { more = r.it != null && r.it.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
            if (!more) { routines.Remove(r); return; }
            r.frame = Time.frameCount;
            r.wake = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Activate(g, false);
                // Destroyed objects and their components get no OnDestroy message here, unlike
                // Unity, which sends OnDestroy to each of their behaviours that had been active.
                foreach (GameObject t in All(g)) { t.destroyed = true; t.comps.ForEach(c => c.destroyed = true); objects.Remove(t); }
                g.transform.up_?.kids.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
        }

        static IEnumerable<GameObject> All(GameObject g) { return new[] { g }.Concat(g.transform.kids.SelectMany(k => All(k.gameObject))).ToList(); }

        // Sphere colliders: rigidbodies move by their velocity, and trigger enters go to both objects.
        static void PhysicsStep()
        {
            List<Component> live = Live();
            // Bodies move by velocity alone, with no gravity, drag or collision response, unlike
            // Unity, which also applies gravity when useGravity is set.
            foreach (Rigidbody rb in live.OfType<Rigidbody>()) rb.transform.position += rb.velocity * Time.deltaTime;
            List<Collider> cols = live.OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Every collider counts as a sphere of its radius around its transform's
                    // position, ignoring its shape, center offset and scale, unlike Unity.
                    if (a.go == b.go || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    // An enter fires whenever one side is a trigger, even with no Rigidbody on
                    // either object, unlike Unity, which needs a Rigidbody on at least one; only
                    // OnTriggerEnter is sent here, never OnTriggerStay, OnTriggerExit or collision
                    // messages.
                    if (!touching.Contains((a, b)) && (a.isTrigger || b.isTrigger)) enter.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in enter)
            {
                if (a && b && a.go.activeInHierarchy) Send(a.go, "OnTriggerEnter", b);
                if (a && b && b.go.activeInHierarchy) Send(b.go, "OnTriggerEnter", a);
            }
        }
    }
}
