// Stand-in for Unity's physics and scene components (UnityEngine): colliders as boxes, rays against
// their bounds, rigidbodies moved by velocity, trigger enter/exit by overlap, a straight-line
// NavMesh, and the Animator, audio, Camera and Canvas components that keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
        public Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 half = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
                Vector3 a = r * new Vector3(half.x, 0, 0), b = r * new Vector3(0, half.y, 0), c = r * new Vector3(0, 0, half.z);
                Vector3 ext = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
                return new Bounds(transform.TransformPoint(center), ext * 2f);
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalSize => new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
    }
    /// <summary>
    /// A mesh collider here is a unit box around its center, whatever its mesh; in Unity its bounds
    /// follow the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    [Flags] public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// The position is set at once; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        // A force on a body of mass 1 over one physics step.
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
        /// <summary>
        /// The position is ignored, so no spin results; Unity also adds the torque the off-centre
        /// force causes.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.Active())
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out RaycastHit _, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction = Vector3.Normalize(direction);
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                // Rays are tested against each collider's world-aligned bounds, not its true
                // shape, and a ray starting inside a box hits it at distance 0; Unity skips
                // colliders that contain the ray's origin.
                if (Cross(origin, direction, c.bounds, out float t, out Vector3 normal) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + direction * t, normal = normal };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test of a ray against a box: where the ray enters it (0 when it starts inside).
        private static bool Cross(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
        {
            float tmin = 0, tmax = float.MaxValue;
            normal = Vector3.zero;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                float sign = -1;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = i == 0 ? new Vector3(sign, 0, 0) : i == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { t = 0; return false; }
            }
            t = tmin;
            return true;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Active())
                foreach (Component c in go.components.ToArray())
                    if (c is Rigidbody rb && !rb.isKinematic)
                    {
                        if (rb.useGravity) rb.velocity += gravity * dt;
                        // Bodies are only moved by their velocity and pass through one another;
                        // Unity also resolves collisions between them.
                        rb.transform.position += rb.velocity * dt;
                    }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // A pair reports trigger events without either object having a Rigidbody;
                    // Unity sends trigger messages only when at least one of the two has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                if (!touching.Contains((a, b))) Tell(a, b, "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b))) Tell(a, b, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            if (!a.destroyed && !b.destroyed) Engine.SendToObject(a.gameObject, message, b);
            if (!a.destroyed && !b.destroyed) Engine.SendToObject(b.gameObject, message, a);
        }
        internal static void Reset() => touching.Clear();
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }
    public struct NavMeshHit
    {
        public Vector3 position;
    }
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The path is always the two end points and always succeeds; Unity routes around the
            // NavMesh and returns false when no path exists.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // The source position is returned as found whatever the distance; Unity gives the
            // nearest NavMesh point within maxDistance or returns false.
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    // Walks straight to its destination at its speed unless stopped.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3 dest;
        private bool stopped;
        public bool hasPath { get; private set; }
        // With no path the destination is where the agent stands.
        public Vector3 destination { get => hasPath ? dest : transform.position; set { dest = value; hasPath = true; } }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public bool SetPath(NavMeshPath path)
        {
            if (path.corners.Length > 0) destination = path.corners[path.corners.Length - 1];
            return true;
        }
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;
        private void Update()
        {
            if (!hasPath || stopped) return;
            transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
            if (transform.position == dest) hasPath = false;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool applyRootMotion;
        /// <summary>
        /// Any name is stored; Unity warns and keeps nothing when the controller has no such
        /// parameter.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Keeps its state and plays nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause even after a non-looping clip would end; Unity
        /// clears it when playback finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; isPaused = false; }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; lastOneShotVolume = volumeScale; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Active())
                    if (go.tag == "MainCamera")
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }
}
