/*
 * Handles the dev scene's menu buttons and its nine pop-up panels. Pausing and resuming set
 * GameRoot.gamePaused and Time.timeScale together. Each Show method calls PanelAlreadyOpen, which
 * first hides all nine panels, before activating its own. PlayAs swaps the player avatar for a
 * prefab chosen by which unlock or play-as panel is active, or by the name saved under
 * GC.PLAYER_AVATAR. After each level load, the avatar is rebuilt, play resumes and the western
 * music restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameAnalyticsSDK;

public class devMenuScript : MonoBehaviour {

    public Button BtnCalibrate;
    /// <summary>
    /// HideAllPanels closes every one of these panels. PlayAs reads the three unlock panels and
    /// PanelPlayAs to pick an avatar.
    /// </summary>
    public GameObject PanelTwitter,PanelCoffee,PanelDevDam,PanelRate,PanelBackHome,PanelUnlockWithScore,PanelUnlockWithGames,PanelUnlockWithFriends,PanelPlayAs;
    public Text txtScore;

    /// <summary>
    /// The order matters: the avatar is rebuilt first, then time resumes, then the music is
    /// swapped.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        PlayAs();
        ClickPlay();
        Singleton<GameRoot>.Instance.SND.StopAllMusic();
        Singleton<GameRoot>.Instance.SND.PlayTheWildWest();
    }

    public void ClickPlay()
    {
        // Both flags move together. WagonTypeScene checks gamePaused, while a timeScale of 0 stops
        // FixedUpdate and zeroes Time.deltaTime.
        Singleton<GameRoot>.Instance.gamePaused = false;
        Time.timeScale = 1;
    }

    public void ClickPause()
    {
        Singleton<GameRoot>.Instance.gamePaused = true;
        Time.timeScale = 0;
    }

    public void ClickRecalibrate()
    {
        Singleton<GameRoot>.Instance.GYRO.ReCalibrate();
    }

    public void ClickFollowMeTwitter()
    {
        Singleton<GameRoot>.Instance.OpenMyTwitterProfileInApp();
    }

    public void ClickWatchAnAd()
    {
        Singleton<GameRoot>.Instance.watchAdForGems();
        HidePanelCoffee();
    }

    public void ClickRateApp()
    {
        Singleton<GameRoot>.Instance.OpenRateApp();
        HidePanelRate();
    }

    public void ClickBackHome()
    {
        // Reports theDevScene as a completed progression to GameAnalytics before leaving for the
        // menu.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "theDevScene");
        Singleton<GameRoot>.Instance.LVL.backToMenu();
        HidePanelBackHome();
    }

    /// <summary>
    /// Every Show method calls this, and because it closes all nine panels first, opening any panel
    /// replaces whichever one was showing.
    /// </summary>
    bool PanelAlreadyOpen()
    {
        //hide every panel before checking whether one is still open
        HideAllPanels();

        if (PanelBackHome.activeInHierarchy || PanelCoffee.activeInHierarchy || PanelDevDam.activeInHierarchy || PanelRate.activeInHierarchy || PanelTwitter.activeInHierarchy ||PanelUnlockWithScore.activeInHierarchy||PanelUnlockWithGames.activeInHierarchy || PanelUnlockWithFriends.activeInHierarchy|| PanelPlayAs.activeInHierarchy )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The unlock panel hide methods are named after their avatars: DaBilz for the score panel, Sam
    /// for games and WWhite for friends.
    /// </summary>
    void HideAllPanels()
    {
        HidePanelBackHome();
        HidePanelCoffee();
        HidePanelDevDam();
        HidePanelRate();
        HidePanelTwitter();
        HideUnlockDaBilz();
        HideUnlockSam();
        HideUnlockWWhite();
        HidePlayAsPanel();
    }

    public void ShowPanelTwitter()
    {
        if (!PanelAlreadyOpen())
        {
            PanelTwitter.gameObject.SetActive(true);
        }
    }
    public void HidePanelTwitter()
    {
        PanelTwitter.gameObject.SetActive(false);
    }

    public void ShowPanelCoffee()
    {
        if (!PanelAlreadyOpen())
        {
            PanelCoffee.gameObject.SetActive(true);
        }
    }
    public void HidePanelCoffee()
    {
        PanelCoffee.gameObject.SetActive(false);
    }

    public void ShowPanelDevDam()
    {
        if (!PanelAlreadyOpen())
        {
            PanelDevDam.gameObject.SetActive(true);
        }
    }
    public void HidePanelDevDam()
    {
        PanelDevDam.gameObject.SetActive(false);
    }

    public void ShowPanelRate()
    {
        if (!PanelAlreadyOpen())
        {
            PanelRate.gameObject.SetActive(true);
        }
    }
    public void HidePanelRate()
    {
        PanelRate.gameObject.SetActive(false);
    }

    public void ShowPanelBackHome()
    {
        if (!PanelAlreadyOpen())
        {
            PanelBackHome.gameObject.SetActive(true);
        }
    }
    public void HidePanelBackHome()
    {
        PanelBackHome.gameObject.SetActive(false);
    }

    public void ShowUnlockDaBilz()
    {
        if (!PanelAlreadyOpen())
        {
            PanelUnlockWithScore.gameObject.SetActive(true);
        }
    }
    public void HideUnlockDaBilz()
    {
        PanelUnlockWithScore.gameObject.SetActive(false);
    }

    public void ShowUnlockSam()
    {
        if (!PanelAlreadyOpen())
        {
            PanelUnlockWithGames.gameObject.SetActive(true);
        }
    }
    public void HideUnlockSam()
    {
        PanelUnlockWithGames.gameObject.SetActive(false);
    }

    public void ShowUnlockWWhite()
    {
        if (!PanelAlreadyOpen())
        {
            PanelUnlockWithFriends.gameObject.SetActive(true);
        }
    }
    public void HideUnlockWWhite()
    {
        PanelUnlockWithFriends.gameObject.SetActive(false);
    }

    public void ShowPlayAsPanel(GameObject sklIn)
    {
        if (!PanelAlreadyOpen())
        {
            PanelPlayAs.gameObject.SetActive(true);
            // The panel is activated before RefreshContent receives sklIn. PlayAs later reads the
            // AvatarName that this script holds.
            PanelPlayAs.gameObject.GetComponent<PlayWithPanelScript>().RefreshContent(sklIn);
        }
    }
    public void HidePlayAsPanel()
    {
        PanelPlayAs.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks the score, games and friends unlock panels and then PanelPlayAs, in that order, so
    /// the first active one decides. When none is active, the saved PlayerPrefs name is used.
    /// </summary>
    public void PlayAs() {
        
        string srcText=string.Empty;
        GameObject newPlr = null;

        if (PanelUnlockWithScore.activeInHierarchy) //DaBilz
        {
            GameAnalytics.NewDesignEvent("SwitchAvatar:DaBilz");
            srcText = "DaBilzAvatar";

        }
        else if (PanelUnlockWithGames.activeInHierarchy) //Sam
        {
            GameAnalytics.NewDesignEvent("SwitchAvatar:Sam");
            srcText = "SamAvatar";
        }
        else if (PanelUnlockWithFriends.activeInHierarchy) //WWhite
        {
            GameAnalytics.NewDesignEvent("SwitchAvatar:WWhite");
            srcText = "WWhiteAvatar";
        }
        else if (PanelPlayAs.activeInHierarchy) //selected
        {
            srcText = PanelPlayAs.GetComponent<PlayWithPanelScript>().AvatarName;
            // For PanelPlayAs, the analytics event name is built from the same resource name that
            // is loaded below.
            GameAnalytics.NewDesignEvent("SwitchAvatar:"+srcText);
        }
        else
        {
            srcText = PlayerPrefs.GetString(GC.PLAYER_AVATAR);
        }

        // A missing preference comes back as an empty string and is treated like default; both
        // load CowboyAvatar.
        if (srcText == null || srcText == string.Empty || srcText == "default") {
            srcText = "CowboyAvatar";
        }

        // srcText must name a prefab in a Resources folder.
        newPlr = (GameObject)Instantiate(Resources.Load(srcText));

        if (newPlr != null)
        {
            theDevScript dScript = GameObject.Find("GEnv").GetComponent<theDevScript>();

            if (dScript != null)
            {
                // The new avatar copies the support object's pose and scale, then becomes
                // theDevScript.CameraSupport, which theDevScript.Update aims the camera around.
                // The old object is destroyed afterwards.
                GameObject plrCamSupport = dScript.CameraSupport;
                newPlr.transform.rotation = plrCamSupport.transform.rotation;
                newPlr.transform.localRotation = plrCamSupport.transform.localRotation;
                newPlr.transform.position = plrCamSupport.transform.position;
                newPlr.transform.localPosition = plrCamSupport.transform.localPosition;
                newPlr.transform.localScale = plrCamSupport.transform.localScale;
                dScript.CameraSupport = newPlr;

                GameObject.Destroy(plrCamSupport);
                // The name is saved only after the swap succeeds, so the next fallback restores
                // the same avatar.
                PlayerPrefs.SetString(GC.PLAYER_AVATAR, srcText);
            }
        }
        // lanceDeathscript and targetCapsuleTrigger match colliders against the name PlayerAvatar.
        newPlr.name = "PlayerAvatar";
    }
}
