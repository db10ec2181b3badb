// The start: boots the game as the Unity player would. It loads the first scene (Menu), whose
// objects wake GameRoot, runs frames, and prints what the screen shows each time the scene
// changes. With --online it starts the web-server stand-in and points the game at it through the
// standard proxy setting; without it the game plays offline.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        GameWebServer server = null;
        if (Array.IndexOf(args, "--online") >= 0)
        {
            server = new GameWebServer();
            Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
            Console.WriteLine("Web-server stand-in at " + server.ProxyUrl);
        }
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        string shown = null;
        for (int frame = 0; frame < 240; frame++)
        {
            Host.Frame(1f / 30f);
            string scene = SceneManager.GetActiveScene().name;
            if (scene != shown)
            {
                shown = scene;
                Console.WriteLine();
                Console.WriteLine("=== Scene " + scene + " ===");
                foreach (string text in Host.ActiveTexts()) Console.WriteLine("  | " + text);
                if (Host.ActiveTexts().Count == 0) Console.WriteLine("  (no text on screen)");
                Console.WriteLine();
            }
        }
        Host.Quit();
        server?.Dispose();
        return 0;
    }
}
