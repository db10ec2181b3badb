using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row of a level's friend ranking. isMe marks the local player.
/// </summary>
public class LevelFriendRank
{
	public string name;
	public int score;
	public bool isMe;
	public LevelFriendRank(string pname, int pscore, bool pisMe)

	{
		name = pname;
		score = pscore;
		isMe = pisMe;
	}	
}

public class Level 
{
	//Numero du level (Important)
	public int lvlNB;

	//LevelType comme TypeWagon
	// level 1 = recolt wood
	// level 2 = hurdles / saloon / felling
    // level 3 = digging / target shooting (gyroscope)
	// level 4 = destroy castle / destroy wall				
	public int lvlType;
	
	//combien il faut de level color terminé pour débloquer ce Level
	public int unlockWith;


	//Rank in the World 
	//Retrieved from the leaderboard
	//0 means unset/ground-zero
	public int WorldRank;
	//Rank among my friends
	//0 means unset/ground-zero
	public int FriendsRank;
	//A summary of all objectives that i achieved
	public int Score;

	public string ScoreID;
	
	//List of scores for this level for my friends (and me)
	public List<LevelFriendRank> FriendsRanksList;

	//Constructeur
	public Level(int tlvlNB, int tlvlType, int tunlockWith)
	{
		lvlNB = tlvlNB;
		lvlType = tlvlType;
		unlockWith = tunlockWith;
		
		// Cached values are read from PlayerPrefs by level number. A missing key yields 0, meaning
		// unset.
		WorldRank = PlayerPrefs.GetInt("wrldrnk"+lvlNB);
		FriendsRank = PlayerPrefs.GetInt("frndrnk"+lvlNB);
		Score = PlayerPrefs.GetInt("BestScoreAt"+lvlNB);

		ScoreID = string.Empty;
		FriendsRanksList = new List<LevelFriendRank>();
	}
	

	//Get my rank among friends (sort of copying from the class LvlManager)
	public int getMyRankAmongFriends()
	{
		// Zero-based position. 0 is also returned when the player is absent, which looks the same
		// as first place.
		int pos = 0;
		foreach(LevelFriendRank lvlrnk in FriendsRanksList)
		{

			if(lvlrnk.isMe)
			{
				return pos;
			}
			pos++;
		}
		return 0;
	}

	//Mise a jour score après la fin d'un level
	public void updateMyScoreAfterLevelEnd(int nscore)
	{
		// Stores nscore whether or not it beats the saved best.
		Score = nscore;

		PlayerPrefs.SetInt("BestScoreAt"+lvlNB, nscore);

		foreach(LevelFriendRank lvlrnk in FriendsRanksList)
		{
			if(lvlrnk.isMe)
			{
				lvlrnk.score = nscore;
				break;
			}
		}
	}

	//update classment avec mes amis, quand je revien sur les niveaux
	//alors que le dernier lvl fini n'a pas encore eté envoyé au serveur
	public void UpdateFriendsRankList()
	{
		// The list is rebuilt from scratch from friends plus the player's saved best, sorted by
		// score, highest first. List.Sort gives no fixed order for ties.
		FriendsRanksList.Clear();
		foreach(Friend F in Singleton<GameRoot>.Instance.USR.Friends)
		{
			FriendsRanksList.Add (  new LevelFriendRank(F.nickname, F.ScoreForLvl(lvlNB), false)  );
		}
		FriendsRanksList.Add (  new LevelFriendRank(Singleton<GameRoot>.Instance.USR.getUserNickName(), PlayerPrefs.GetInt("BestScoreAt"+lvlNB), true)  );
		FriendsRanksList.Sort(delegate(LevelFriendRank s1, LevelFriendRank s2) { return s2.score.CompareTo(s1.score); });
		
		// Open level panels reload so they show the new ranking.
		GameObject[] menuLvlPanels = GameObject.FindGameObjectsWithTag("MenuPanelLVL");
		foreach(GameObject menuLvlPanel in menuLvlPanels)
			menuLvlPanel.GetComponent<PanelLvlScript>().reload();

	}

	//Set Data retrieved from the World leaderboard
	public void setWorldRankScoreAndScoreID(int WrldRnk, int Scr, string ScrId)
	{
		WorldRank = WrldRnk;
		Score = Scr;
		ScoreID = ScrId;
		
		PlayerPrefs.SetInt("wrldrnk"+lvlNB, WrldRnk);
		// The leaderboard score replaces the local best, in memory and in PlayerPrefs.
		PlayerPrefs.SetInt("BestScoreAt"+lvlNB, Scr);
	}

	//Set Data retrieved from the Friends leaderboard
	public void setFriendsRank(int FrndRnk)
	{
		FriendsRank = FrndRnk;

		PlayerPrefs.SetInt("frndrnk"+lvlNB, FrndRnk);
	}
	
	//Retrieve World Rank and Score for this Level
	public void RetrieveWorldRankAndScore()
	{
		// When offline nothing is requested, and the cached ranks stay as they are.
		if(Singleton<GameRoot>.Instance.USR.isOnline())
		{
			Singleton<GameRoot>.Instance.LVL.scoreBoardService.GetUserRanking("lvl"+lvlNB, Singleton<GameRoot>.Instance.USR.usr.userName, new WorldRankCallBack());
		}
	}
	
	public void RetrieveFriendsRank()
	{
	}

	//Remise à 0 des "communs"
	public void resetData()
	{
		// Clears memory only. The PlayerPrefs values remain and are reloaded by the next Level
		// built for this number.
		WorldRank = 0;
		FriendsRank = 0;
		Score = 0;
		ScoreID = string.Empty;
	}

}
