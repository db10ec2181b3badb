/*
 * Runs the game's central object: on Awake it picks a text language from the system language,
 * probes connectivity, starts App42 and GameAnalytics, and attaches GemTimer, UserData,
 * LevelClass, Gyro and SOUND to its own GameObject so other code reaches them through
 * GameRoot.Instance. Start then sends the player to the tutorial scene until CompletedTutorial is
 * set, otherwise to Menu. Pause and resume hand off to GemTimer to save and restore the gem
 * countdown, and resume also reads Branch link parameters to add a friend from an invite. Rewarded
 * ads, outbound links, invite sharing and putting a pistol in a rig's right hand are public
 * actions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using com.shephertz.app42.paas.sdk.csharp;
using System.Net;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class GameRoot : Singleton<GameRoot>{
	#region private bool
	/// <summary>
	/// True once the Menu scene is active or has been requested; Start reads it to decide whether a
	/// scene load is needed.
	/// </summary>
	private bool loadedSceneMenu;
	private bool isLeaving;
    public bool loadedUserData;
    #endregion
    #region public float
    public float CanvasHeight;
	public float CanvasWidth;
    #endregion
    #region public UnityEngine.Canvas
    public Canvas canvas;
	#endregion
	#region private bool
	/// <summary>
	/// Gates the per-frame gem countdown in Update; initialize sets it to false.
	/// </summary>
	private bool GInitialized = false;
	#endregion
    #region public integer
    public int lastLVLplayed;
	public int score;
	#endregion
    #region private bool
    /// <summary>
    /// Set as the last step of initialize, so pause and resume events before that point never touch
    /// GT.
    /// </summary>
    private bool GRinitialized;
	#endregion
    #region Scripts
    public GemTimer GT;
	public LevelClass LVL;
	public TextLanguage TLN;
	public UserData USR;
	public Gyro GYRO;
	public SOUND SND;
    #endregion
    public bool gamePaused;
	public GameObject GameAnalyticsObject;
	/// <summary>
	/// Counts down by Time.deltaTime in Update while hasGunInRightHand is true, with no lower bound
	/// there.
	/// </summary>
	public float FireStance;
	public bool hasGunInRightHand;

	#region Internet
	public bool NoInternet;
    #endregion

    #region Joystick
    public float JoystickH = 0;
	public float JoystickV = 0;
    #endregion

    #region branch.io
    private static Branch.BranchCallbackWithUrl cj;
    #endregion
    protected GameRoot() { }
    public void Include(){ }
    private static float prev_time = 0;
    #region Check for Internet
    /// <summary>
    /// Returns true when the request throws and false when it opens; the result is stored
    /// straight into NoInternet.
    /// </summary>
    public bool NoInternetConnection()
	{
		try
		{
			using (var client = new WebClient())
			{
				// Only whether the stream opens matters; nothing is read, and the call blocks
				// until the server answers or fails.
				using (var stream = client.OpenRead("http://api.shephertz.com/css/style.css"))
				{
					return false;
				}
			}
		}
		catch
		{
			return true;
		}
	}
	#endregion
	#region initialize
	private void initialize(){
		gameObject.AddComponent<TextLanguage>();
		TLN = gameObject.GetComponent<TextLanguage> ();
        
        // Any of the three Chinese system languages maps to CN, French to FR, and every other
        // language falls back to US.
        if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            TLN.setCurrentLn("CN");
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            TLN.setCurrentLn("FR");
        }
        else
        {
            TLN.setCurrentLn("US");
        }
        lastLVLplayed = -1;
        score = 0;
		isLeaving = false;
		loadedSceneMenu = false;
		GInitialized = false;
        gamePaused = false;
		NoInternet = true;
		NoInternet = NoInternetConnection();
		GameAnalyticsObject = Instantiate (Resources.Load ("GameAnalytics")) as GameObject;

        JoystickH = 0;
        JoystickV = 0;
		#region AppWarpWRP
        App42API.Initialize("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
        #endregion

        // AddComponent on an active object runs each component's Awake at once, so GemTimer's
        // Awake, including its server time request, finishes before LevelClass is added.
        USR = gameObject.AddComponent<UserData>();
        GT = gameObject.AddComponent<GemTimer>();
        LVL = gameObject.AddComponent<LevelClass>();
        GYRO = gameObject.AddComponent<Gyro>();
        SND = gameObject.AddComponent<SOUND>();

        USR.StartUserInit();

        // Records that the game started directly in Menu, so Start does not load it again.
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            loadedSceneMenu = true;
        }
        CanvasHeight = 0;
        CanvasWidth = 0;
        FireStance = 0;
        hasGunInRightHand = false;

        if (PlayerPrefs.GetString("userName") == string.Empty)
        {
            PlayerPrefs.SetString("userName", "no-name");
        }
        // A missing key reads as 0, so the first launch stores 1 and each later launch adds one: a
        // stored 2 becomes 3.
        if (PlayerPrefs.GetInt("nbLaunch") == 0)
        {
            PlayerPrefs.SetInt("nbLaunch", 1);
        }
        else
        {
            PlayerPrefs.SetInt("nbLaunch", PlayerPrefs.GetInt("nbLaunch") + 1);
        }
        loadedUserData = false;
		GRinitialized = true;
	}
	#endregion
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (GRinitialized)
            {
                GT.CameBackInApp();

                // Branch is re-initialised on resume only after more than five seconds of unscaled
                // time since startup.
                if (Time.unscaledTime > 5)
                {
                    InitBranchIo();
                }
            }
        }
        else
        {
            // Going to the background saves the gem countdown through GT.LeavingApp.
            if (GRinitialized)
                GT.LeavingApp();
        }
    }

    void Awake () {
		initialize ();
	}

	/// <summary>
	/// A CompletedTutorial value below 1, including a missing key, always leads to the tutorial;
	/// otherwise a non-Menu start scene is replaced by Menu and a Menu start is left as is.
	/// </summary>
	public void Start () {
		if (!loadedSceneMenu)
        {
            if (PlayerPrefs.GetInt("CompletedTutorial") < 1)
                SceneManager.LoadScene("tutorial");
            else
                SceneManager.LoadScene("Menu");
			loadedSceneMenu = true;
		}
        else
        {
            if (PlayerPrefs.GetInt("CompletedTutorial") < 1)
                SceneManager.LoadScene("tutorial");
        }
    }


    public void watchAdForGems()
    {
        GameAnalytics.NewDesignEvent("WatchAd:From_" + SceneManager.GetActiveScene().name);
        // The counter rises before ShowRewardedAd checks readiness, so it counts requests even
        // when no ad is shown.
        PlayerPrefs.SetInt("nbads", PlayerPrefs.GetInt("nbads") + 1);
        ShowRewardedAd();
    }
    public void WatchedAdForGem()
    {
        // Adding the whole GC.GEMS_LIMIT and clamping means any non-negative balance ends exactly
        // at the cap: from 3 gems, 3 plus the limit is cut back to the limit.
        GT.AddGemWithLimitAndSave(GC.GEMS_LIMIT);
    }
    public void OnApplicationQuit()
    {
        // isLeaving makes the save run at most once even if quit is signalled again.
        if (this != null && !isLeaving)
        {
            USR.SaveUserJSon(false);
            isLeaving = true;
        }
    }

    void Update() {
		if (this != null && GInitialized) {
			// The game time since prev_time was last set goes to GT, which turns whole seconds
			// into countdown ticks; prev_time is static, so it is shared across instances.
			float curTime = Time.time - prev_time;
			prev_time = Time.time;
			GT.updateGCurTime (curTime);
		}
        if (this != null && hasGunInRightHand)
        {
            FireStance -= Time.deltaTime;
        }
	}
    #region Ad
    public void ShowRewardedAd()
    {
        // When no rewarded video is ready nothing happens and HandleShowResult is never called.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view grants gems; skipped and failed views are just logged.
            case ShowResult.Finished:
                GameAnalytics.NewDesignEvent("WatchedAd:Finished");
                WatchedAdForGem();
                break;
            case ShowResult.Skipped:
                GameAnalytics.NewDesignEvent("WatchedAd:Skipped");
                break;
            case ShowResult.Failed:
                GameAnalytics.NewDesignEvent("WatchedAd:Failed");
                break;
        }
    }
    #endregion
    #region OpenURL
    public void OpenMyTwitterProfileInApp()
    {
        GameAnalytics.NewDesignEvent("OpenTwitter:MyAccount:From_" + SceneManager.GetActiveScene().name);
        Application.OpenURL("twitter:///user?screen_name=sample_game_author");
    }
    public void OpenRateApp()
    {
        GameAnalytics.NewDesignEvent("RateApp:From_" + SceneManager.GetActiveScene().name);
        Application.OpenURL("market://details?id=YOUR_ID");
    }
    #endregion
    public void AttachColtToArmature(GameObject Armature)
    {
        // The hand is found by a fixed bone path; if it is absent nothing changes, including
        // hasGunInRightHand.
        Transform HandRight = Armature.transform.Find("TorseBottom/Torse/ShoulderRight/ArmRight/HandRight");
        if (HandRight != null)
        {
            // GetComponentsInChildren also returns the hand's own Transform and all deeper
            // descendants, so the name check spares the hand and any descendant with the same
            // name. Destroy takes effect at the end of the frame.
            foreach (Transform T in HandRight.GetComponentsInChildren<Transform>())
            {
                if(T.gameObject.name != HandRight.gameObject.name)
                {
                    Destroy(T.gameObject);
                }
            }
            GameObject Colt1894 = Instantiate(Resources.Load("colt1894")) as GameObject;
            Colt1894.transform.parent = HandRight;
            Colt1894.transform.position = HandRight.position;
            Colt1894.transform.rotation = HandRight.rotation;
            // This identity value is overwritten on the next line; the final local rotation,
            // position and scale place the prefab relative to the hand bone.
            Colt1894.transform.localRotation = Quaternion.identity;
            Colt1894.transform.localRotation = Quaternion.Euler(new Vector3(10.66f, 188.68f, 180.86f));
            Colt1894.transform.localPosition = new Vector3(-4.88f, -2.9f, 1.12f);
            Colt1894.transform.localScale = new Vector3(0.13f, 0.13f, 0.13f);
            // Setting this starts the FireStance countdown in Update; clearing it in
            // RemoveObjectFromRightHandOnArmature stops it.
            hasGunInRightHand = true;
        }
    }

    public void RemoveObjectFromRightHandOnArmature(GameObject Armature)
    {
        Transform HandRight = Armature.transform.Find("TorseBottom/Torse/ShoulderRight/ArmRight/HandRight");
        if (HandRight != null)
        {
            foreach (Transform T in HandRight.GetComponentsInChildren<Transform>())
            {
                if (T.gameObject.name != HandRight.gameObject.name)
                {
                    Destroy(T.gameObject);
                }
            }
            hasGunInRightHand = false;
        }
    }
    public void ShareAddFriendLink()
    {
        if (USR.usr != null)
        {
            GameAnalytics.NewDesignEvent("ShareLink:From_" + SceneManager.GetActiveScene().name);
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("$canonical_identifier", Instance.USR.getUserUID());
            data.Add("$content_type", "Invitation");
            data.Add("$exp_date", 0);
            data.Add("message", Instance.TLN.getTextFor(TextLN_Index.TX_IAMUNBEATABLE) + " !");

            data.Add("$og_title",
                Instance.TLN.getTextFor(TextLN_Index.TX_PLAYWITH) + " " + Instance.USR.getUserNickName());
            data.Add("$og_description",
                Instance.TLN.getTextFor(TextLN_Index.TX_BEATMYSCOREIFYOUCAN) + " !");
            data.Add("$og_image_url",
                "http://game-site.example/grs/GRS.png");
            // UNN and InvK are the keys CallbackWithParams reads back on the receiving device to
            // add the sender as a friend.
            data.Add("UNN", string.Empty + Instance.USR.getUserNickName());
            data.Add("InvK", string.Empty + Instance.USR.getInviteKey());

            List<string> tags = new List<string>();
            // The result callback is empty, so the generated URL and any error are discarded.
            Branch.shareLink(data, tags,
                Instance.TLN.getTextFor(TextLN_Index.TX_IAMUNBEATABLE) + " !", "feature1", "1", string.Empty,
                (url, error) =>
                {
                });
        }
    }
    
    #region branch.io managing
    public void checkBranchIO()
    {
        InitBranchIo();
    }
    public void InitBranchIo()
    {
        // initSession is called both from checkBranchIO and on resume; each delivery of session
        // parameters goes to CallbackWithParams.
        Branch.initSession((parameters, error) =>
        {
            CallbackWithParams(parameters, error);
        });
    }
    void CallbackWithParams(Dictionary<string, object> parameters, string error)
    {
        // Nothing happens on an error or an empty parameter set.
        if (error == null)
        {
            if (parameters.Count > 0)
            {
                string invitekey = string.Empty;
                string nickname = string.Empty;
                foreach (string key in parameters.Keys)
                {
                    object tmp;
                    parameters.TryGetValue(key, out tmp);
                    if (key == "InvK")
                    {
                        invitekey = tmp.ToString();
                    }
                    else if (key == "UNN")
                    {
                        nickname = tmp.ToString();
                    }
                }
                // A friend is added only when an invite key arrived; the nickname may still be
                // empty.
                if (invitekey != string.Empty)
                {
                    Instance.USR.AddFriendWithInviteKey(invitekey, nickname);
                }
            }
        }
    }
    #endregion
}
