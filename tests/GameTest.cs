// What every test starts from: the host reset, the level scenes and prefabs registered, and the
// game pointed at the web-server stand-in (online) or at a closed port (offline).
using System.Net;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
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

    // A later launch (the tutorial done): the game boots in the menu, then the scene loads.
    protected static void Launch(string scene)
    {
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        Host.Load(scene);
    }

    protected static void Play() => GameObject.Find("Canvas").GetComponent<InGameMenu>().ClickPlay();

    // Level 0 of the server's list, played to its end with one hit for 10 points; its end panel.
    protected static PanelEndLvl PlayLevelZeroForTenPoints()
    {
        Levels.Register<StaticGyroCamera>("theRange", level =>
        {
            level.TimeInSec = 2;
            Levels.Target("board", new Vector3(0.4f, 2, 20));
        });
        Root.LVL.loadLevelNB(0);
        Host.Frame();
        Play();
        Click();
        Seconds(2.5f);
        return GameObject.Find("PanelLvlEnd(Clone)").GetComponent<PanelEndLvl>();
    }

    protected static void Seconds(float seconds) => Host.Frames((int)System.Math.Round(seconds / 0.05f), 0.05f);

    protected static void Click()
    {
        Host.Mouse(Input.mousePosition.x, Input.mousePosition.y, true);
        Host.Frame();
        Host.Mouse(Input.mousePosition.x, Input.mousePosition.y, false);
        Host.Frame();
    }

    // The player's record as the back end holds it (after the frame that answers).
    protected static void SaveRecord(string json) =>
        new StorageService().InsertJSONDocument("GRS", "COL_USR_DTL", json, new Ignore());
    protected static string Record(string uid)
    {
        string found = null;
        new StorageService().FindDocumentByKeyValue("GRS", "COL_USR_DTL", "uid", uid,
            new Probe(r => found = ((Storage)r).GetJsonDocList()[0].GetJsonDoc()));
        Host.Frame();
        return found;
    }

    // A time minutes ago as the game's server gives it (Y:M:D:h:m:s, UTC).
    protected static string ServerTime(int minutesAgo)
    {
        System.DateTime t = System.DateTime.UtcNow.AddMinutes(-minutesAgo);
        return t.Year + ":" + t.Month + ":" + t.Day + ":" + t.Hour + ":" + t.Minute + ":" + t.Second;
    }

    protected static void SignIn(string name)
    {
        Online();
        StoredUser(name);
        Host.Load("Menu");
        Host.Frames(4);
    }

    protected class Ignore : App42CallBack
    {
        public void OnSuccess(object response) { }
        public void OnException(System.Exception e) { }
    }

    protected class Probe : App42CallBack
    {
        private readonly System.Action<object> success;
        public Probe(System.Action<object> success) { this.success = success; }
        public void OnSuccess(object response) => success(response);
        public void OnException(System.Exception e) { }
    }
}
