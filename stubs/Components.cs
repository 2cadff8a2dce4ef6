// Stand-in for Unity's built-in components and assets that the game uses: physics (sphere colliders,
// raycasts, rigidbody velocity), NavMeshAgent, UI, audio, animation, camera, and named assets.
// Nothing is drawn or heard; each keeps the values that the scripts read back.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Every collider here is a sphere of this radius around the object's position, which is what
    /// this Raycast tests. Unity's Collider is a base class whose shape comes from subclasses such
    /// as SphereCollider.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
        public bool enabled = true;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity, angularVelocity;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here. Unity applies added forces during the next physics
            // step.
            velocity += mode == ForceMode.Impulse ? force / mass : mode == ForceMode.VelocityChange ? force
                : force * (Time.deltaTime / (mode == ForceMode.Force ? mass : 1f));
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * (Time.deltaTime / mass); }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision { public Vector3 relativeVelocity; }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        /// <summary>The nearest active collider on the ray; one that the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject g in Host.Active)
            {
                if ((layerMask & (1 << g.layer)) == 0) continue;
                foreach (Collider c in g.comps.FindAll(x => x is Collider && ((Collider)x).enabled))
                {
                    Vector3 oc = ray.origin - c.transform.position;
                    float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - c.radius * c.radius;
                    if (cc <= 0 || b * b - cc < 0) continue;
                    float t = -b - (float)Math.Sqrt(b * b - cc);
                    if (t >= 0 && t <= maxDistance && t < hit.distance)
                        hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    /// <summary>The host's character motor; the host sets the velocity it reports.</summary>
    public class CharacterController : Component { public Vector3 velocity; }

    public class Canvas : Behaviour { }

    public class TextMesh : Component { public string text = ""; }

    public class Sprite : Object { public Sprite(string name) { objName = name; } }
    public class Material : Object { public Material(string name) { objName = name; } }
    public class AudioClip : Object { public AudioClip(string name) { objName = name; } }

    public class SkinnedMeshRenderer : Component { public Material material; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true after Play. In Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animation : Behaviour { }

    /// <summary>Keeps the state last played and the parameters set.</summary>
    public class Animator : Behaviour
    {
        public string state = "";
        [NonSerialized] Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string name) { flags[name] = true; }
        public void SetBool(string name, bool value) { flags[name] = value; }
        public bool GetBool(string name) { return flags.TryGetValue(name, out bool v) && v; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at speed while not stopped (no NavMesh data here).</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool isStopped;
        [NonSerialized] bool moving;
        /// <summary>
        /// Always true here, unlike Unity, which reports false for an agent not placed on a
        /// NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        void Update()
        {
            if (!moving || isStopped) return;
            Vector3 d = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = d.magnitude <= step ? destination : transform.position + d.normalized * step;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public bool resizeTextForBestFit;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour { public string text = ""; }
}
