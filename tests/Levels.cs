// Level scenes for the tests, built from placeholders as the start builds the first ones: the
// camera at (0, 2, 0) looking along +z, the in-game canvas, and GEnv with the level's script.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Levels
{
    // Registers a scene whose GEnv carries the level script T and TapScreen, sharing camera and sight.
    public static void Register<T>(string scene, Action<T> more = null) where T : MonoBehaviour =>
        Host.RegisterScene(scene, () => more?.Invoke(Build<T>()));

    public static T Build<T>() where T : MonoBehaviour
    {
        GameObject cam = Scenes.MainCamera(new Vector3(0, 2, 0));
        InGameMenu menu = Host.Add<InGameMenu>(Scenes.Canvas());
        GameObject env = Host.Make("GEnv");
        T level = env.AddComponent<T>();
        typeof(T).GetField("MainCamera")?.SetValue(level, cam.GetComponent<Camera>());
        Host.Fill(level);
        (typeof(T).GetField("TxtTimeLeft")?.GetValue(level) as Text)?.gameObject.AddComponent<Text3DEffect>();
        if (!(level is GyroCamera))
        {
            TapScreen tap = env.AddComponent<TapScreen>();
            tap.MainCamera = cam.GetComponent<Camera>();
            tap.Viseur = (GameObject)typeof(T).GetField("Viseur").GetValue(level);
            tap.uiPoints = menu.txtScore;
        }
        return level;
    }

    public static GameObject Target(string name, Vector3 position, string tag = "Target", Transform parent = null) =>
        Scenes.Target(name, parent, position, tag);
}
