// Stand-in for what the Unity player itself does, for the start example and the tests: runs
// frames, registers scene builders and prefabs (scene files are not written), makes scene objects
// with their serialized references filled with placeholders, feeds input and resets everything.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        // The link this launch was opened from (read by the Branch stand-in); null for none.
        public static string OpenedFromLink;

        public static void Frame(float seconds = 1f / 60f) => Engine.Frame(seconds);
        public static void Frames(int count, float seconds = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Engine.Frame(seconds);
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!SceneManager.order.Contains(name)) SceneManager.order.Add(name);
            SceneManager.scenes[name] = build;
        }
        public static void RegisterPrefab(string path, Action<GameObject> build) => Resources.prefabs[path] = build;

        // Loads a scene the way the player starts one: it is built at the start of the next frame.
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Frame();
        }

        public static GameObject Make(string name, Transform parent = null, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // A scene object with component T, its serialized references filled before it wakes.
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            Engine.BeginDefer();
            try { return Add<T>(Make(name, parent, typeof(UIBehaviour).IsAssignableFrom(typeof(T)))); }
            finally { Engine.EndDefer(); }
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            Engine.BeginDefer();
            try
            {
                T c = go.AddComponent<T>();
                Fill(c);
                return c;
            }
            finally { Engine.EndDefer(); }
        }

        // Fills each empty serialized reference (public or [SerializeField]) of a GameObject,
        // component or UI type with a placeholder child named after the field.
        public static void Fill(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    bool isObject = ft == typeof(GameObject), isComponent = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract;
                    if (!isObject && !isComponent) continue;
                    if (!Object.Dead(f.GetValue(c) as Object)) continue;
                    bool ui = typeof(UIBehaviour).IsAssignableFrom(ft) || ft == typeof(RectTransform);
                    GameObject child = Make(f.Name, c.transform, ui);
                    if (isObject) { f.SetValue(c, child); continue; }
                    Component part = ft == typeof(Transform) || ft == typeof(RectTransform) ? child.transform : child.AddComponent(ft);
                    if (part is Button || part is Toggle) Make("Text", child.transform, true).AddComponent<Text>();
                    f.SetValue(c, part);
                }
        }

        // Input as the device would give it; edges (down, up) are seen on the next frame.
        public static void Mouse(float x, float y, bool leftButton)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            if (leftButton) Input.held.Add("mouse0"); else Input.held.Remove("mouse0");
        }
        public static void Key(string key, bool down)
        {
            if (down) Input.held.Add(key); else Input.held.Remove(key);
        }
        public static void Touches(params Touch[] touches)
        {
            Input.currentTouches = touches;
            if (touches.Length > 0) Input.mousePosition = new Vector3(touches[0].position.x, touches[0].position.y, 0);
        }
        public static void Gyro(Quaternion attitude)
        {
            Input.gyro.present = true;
            Input.gyro.attitude = attitude;
        }
        public static void PointerOverUI(bool over) => EventSystem.pointerOverUI = over;

        public static void Pause(bool paused)
        {
            foreach (GameObject go in Engine.Active()) Engine.SendToObject(go, "OnApplicationPause", paused);
        }

        // What the screen shows: the text of every active Text, in scene order.
        public static List<string> ActiveTexts()
        {
            List<string> list = new List<string>();
            foreach (GameObject go in Engine.Active())
                foreach (Component c in go.components)
                    if (c is Text t && t.enabled && !t.destroyed && t.text.Length > 0) list.Add(t.text);
            return list;
        }

        // Ends this launch: the player quits and every object goes; saved data stays.
        public static void Quit()
        {
            foreach (GameObject go in Engine.Active()) Engine.SendToObject(go, "OnApplicationQuit");
            Engine.Clear();
            Resources.loaded.Clear();
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            EventSystem.pointerOverUI = false;
            SceneManager.active = string.Empty;
            OpenedFromLink = null;
            com.shephertz.app42.paas.sdk.csharp.App42Backend.DropPending();
            // The next launch is a new process: the static fields of the game's scripts start over.
            foreach (Type t in typeof(Host).Assembly.GetTypes())
                if (t.Namespace == null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        // Quit, then forget everything: saved data, back end, scenes, prefabs and logs.
        public static void Reset()
        {
            Quit();
            PlayerPrefs.DeleteAll();
            Resources.prefabs.Clear();
            SceneManager.scenes.Clear();
            SceneManager.order.Clear();
            Debug.lines.Clear();
            com.shephertz.app42.paas.sdk.csharp.App42Backend.Clear();
            Branch.Clear();
        }
    }
}
