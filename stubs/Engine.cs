// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform), its messages, coroutines, Instantiate and Destroy, written
// from the game's calls. The frame loop and scene loading live in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string objName = "";
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        public override string ToString() { return name; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object { return Make(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Make(original, t => { t.position = position; t.rotation = rotation; });
        }

        static T Make<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(src, null, map);
            copy.objName = src.objName + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            place?.Invoke(copy.transform);
            if (copy.activeInHierarchy && !Host.loading) Host.WakeTree(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.objName, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag; g.layer = src.layer; g.self = src.self;
            if (parent != null) g.transform.SetParent(parent, false);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.comps.Skip(1))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in src.transform.kids)
                Clone(child.gameObject, g.transform, map);
            return g;
        }

        // Fields as the editor serializes them: public or [SerializeField] ones of the game's scripts,
        // all of the stand-ins' own; references into the original point at the copy's own objects.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool own = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !(own || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    // Fields of other reference types, such as lists or nested serializable
                    // classes, keep the copy's own initial values. Unity's Instantiate copies
                    // serialized lists and classes as well.
                    object v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o);
                    else if (v is Array a)
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) b.SetValue(me, i);
                        f.SetValue(to, b);
                    }
                    else if (v == null || v is string || f.FieldType.IsValueType) f.SetValue(to, v);
                }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Host.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> comps = new List<Component>();
        [NonSerialized] internal bool self = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            objName = name;
            Host.objects.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        internal Component Attach(Component c) { c.go = this; comps.Add(c); return c; }

        public Transform transform { get { return (Transform)comps[0]; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (activeInHierarchy && !Host.loading) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            foreach (Transform k in transform.kids)
                if (found == null) found = k.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool on)
        {
            if (self == on) return;
            bool was = activeInHierarchy;
            self = on;
            if (was != activeInHierarchy) Host.Activate(this, on);
        }

        public void SendMessage(string method, object arg = null)
        {
            if (!Host.Send(this, method, arg)) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.objName == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that no object uses gives an empty array here. Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string method, object arg = null) { go.SendMessage(method, arg); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            var it = Host.Method(GetType(), methodName)?.Invoke(this, null) as IEnumerator;
            return StartCoroutine(it);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + name + " is inactive!"); return null; }
            var r = new Host.Routine { owner = this, it = routine };
            Host.routines.Add(r);
            Host.Step(r);
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform up_;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return up_; } set { SetParent(value); } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        /// <summary>
        /// Matches only direct children by exact name. Unity's Find also takes a slash-separated
        /// path to reach deeper children.
        /// </summary>
        public Transform Find(string n) { return kids.FirstOrDefault(k => k.name == n); }
        public Transform FindChild(string n) { return Find(n); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            up_?.kids.Remove(this);
            up_ = p;
            p?.kids.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            // No scale is kept, so positions combine only rotation and translation. Unity's also
            // apply the parents' scale.
            get { return up_ == null ? localPosition : up_.rotation * localPosition + up_.position; }
            set { localPosition = up_ == null ? value : Quaternion.Inverse(up_.rotation) * (value - up_.position); }
        }
        public Quaternion rotation
        {
            get { return up_ == null ? localRotation : up_.rotation * localRotation; }
            set { localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 point)
        {
            Vector3 d = (point - position).normalized;
            if (d == Vector3.zero) return;
            rotation = Quaternion.Euler(Mathf.Asin(-d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 angles) { Rotate(angles.x, angles.y, angles.z); }
        public void Translate(Vector3 v) { position += rotation * v; }
        public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
