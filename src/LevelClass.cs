/*
 * Keeps the list of shooting levels, loads their scenes and syncs their scores and ranks with the
 * App42 scoreboard. LevelClass fills its Level list from colon-separated text, either fetched over
 * HTTP in Awake or passed in as a string. It finds levels by number or by names of the form "lvl"
 * plus number. Starting a level checks unlock and gem rules, then loads the scene asynchronously
 * and exposes the load's progress. After a better online score is saved, SaveScoreCallBack asks
 * for the user's ranking, and WorldRankCallBack writes the returned rank, score and id into the
 * matching Level and refreshes the menu panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Net;
using System.IO;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using GameAnalyticsSDK;

/// <summary>
/// Handles the ranking reply; the game name picks the level to update, so only names of the form
/// "lvl" plus number change anything.
/// </summary>
public class WorldRankCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Game game = (Game)response;

        App42Log.Console("gameName is " + game.GetName());
        for(int userCount = 0;userCount < game.GetScoreList().Count; userCount++)
        {
            App42Log.Console("userName is : " + game.GetScoreList()[userCount].GetUserName());
            App42Log.Console("rank is : " + game.GetScoreList()[userCount].GetRank());
            App42Log.Console("score is : " + game.GetScoreList()[userCount].GetValue());
            App42Log.Console("scoreId is : " + game.GetScoreList()[userCount].GetScoreId());
            // The rank arrives as a string and is parsed, and the cast truncates the score value
            // to int; a non-numeric rank makes int.Parse throw.
            Singleton<GameRoot>.Instance.LVL.updateWorldRankScoreAndScoreIDFor(game.GetName(), int.Parse(game.GetScoreList()[userCount].GetRank()), (int) game.GetScoreList()[userCount].GetValue(), game.GetScoreList()[userCount].GetScoreId());
            break; // only need the first one because asking for topscore.
        }

        // Runs even when the score list is empty, so the panels refresh whether or not a level
        // changed.
        GameObject Canvas = GameObject.Find("Canvas");
        if (Canvas != null)
        {
            Canvas.GetComponentInChildren<MenuScript>().UpdateLVLPanelsData();
        }
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}


public class LevelClass : MonoBehaviour {

    public List<Level> LevelList;

    public ScoreBoardService scoreBoardService;

    /// <summary>
    /// Holds the most recent scene load started by loadLevelNB or backToMenu; it stays null until
    /// the first load.
    /// </summary>
    AsyncOperation asyncOp;


    /// <summary>
    /// LoadLevelList runs synchronously here, so Awake waits for the HTTP response before it
    /// finishes.
    /// </summary>
    void Awake()
    {
        LevelList = new List<Level>();
        scoreBoardService = App42API.BuildScoreBoardService();
        LoadLevelList();
        asyncOp = null;
    }

    public float getAsyncProgress()
    {
        if (asyncOp != null)
        {
            // Unity reports progress from 0 to 1, so 0.45 becomes 45.
            return asyncOp.progress * 100f;
        }
        return 0;
    }

    public void SwitchedToOffline()
    {
        foreach (Level lvl in LevelList)
            lvl.resetData();
    }

    /// <summary>
    /// Sends one world-rank request and one friends-rank request for each level.
    /// </summary>
    public void SwitchedToOnline()
    {
        foreach (Level lvl in LevelList)
        {
            lvl.RetrieveWorldRankAndScore();
            lvl.RetrieveFriendsRank();
        }


    }

    public void UpdateLevelsFriendsRankingLists()
    {
        foreach (Level lvl in LevelList)
        {
            lvl.UpdateFriendsRankList();
        }
    }

    /// <summary>
    /// Returns 0 when no level has that number.
    /// </summary>
    public int getMyRankInFriendsForLVL(int lvl)
    {
        foreach (Level level in LevelList)
        {
            if (level.lvlNB == lvl)
            {
                return level.getMyRankAmongFriends();
            }
        }
        return 0;
    }

    void LoadLevelList()
    {
        WebRequest request = WebRequest.Create("http://levels.example/grslvls2.html");
        request.Method = "GET";
        using (WebResponse response = request.GetResponse())
        using (Stream stream = response.GetResponseStream())
        using (StreamReader sr = new StreamReader(stream))
        {

            // The list is replaced only when the status is OK; otherwise it stays as Awake left
            // it, empty.
            HttpStatusCode statusCode = ((HttpWebResponse)response).StatusCode;
            string contents = sr.ReadToEnd();
            if (statusCode == HttpStatusCode.OK)
            {
                if (LevelList == null)
                {
                    LevelList = new List<Level>();
                }
                LevelList.Clear();
                string[] levelsdata = contents.Split('\n');

                foreach (string strip in levelsdata)
                {
                    // Each line must be three integers separated by colons, such as "2:500:0";
                    // lines with another field count, including a trailing blank line, are
                    // skipped, and a non-integer field makes int.Parse throw.
                    string[] data = strip.Split(':');

                    if (data.Length == 3)
                    {
                        LevelList.Add(new Level(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2])));
                    }
                }
            }


        }
    }

    /// <summary>
    /// Uses the same parsing as LoadLevelList, but on text already in memory, and replaces the
    /// current list.
    /// </summary>
    public void LoadLocalLevelList(string contents)
    {
        if (LevelList == null)
        {
            LevelList = new List<Level>();
        }
        LevelList.Clear();
        string[] levelsdata = contents.Split('\n');

        foreach (string strip in levelsdata)
        {
            string[] data = strip.Split(':');

            if (data.Length == 3)
            {
                LevelList.Add(new Level(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2])));
            }
        }
    }

    public void updateWorldRankScoreAndScoreIDFor(string levelname, int worldrank, int score, string scoreID)
    {
        // Only names like "lvl2" reach the lookup; "GoldRushShooter" or plain "lvl" are ignored,
        // and the first level whose number matches takes the values.
        if (levelname.Length > 3)
        {
            if (levelname.Substring(0, 3) == "lvl")
            {
                foreach (Level lvl in LevelList)
                {
                    if (levelname == "lvl" + lvl.lvlNB)
                    {
                        lvl.setWorldRankScoreAndScoreID(worldrank, score, scoreID);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the active scene to a label; level 4 is ClayTraining and level 3 is theMine, the same
    /// numbers loadLevelNB uses.
    /// </summary>
    public string GetLoadedLevelNameForDisplay()
    {
        if (SceneManager.GetActiveScene().name == "theRange")
        {
            return "Lvl 0";
        }
        else if (SceneManager.GetActiveScene().name == "theHill")
        {
            return "Lvl 1";
        }
        else if (SceneManager.GetActiveScene().name == "theField")
        {
            return "Lvl 2";
        }
        else if (SceneManager.GetActiveScene().name == "ClayTraining")
        {
            return "Lvl 4";
        }
        else if (SceneManager.GetActiveScene().name == "theMine")
        {
            return "lvl 3";
        }

        return "Lvl ?";
    }

    /// <summary>
    /// Gives the scoreboard name for the active scene in the "lvl" plus number form that the
    /// lookups match; an unknown scene gets a name without that prefix, which those lookups ignore.
    /// </summary>
    public string GetLoadedLevelNameForApp42()
    {
        if (SceneManager.GetActiveScene().name == "theRange")
        {
            return "lvl0";
        }
        else if (SceneManager.GetActiveScene().name == "theHill")
        {
            return "lvl1";
        }
        else if (SceneManager.GetActiveScene().name == "theField")
        {
            return "lvl2";
        }
        else if (SceneManager.GetActiveScene().name == "ClayTraining")
        {
            return "lvl4";
        }
        else if (SceneManager.GetActiveScene().name == "theMine")
        {
            return "lvl3";
        }

        return "GoldRushShooter";
    }

    public void loadLevelNB(int lvlnb)
    {
        // -3 opens the tutorial without any gem, unlock or play-count handling.
        if (lvlnb == -3)
        {
            asyncOp = SceneManager.LoadSceneAsync("tutorial");
            GameObject Canvas = GameObject.Find("Canvas");
            if (Canvas != null)
            {
                Canvas.GetComponentInChildren<MenuScript>().LoadingLevelMode();
            }
        }
        else if (Singleton<GameRoot>.Instance.GT.nbGem > 0 || lvlnb == 94 || Singleton<GameRoot>.Instance.NoInternet)
        {
            bool ok = false;
            // A locked level, or a number with no scene, leaves ok false, so nothing loads and no
            // gem is spent.
            if (lvlnb != 94 && levelUnlockedStatus(lvlnb))
            {
                if (lvlnb == 0)
                {
                    asyncOp = SceneManager.LoadSceneAsync("theRange");
                    ok = true;
                }
                else if (lvlnb == 1)
                {
                    asyncOp = SceneManager.LoadSceneAsync("theHill");
                    ok = true;
                }
                else if (lvlnb == 2)
                {
                    asyncOp = SceneManager.LoadSceneAsync("theField");
                    ok = true;
                }
                else if (lvlnb == 4)
                {
                    asyncOp = SceneManager.LoadSceneAsync("ClayTraining");
                    ok = true;
                }
                else if (lvlnb == 3)
                {
                    asyncOp = SceneManager.LoadSceneAsync("theMine");
                    ok = true;
                }
            }
            else if (lvlnb == 94)
            {
                asyncOp = SceneManager.LoadSceneAsync("theDev");
                ok = true;
            }
            // Only a load that started counts a game, resets the score and spends a gem; scene 94
            // skips the count and the gem.
            if (ok)
            {
                if (lvlnb != 94)
                {
                    PlayerPrefs.SetInt("nbgames",PlayerPrefs.GetInt("nbgames") + 1);
                }
                Singleton<GameRoot>.Instance.score = 0;
                if (lvlnb != 94)
                {
                    Singleton<GameRoot>.Instance.GT.useOneGem();
                }

                GameObject Canvas = GameObject.Find("Canvas");
                if (Canvas != null)
                {
                    Canvas.GetComponentInChildren<MenuScript>().LoadingLevelMode();
                }
                if (lvlnb != 94)
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "lvl" + lvlnb);
                }
                else
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "theDevScene");
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 for an unknown number.
    /// </summary>
    public int getUnlockValue(int lvlNb)
    {
        foreach (Level lvl in LevelList)
        {
            if (lvl.lvlNB == lvlNb)
            {
                return lvl.unlockWith;
            }
        }
        return 0;
    }

    /// <summary>
    /// Level 0 is always open. Any other level opens when the previous level's score is strictly
    /// above this level's unlockWith: unlockWith 500 opens with a score of 501 but not with 500.
    /// The loop stops at the target level, so the previous level's score is read only if that level
    /// comes earlier in the list; otherwise it stays 0.
    /// </summary>
    public bool levelUnlockedStatus(int lvlnb)
    {
        if (lvlnb == 0)
        {
            return true;
        }
        int lvlunlocknb = 0;
        int previouslvlscore = 0;
        foreach (Level lvl in LevelList)
        {
            if (lvl.lvlNB == lvlnb - 1)
            {
                previouslvlscore = lvl.Score;
            }
            else
            {
                if (lvl.lvlNB == lvlnb)
                {
                    lvlunlocknb = lvl.unlockWith;
                    break;
                }
            }
        }

        if(lvlunlocknb < previouslvlscore)
        {
            return true;
        }
        return false;
    }

    public void backToMenuWithScore(int score, string levelName)
    {
        string userName = Singleton<GameRoot>.Instance.USR.getUserUID();
        App42Log.SetDebug(true);

        // Offline play saves nothing and sends no completion event, but the menu still loads
        // below.
        if (Singleton<GameRoot>.Instance.USR.isOnline())
        {
            if (levelName.Length > 3)
            {
                if (levelName.Substring(0, 3) == "lvl")
                {
                    foreach (Level lvl in LevelList)
                    {
                        if (levelName == "lvl" + lvl.lvlNB)
                        {
                            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "lvl" + lvl.lvlNB,score);
                            // Only a new best is stored locally, sent to the scoreboard and used
                            // to refresh the friends lists; the save's callback then fetches the
                            // world rank.
                            if (lvl.Score < score)
                            {
                                lvl.updateMyScoreAfterLevelEnd(score);
                                scoreBoardService.SaveUserScore(levelName, userName, score, new SaveScoreCallBack());
                                UpdateLevelsFriendsRankingLists();
                            }
                            break;
                        }
                    }
                }
            }
        }

        backToMenu();
    }

    public void backToMenu()
    {
        asyncOp = SceneManager.LoadSceneAsync("Menu");
    }
}

/// <summary>
/// Runs after a successful save: it requests the user's ranking for the saved game, which
/// WorldRankCallBack then applies, and saves the user JSON.
/// </summary>
public class SaveScoreCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Game game = (Game)response;
        Singleton<GameRoot>.Instance.LVL.scoreBoardService.GetUserRanking(game.GetName(), Singleton<GameRoot>.Instance.USR.usr.userName, new WorldRankCallBack());
        Singleton<GameRoot>.Instance.USR.SaveUserJSon(false);
    }

    public void OnException(System.Exception e)
    {
    }
}
