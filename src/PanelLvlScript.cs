/*
 * Drives one level card in the level menu: setLvlNb picks the card's level, loads its small
 * picture and calls loadData, which reads the unlock state from the level manager and fills in
 * best score, world rank and friends rank, or the unlock condition when locked. Ranks and best
 * scores come from player prefs keyed by level number, so reload simply re-reads them.
 * UpdateFriendRankDisplay, fed elapsed time by its caller, scrolls a four-row window over the
 * level's friend ranking one step per second, back and forth. The start button forwards to the
 * Canvas menu script.
 */
using Net.UnityCoder.Examples;
using App42Examples.GameScene;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class PanelLvlScript : MonoBehaviour
{
    public Text TxtLvlNb, TxtWorlRank, TxtFriendsRank;

    public Text TxtBestScore;

    public Image ImgLvlImg;

    public Text TxtFriendRankA, TxtFriendRankB, TxtFriendRankC, TxtFriendRankD;

    public Image ImgLock;

    public bool isLocked;

    public Button BtnStart;

    private float oneSec;

    private bool goingDown;

    /// <summary>
    /// idx is the first friend shown in the four-row window; goingDown tells whether the window is
    /// moving toward the end of the list.
    /// </summary>
    private int idx;
    private int lvlNb;

	void Awake() {
        oneSec = 0;
        // -1 means no level set yet; UpdateFriendRankDisplay skips its work until setLvlNb gives a
        // level.
        lvlNb = -1;

        goingDown = true;
        idx = 0;

        isLocked = true;
	}

    public void ClickStartButton()
    {
        //try to make loading menu panel appear
        GameObject aCanvas = GameObject.Find("Canvas");
        // Does nothing if no object named Canvas exists or it has no MenuScript.
        if (aCanvas != null)
        {
            MenuScript aMenuScript = aCanvas.GetComponent<MenuScript>();
            if(aMenuScript != null)
            {
                aMenuScript.ClickStartBtn();
            }
        }

    }

    public void setLvlNb(int nb)
    {
        lvlNb = nb;
        if(lvlNb == 0)
        {
            isLocked = false;
        }
        // Loads from a Resources folder, e.g. nb 3 loads "lvl/lvl3small".
        ImgLvlImg.sprite = Resources.Load < Sprite >("lvl/lvl" + nb + "small");
        
        loadData();
    }

    private void loadData()
    {
		// The unlock status from the level manager decides every branch below, whatever isLocked
		// held before.
		isLocked = !GameRoot.Instance.LVL.levelUnlockedStatus (lvlNb);

        if (isLocked == false)
        {
            TxtLvlNb.text = "LVL " + lvlNb;

            //get local player rank and rank out of number of friends
			if (GameRoot.Instance.USR.isOnline())
            {
                // frndcount is the stored friend count; the player is added on top, so 3 friends
                // give a total of 4, while 0 stays 0.
                int maxfriends = PlayerPrefs.GetInt("frndcount");

                if (maxfriends > 0)
                {
                    maxfriends++; //the client user himself
                }

				int myranking = GameRoot.Instance.LVL.getMyRankInFriendsForLVL(lvlNb);

                // The rank is shifted by one only when there are friends: a returned rank of 1
                // shows as "2 / 4" in the example above, and -1 becomes 0, which shows as "-- /
                // 4".
                if (maxfriends > 0)
                {
                    myranking++; //add one because the list is too short for the client num
                }

                // A stored 0 shows "--", 1, 2 and 3 get their own ordinal suffixes, and values
                // above 3 get the generic one; a negative value matches no branch and leaves the
                // previous text.
                if (PlayerPrefs.GetInt("wrldrnk" + lvlNb) == 0)
                {
                    TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": --";
                }

                else if (PlayerPrefs.GetInt("wrldrnk" + lvlNb) == 1)
                {
					TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": " + PlayerPrefs.GetInt("wrldrnk" + lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_RANKST);
                }

                else if (PlayerPrefs.GetInt("wrldrnk" + lvlNb) == 2)
                {
					TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": " + PlayerPrefs.GetInt("wrldrnk" + lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_RANKND);
                }

                else if (PlayerPrefs.GetInt("wrldrnk" + lvlNb) == 3)
                {
					TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": " + PlayerPrefs.GetInt("wrldrnk" + lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_RANKRD);
                }

                else if (PlayerPrefs.GetInt("wrldrnk" + lvlNb) > 2)
                {
					TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": " + PlayerPrefs.GetInt("wrldrnk" + lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_RANKTH);
                }

                // A rank of 0 shows "--" over the total; with friends the rank is shown out of the
                // total, and with none the total shows "--".
                if (myranking == 0)
                {
					TxtFriendsRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_FRIENDSRANK) + ": -- / " + maxfriends;
                }

                else if (maxfriends > 0)
                {
					TxtFriendsRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_FRIENDSRANK) + ": " + myranking + " / " + maxfriends;
                }

                else
                {
					TxtFriendsRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_FRIENDSRANK) + ": " + myranking + " / --";
                }
            }

            else //is offline
            {
				TxtWorlRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_OFFLINE);
				TxtFriendsRank.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_FRIENDSRANK) + ": " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_OFFLINE);
            }

			TxtBestScore.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_BESTSCORE) + ": " + PlayerPrefs.GetInt("BestScoreAt" + lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_POINTS);

            ImgLock.gameObject.SetActive(false);
            BtnStart.gameObject.SetActive(true);
        }

        else
        {
            // Locked: shows what unlocks the level on the previous one (level 5 names level 4),
            // clears every ranking row and swaps the start button for the lock image.
            TxtLvlNb.text = "LVL " + lvlNb;

			TxtBestScore.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_UNLOCK) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_WITH);
			TxtWorlRank.text = GameRoot.Instance.LVL.getUnlockValue(lvlNb) + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_ATLVL) + " " + (lvlNb - 1);
            TxtFriendsRank.text = string.Empty;

            TxtFriendRankA.text = string.Empty;
            TxtFriendRankB.text = string.Empty;
            TxtFriendRankC.text = string.Empty;
            TxtFriendRankD.text = string.Empty;

            ImgLock.gameObject.SetActive(true);
            BtnStart.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// reload the download of a refreshed bestranks
    /// </summary>
    public void reload()
    {
        loadData();
    }

    /// <summary>
    /// Called from the lower panel to update this level friends rank
    /// </summary>
    /// <param name="elapsed"></param>
    public void UpdateFriendRankDisplay(float elapsed)
    {
        if (isLocked == false)
        {
            //here is used when panel is displayed
            oneSec += elapsed;
            int ranking = 0;

            // Needs a level set and a friends list; the level's entry is found in LevelList by
            // number, and the loop stops after it.
            if (lvlNb > -1 && GameRoot.Instance.USR.Friends != null)
            {
                foreach (Level l in GameRoot.Instance.LVL.LevelList)
                {
                    if (l.lvlNB == lvlNb)
                    {
                        // One step per full second. Going down, idx rises while more than four
                        // entries lie from idx on; at the end a tick flips direction without
                        // moving, and going up mirrors this down to 0. With 6 entries idx runs
                        // 0,1,2,2,1,0,0,1…, and with fewer than five entries it stays 0.
                        if (oneSec >= 1)
                        {
                            if (goingDown)
                            {
                                if (l.FriendsRanksList.Count - 4 - idx > 0)
                                {
                                    idx++;
                                }

                                else
                                {
                                    goingDown = false;
                                }
                            }

                            else
                            {
                                if (idx > 0)
                                {
                                    idx--;
                                }

                                else
                                {
                                    goingDown = true;
                                }
                            }

                            // Drops whole seconds and keeps the remainder, so time past the
                            // boundary carries over to the next step.
                            while (oneSec > 1)
                            {
                                oneSec -= 1f;
                            }
                        }

                        // ranking counts down over the first idx entries, which are skipped, and
                        // the next four fill rows A to D with 1-based ranks, e.g. idx 2 shows
                        // entries 3 to 6 as #3 to #6. Later entries write nothing, and with fewer
                        // than four entries the unused rows keep their previous text.
                        ranking = idx;

                        int rankbody = 0;

                        foreach (LevelFriendRank lfr in l.FriendsRanksList)
                        {
                            if (ranking == 0)
                            {
                                if (rankbody == 0)
                                {
                                    TxtFriendRankA.text = "#" + (idx + rankbody + 1) + ":" + lfr.name + " (" + lfr.score + ")";
                                }

                                else if (rankbody == 1)
                                {
                                    TxtFriendRankB.text = "#" + (idx + rankbody + 1) + ":" + lfr.name + " (" + lfr.score + ")";
                                }

                                else if (rankbody == 2)
                                {
                                    TxtFriendRankC.text = "#" + (idx + rankbody + 1) + ":" + lfr.name + " (" + lfr.score + ")";
                                }

                                else if (rankbody == 3)
                                {
                                    TxtFriendRankD.text = "#" + (idx + rankbody + 1) + ":" + lfr.name + " (" + lfr.score + ")";
                                }

                                rankbody++;
                            }

                            else
                            {
                                ranking--;
                            }
                        }

                        break;
                    }
                }
            }
        }
    }
}
