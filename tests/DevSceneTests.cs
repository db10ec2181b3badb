/*
 * Exercises the walkable developer scene. The scene is built by hand with an avatar, a canvas of
 * hidden panels and two trigger capsules on the z axis. The tests walk into the capsules with the
 * keyboard to open panels, then use panel buttons, pausing and the unlock rules for other avatars.
 * Register must run before the scene loads, since it supplies both avatar prefabs and the scene
 * itself.
 */
using UnityEngine;
using Xunit;

public class DevSceneTests : GameTest
{
    private static devMenuScript Dev => GameObject.Find("Canvas").GetComponent<devMenuScript>();

    private static void Register()
    {
        // Each avatar prefab is tagged with its own name, which the tests read back to tell which
        // avatar is in play. Gravity is off, and the scene built here has no floor.
        foreach (string avatar in new[] { "CowboyAvatar", "OldManAvatar" })
            Host.RegisterPrefab(avatar, go =>
            {
                go.tag = avatar;
                go.AddComponent<Rigidbody>().useGravity = false;
                go.AddComponent<CapsuleCollider>();
                go.AddComponent<Animator>();
                go.AddComponent<ThirdPersonController>();
                go.AddComponent<ThirdPersonUserControl>();
            });
        Host.RegisterScene("theDev", () =>
        {
            GameObject cam = Scenes.MainCamera(Vector3.zero);
            devMenuScript dev = Host.Add<devMenuScript>(Scenes.Canvas());
            Host.Add<TwitterPanelScript>(dev.PanelTwitter);
            Host.Add<RatePanelScript>(dev.PanelRate);
            Host.Add<BackHomeScript>(dev.PanelBackHome);
            Host.Add<UnlockDaBilzScript>(dev.PanelUnlockWithScore);
            Host.Add<UnlockWithGames>(dev.PanelUnlockWithGames);
            Host.Add<UnlockWWhite>(dev.PanelUnlockWithFriends);
            Host.Add<PlayWithPanelScript>(dev.PanelPlayAs);
            // Every panel starts hidden, so any panel seen active later was opened during the
            // test.
            foreach (GameObject panel in new[] { dev.PanelTwitter, dev.PanelCoffee, dev.PanelDevDam, dev.PanelRate, dev.PanelBackHome,
                dev.PanelUnlockWithScore, dev.PanelUnlockWithGames, dev.PanelUnlockWithFriends, dev.PanelPlayAs })
                panel.SetActive(false);
            GameObject env = Host.Make("GEnv");
            theDevScript scene = env.AddComponent<theDevScript>();
            scene.MainCamera = cam.GetComponent<Camera>();
            Host.Fill(scene);
            // The star capsule stands 3 units ahead of the start and the target capsule 3 units
            // behind it.
            Capsule<StarCapsuleTrigger>(3);
            Capsule<targetCapsuleTrigger>(-3);
        });
    }

    /// <summary>
    /// Makes a trigger capsule named after the component type, placed at the given z on the axis.
    /// </summary>
    private static void Capsule<T>(float z) where T : Component
    {
        GameObject capsule = Host.Make(typeof(T).Name);
        capsule.transform.position = new Vector3(0, 0, z);
        capsule.AddComponent<CapsuleCollider>().isTrigger = true;
        capsule.AddComponent<T>();
    }

    /// <summary>
    /// Holds the key for the given seconds, then lets 0.1 s pass after the release before the
    /// caller asserts.
    /// </summary>
    private static void Walk(string key, float seconds)
    {
        Host.Key(key, true);
        Seconds(seconds);
        Host.Key(key, false);
        Seconds(0.1f);
    }

    [Fact]
    public void ThePlayerWalksIntoPanelsOpensThemOneAtATimeAndPlaysAsAnotherAvatar()
    {
        Register();
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        Menu.ClickMeetTheDev();
        Host.Frame();
        Assert.Equal("theDev", Scene);
        // The scene starts with the cowboy avatar.
        Assert.Equal("CowboyAvatar", GameObject.Find("PlayerAvatar").tag);

        // Walking forward for 3 s reaches the capsule at z 3, which opens the rating panel.
        Walk("w", 3);
        Assert.True(Dev.PanelRate.activeSelf);
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_RATEGAME)));
        // Walking back for 6.5 s crosses to the capsule at z -3. The rating panel closes as the
        // back-home panel opens, so only one panel shows at a time.
        Walk("s", 6.5f);
        Assert.False(Dev.PanelRate.activeSelf);
        Assert.True(Dev.PanelBackHome.activeSelf);

        // Opening another panel from code also closes the one that was showing.
        Dev.ShowUnlockDaBilz();
        Host.Frame();
        Assert.False(Dev.PanelBackHome.activeSelf);
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_SCOREOVERLVL1)));
        Dev.ShowUnlockSam();
        Host.Frame();
        Assert.False(Dev.PanelUnlockWithScore.activeSelf);
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_PLAYTIMES)));

        // When offered an object named OldMan, the panel shows the name Eddie. PlayAs then swaps
        // the avatar to OldManAvatar and stores that tag in plr_av.
        Dev.ShowPlayAsPanel(new GameObject("OldMan"));
        Assert.True(Shows("Eddie"));
        Dev.PlayAs();
        Host.Frame();
        Assert.Equal("OldManAvatar", GameObject.Find("PlayerAvatar").tag);
        Assert.Equal("OldManAvatar", PlayerPrefs.GetString("plr_av"));

        Dev.ClickFollowMeTwitter();
        // Opened links are checked through the log lines the host records.
        Assert.Contains(Debug.lines, l => l.StartsWith("OpenURL: twitter:"));
        Dev.ShowPanelRate();
        Dev.ClickRateApp();
        Assert.False(Dev.PanelRate.activeSelf);
        Assert.Contains(Debug.lines, l => l.StartsWith("OpenURL: market:"));
        Dev.ShowPanelCoffee();
        Dev.ClickWatchAnAd();
        // Watching the ad from the coffee panel brings the gems to 5 and closes the panel.
        Assert.Equal(5, Root.GT.nbGem);
        Assert.False(Dev.PanelCoffee.activeSelf);

        Dev.ClickBackHome();
        Host.Frame();
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void AKeyReleasedWhilePausedStopsTheWalk()
    {
        Register();
        Launch("theDev");
        Transform player = GameObject.Find("PlayerAvatar").transform;
        Host.Key("w", true);
        Seconds(0.5f);
        // The key goes up while the game is paused. After resuming, the avatar must stay where it
        // is, which shows the release was not lost.
        Dev.ClickPause();
        Host.Key("w", false);
        Host.Frame();
        Dev.ClickPlay();
        Host.Frame();
        Vector3 at = player.position;
        Seconds(0.5f);
        Assert.Equal(at, player.position);
    }

    [Fact]
    public void AvatarsUnlockByBestScoreGamesPlayedOrFriends()
    {
        Register();
        // Each count is set to unlock its avatar: a best score of 50001 at level 1, 100 games and
        // 3 friends.
        PlayerPrefs.SetInt("BestScoreAt1", 50001);
        PlayerPrefs.SetInt("nbgames", 100);
        PlayerPrefs.SetInt("frndcount", 3);
        Launch("theDev");
        // The panels are opened by hand, and one frame later each shows its Use button.
        foreach (GameObject panel in new[] { Dev.PanelUnlockWithScore, Dev.PanelUnlockWithGames, Dev.PanelUnlockWithFriends })
            panel.SetActive(true);
        Host.Frame();
        Assert.True(Dev.PanelUnlockWithScore.GetComponent<UnlockDaBilzScript>().BtnUse.gameObject.activeSelf);
        Assert.True(Dev.PanelUnlockWithGames.GetComponent<UnlockWithGames>().BtnUse.gameObject.activeSelf);
        Assert.True(Dev.PanelUnlockWithFriends.GetComponent<UnlockWWhite>().BtnUse.gameObject.activeSelf);
        Assert.True(Shows("Bilz") && Shows("Sam") && Shows("W.White"));
    }
}
