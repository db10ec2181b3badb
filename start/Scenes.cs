// The scenes a first launch shows and the prefabs they load, built in code from placeholders
// (scene files are not written): what the Unity editor would have saved for the game.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must run before the first SceneManager.LoadScene, because it maps the scene names "Menu" and
    /// "tutorial" to the builders below and registers the prefabs that those scenes' scripts load
    /// by name.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("tutorial", BuildTutorial);
        RegisterPrefabs();
    }

    public static GameObject MainCamera(Vector3 position)
    {
        GameObject cam = Host.Make("Main Camera");
        // The camera is tagged MainCamera so that Unity's Camera.main, which looks objects up by
        // that tag, finds it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    public static GameObject Canvas()
    {
        // The object is named "Canvas" because scripts find the canvas by that name, as
        // FreeMoveScript does with GameObject.Find("Canvas") to reach its InGameMenu.
        GameObject canvas = Host.Make("Canvas", null, true);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    public static void BuildMenu()
    {
        MainCamera(Vector3.zero);
        MenuScript menu = Host.Add<MenuScript>(Canvas());
        // MenuScript's own widgets are moved under PanelMenu; SetParent with false keeps their
        // local position, scale and rotation rather than their world ones.
        foreach (Component widget in new Component[] { menu.tUserName, menu.tNBGem, menu.tNextGem, menu.BtnPlayOnline, menu.BtnSettings,
            menu.BtnLoading, menu.BtnTutorial, menu.BtnAddFriends, menu.BtnWatchAdd, menu.BtnTheDev })
            widget.transform.SetParent(menu.PanelMenu.transform, false);
        menu.LVLSView.transform.SetParent(menu.PanelMenu.transform, false);
        // Centres the level list on screen: on a 1920 by 1080 screen it lands at (960, 540, 0),
        // and the float division keeps the half pixel of an odd size, so 1081 gives 540.5.
        menu.LVLSView.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        foreach (GameObject avatar in new[] { menu.AvatarOldMan, menu.AvatarSkeleton, menu.AvatarCowboy })
            avatar.AddComponent<Animator>();
        Host.Add<AccountScriptDiag>(menu.AccountPanel);
        Host.Add<AccountEditDiagScript>(menu.AccountEditPanel);
        Host.Add<AddFriendPanelScript>(menu.AddFriendPanel);
        Host.Add<NoGemLeftScript>(menu.NoGemPanel);
        // The four dialogs are hidden only after their scripts are attached, so the menu scene
        // starts with all of them closed.
        foreach (GameObject panel in new[] { menu.AccountPanel, menu.AccountEditPanel, menu.AddFriendPanel, menu.NoGemPanel })
            panel.SetActive(false);
        Host.Make("MusicLoader").AddComponent<MusicLoaderScript>();
    }

    public static void BuildTutorial()
    {
        GameObject cam = MainCamera(new Vector3(0, 2, 0));
        InGameMenu inGameMenu = Host.Add<InGameMenu>(Canvas());

        GameObject env = Host.Make("GEnv");
        GyroTutorial tutorial = env.AddComponent<GyroTutorial>();
        tutorial.MainCamera = cam.GetComponent<Camera>();
        Host.Fill(tutorial);
        foreach (GameObject avatar in new[] { tutorial.AvatarRight, tutorial.AvatarWrong })
            avatar.AddComponent<Animator>();
        Host.Add<PanelEndTutorial>(tutorial.PanelEnd);
        tutorial.PanelEnd.SetActive(false);
        // TapScreen shares the tutorial's camera and Viseur and writes its points to the
        // InGameMenu score text, so both scripts act on the same view and crosshair.
        TapScreen tap = env.AddComponent<TapScreen>();
        tap.MainCamera = tutorial.MainCamera;
        tap.Viseur = tutorial.Viseur;
        tap.uiPoints = inGameMenu.txtScore;

        // Eleven targets at one spot straight ahead; the first shows, each hit shows the next.
        TargetScript targets = Host.Make<TargetScript>("Targets");
        targets.TargetPopUpOneByOneAfterHit = true;
        // All eleven boards share one spot, 20 units along z at the camera's height of 2, so each
        // board appears in the same place in front of the camera.
        for (int i = 0; i < 11; i++)
            Target("Target" + i, targets.transform, new Vector3(0, 2, 20));
    }

    // A target board: 1 wide, 1 high, thin, facing the camera, hit through its mesh collider.
    public static GameObject Target(string name, Transform parent, Vector3 position, string tag = "Target")
    {
        GameObject target = Host.Make(name, parent);
        target.tag = tag;
        target.AddComponent<MeshCollider>();
        target.transform.position = position;
        target.transform.localScale = new Vector3(1, 1, 0.1f);
        return target;
    }

    /// <summary>
    /// The prefab names match what scripts pass to Resources.Load, as FreeMoveScript does with
    /// "PanelLvlEnd".
    /// </summary>
    public static void RegisterPrefabs()
    {
        Host.RegisterPrefab("PanelLvl2", go =>
        {
            go.AddComponent<RectTransform>();
            go.tag = "MenuPanelLVL";
            Host.Add<PanelLvlScript>(go);
        });
        Host.RegisterPrefab("PanelMoreSoon", go =>
        {
            go.AddComponent<RectTransform>();
            Host.Add<PanelMoreSoonScript>(go);
        });
        Host.RegisterPrefab("txtCombo", go =>
        {
            go.AddComponent<Text>();
            go.AddComponent<Text3DEffect>();
        });
        Host.RegisterPrefab("hitInfo3d", go =>
        {
            go.AddComponent<faceTheCamera>();
            Host.Add<MultColor>(Host.Make("Popup", go.transform, true));
        });
        // Since C# 5, a foreach variable is new on each pass, so each lambda keeps its own board
        // name and tags its object with it: Target, TargetGold or TargetCrossed.
        foreach (string board in new[] { "Target", "TargetGold", "TargetCrossed" })
            Host.RegisterPrefab(board, go =>
            {
                go.tag = board;
                go.AddComponent<MeshCollider>();
            });
        Host.RegisterPrefab("PanelLvlEnd", go =>
        {
            go.AddComponent<RectTransform>();
            Host.Add<PanelEndLvl>(go);
        });
    }
}
