// Stand-in for the Unity engine's player loop (UnityEngine): the scene's objects, the messages
// Unity sends them (Awake, OnEnable, Start, Update, FixedUpdate, triggers, OnLevelWasLoaded …)
// found by reflection, deferred destruction, cloning for Instantiate and scene loading.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool buildingAsset;
        private static int deferDepth;
        internal static bool Deferring => deferDepth > 0;

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        // The scene's objects in creation order, each given only while it is still active when
        // reached, so what a message switches off or destroys on the way is passed over.
        internal static IEnumerable<GameObject> Active()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) yield return go;
        }

        internal static void MakeRect(GameObject go)
        {
            if (go.tr is RectTransform) return;
            Transform old = go.tr;
            RectTransform rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.gameObject = go;
            rt.parentTr = old.parentTr;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            foreach (Transform c in old.children) { c.parentTr = rt; rt.children.Add(c); }
            go.components[0] = rt;
            go.tr = rt;
        }

        // ---- messages ----
        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name) { m = mi; break; }
            methods[(type, name)] = m;
            return m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (c.destroyed) return;
            MethodInfo m = Find(c.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                m.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enabled && b.awoken) Send(c, message, args);
        }

        // ---- waking ----
        internal static void WakeComponent(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (Deferring || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) WakeComponent(c);
            foreach (Transform child in go.tr.children.ToArray())
                if (child.gameObject.active) Activated(child.gameObject);
        }

        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && !b.awoken) WakeComponent(b);
            }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj)
        {
            if (!Object.Dead(obj) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy message in this stub, unlike Unity, which
        /// calls OnDisable on the enabled behaviours of active objects and then OnDestroy on those
        /// that were awoken.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.tr.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.tr.parentTr?.children.Remove(go.tr);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // ---- cloning ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            bool wasAsset = buildingAsset;
            buildingAsset = false;
            BeginDefer();
            GameObject clone;
            try
            {
                clone = CloneTree(src, map, made);
                clone.name = src.name + "(Clone)";
                foreach (Component c in made) Remap(c, map);
                if (parent != null) clone.tr.SetParent(parent, false);
            }
            finally { buildingAsset = wasAsset; deferDepth--; }
            Activated(clone);
            return original is Component oc ? map[oc] : clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(src.name, src.tr is RectTransform ? new[] { typeof(RectTransform) } : null);
            go.tag = src.tag;
            go.active = src.active;
            go.tr.localPosition = src.tr.localPosition;
            go.tr.localRotation = src.tr.localRotation;
            go.tr.localScale = src.tr.localScale;
            map[src] = go;
            map[src.tr] = go.tr;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Components are copied member by member, so lists and arrays stay shared between
                // original and clone, and private fields without SerializeField are copied too;
                // Unity's Instantiate copies serialized data, giving the clone its own lists and
                // leaving non-serialized private fields at their initial values.
                Component copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                if (copy is Behaviour b) { b.awoken = false; b.begun = false; }
                go.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, made);
                cc.tr.parentTr = go.tr;
                go.tr.children.Add(cc.tr);
            }
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go") continue;
                    // Only fields that hold a Unity Object themselves are pointed at the clone;
                    // references inside arrays or lists keep pointing at the original, whereas
                    // Unity also remaps serialized arrays and lists of object references.
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object m))
                        f.SetValue(c, m);
                }
        }

        // ---- the player loop ----
        internal static string pendingScene;
        internal static LoadSceneMode pendingMode;
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        private static IEnumerable<Behaviour> Behaviours()
        {
            foreach (GameObject go in Active())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy) yield return b;
        }

        internal static void Frame(float seconds)
        {
            Time.BeginFrame(seconds);
            LoadPendingScene();
            foreach (Behaviour b in Behaviours())
                if (!b.begun && !b.destroyed) { b.begun = true; Send(b, "Start"); }
            // FixedUpdate runs once per frame here, with the whole frame's deltaTime, and not at
            // all when that is zero; Unity runs it on a fixed timestep, so zero, one or several
            // times per frame.
            if (Time.deltaTime > 0)
            {
                foreach (Behaviour b in Behaviours()) if (b.begun) Send(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (Behaviour b in Behaviours()) if (b.begun) Send(b, "Update");
            foreach (Behaviour b in Behaviours()) if (b.begun) Send(b, "LateUpdate");
            FlushDestroyed();
            Input.EndFrame();
        }

        private static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string scene = pendingScene;
            LoadSceneMode mode = pendingMode;
            pendingScene = null;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.tr.parentTr == null && !go.keep) DestroyNow(go);
                SceneManager.active = scene;
            }
            BeginDefer();
            try { SceneManager.Build(scene); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndDefer(); }
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
            int index = SceneManager.IndexOf(scene);
            foreach (GameObject go in Active()) SendToObject(go, "OnLevelWasLoaded", index);
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            pendingScene = null;
            pendingOps.Clear();
            deferDepth = 0;
            buildingAsset = false;
        }
    }
}
