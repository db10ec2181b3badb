/*
 * Holds plain data records: a friend's profile with a list of per-level scores, and an IAPTicket
 * with a date string and a float amount. Friend searches its score list linearly by level.
 * AddScoreForLevel updates an existing entry or appends a new one, and ScoreForLvl reads it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendScore
{
	public int lvl;
	public int score;

	public FriendScore(int flvl, int fscore)
	{
		lvl = flvl;
		score = fscore;
	}
}

public class Friend {

	public string uid;
	public string nickname;
	public string pic_url;
	public string gender;
	/// <summary>
	/// AddScoreForLevel keeps at most one entry per level, so the first match found by either loop
	/// is the only one.
	/// </summary>
	public List <FriendScore> Scores;

	public Friend(string friend_uid, string friend_nickname, string friend_pic_url, string friend_gender) {
		uid = friend_uid;
		nickname = friend_nickname;
		pic_url = friend_pic_url;
		gender = friend_gender;
		Scores = new List<FriendScore>();
	}

	public void AddScoreForLevel(int lvl, int score)
	{
		bool found = false;

		foreach (FriendScore f in Scores)
		{
			if (f.lvl == lvl)
			{
				found = true;
				// Replaces the stored score even when the new one is lower; no best-score
				// comparison is made.
				f.score = score;
				break;
			}
		}
		if (!found)
		{
			FriendScore fs = new FriendScore (lvl, score);
			Scores.Add(fs);

		}
	}
	/// <summary>
	/// Returns 0 for a level with no entry, so a saved score of 0 and no score look the same.
	/// </summary>
	public int ScoreForLvl(int lvl)
	{
		foreach (FriendScore f in Scores)
		{
			if (f.lvl == lvl)
			{
				return f.score ;
			}
		}
		return 0;
	}
}


public class IAPTicket {
	
	public string date;
	public float amount;
	
	public IAPTicket(string IAPdate, float IAPamount) {
		date = IAPdate;
        amount = IAPamount;
	}
}
