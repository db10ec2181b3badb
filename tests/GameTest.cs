// What every test starts from: the host reset, the level scenes and prefabs registered, and the
// game pointed at the web-server stand-in (online) or at a closed port (offline).
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    private static GameWebServer server;

    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        Offline();
    }

    protected static void Online()
    {
        if (server == null) server = new GameWebServer();
        WebRequest.DefaultWebProxy = new WebProxy(server.ProxyUrl);
    }

    protected static void Offline() => WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");

    protected static GameRoot Root => GameRoot.Instance;
    protected static MenuScript Menu => GameObject.Find("Canvas").GetComponent<MenuScript>();
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static bool Shows(string text) => Host.ActiveTexts().Contains(text);

    // A user the back end already knows, stored on the device as after an earlier sign-in.
    protected static void StoredUser(string name, string password = "secret1", string email = null, int completedTutorial = 1)
    {
        new com.shephertz.app42.paas.sdk.csharp.user.UserService().CreateUser(name, password, email ?? name + "@gmail.com", new Ignore());
        PlayerPrefs.SetString("User_UID", name);
        PlayerPrefs.SetString("User_Pass", password);
        PlayerPrefs.SetInt("CompletedTutorial", completedTutorial);
    }

    protected static void Click()
    {
        Host.Mouse(Input.mousePosition.x, Input.mousePosition.y, true);
        Host.Frame();
        Host.Mouse(Input.mousePosition.x, Input.mousePosition.y, false);
        Host.Frame();
    }

    protected class Ignore : com.shephertz.app42.paas.sdk.csharp.App42CallBack
    {
        public void OnSuccess(object response) { }
        public void OnException(System.Exception e) { }
    }
}
