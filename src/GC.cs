/*
 * Compile-time string keys and integer limits shared across the game. Being const, each value is
 * copied into its callers when they compile. The class sits in the global namespace, so the name
 * GC resolves to it ahead of System.GC, even in files with using System such as devMenuScript.
 */
using UnityEngine;

internal static class GC
{
    #region global_const
    public const string G_IDLE_LASTGEM = "GIdleLastGem";
    public const string G_IDLE_LEFT = "GIdleLeft";
    public const string G_IDLE_NBGEM = "GIdleNBGem";
    public const string G_LAST_YEAR = "GLastYear";
    public const string G_LAST_MONTH = "GLastMonth";
    public const string G_LAST_DAY = "GLastDay";
    public const string G_LAST_HOUR = "GLastHour";
    public const string G_LAST_MIN = "GLastMin";
    public const string G_LAST_SEC = "GLastSec";
    public const string G_LEFT_MIN = "GLeftMin";
    public const string G_LEFT_SEC = "GLeftSec";
    public const string G_CUR_YEAR = "GCurYear";
    public const string G_CUR_MONTH = "GCurMonth";
    public const string G_CUR_DAY = "GCurDay";
    public const string G_CUR_HOUR = "GCurHour";
    public const string G_CUR_MIN = "GCurMin";
    public const string G_CUR_SEC = "GCurSec";

    public const string G_NBGEM = "GNbGem";
    public const string PLAYER_UID = "User_UID";
    public const string PLAYER_PASS = "User_Pass";
    public const string PLAYER_NICKNAME = "User_NickName";
    public const string PLAYER_GENDER = "User_Gender";
    public const string PLAYER_INVITEKEY = "User_InviteKey";
    public const string PLAYER_EMAIL = "User_Email";

    /// <summary>
    /// These limits are only declared here; their effect depends entirely on how callers apply
    /// them.
    /// </summary>
    public const int GEMS_LIMIT = 5;
    public const int GEMS_GEN_MIN=10;
    public const int GEMS_GEN_SEC=0;


    public const string DBNAME = "GRS";
    public const string USERDETAILS = "COL_USR_DTL";

    public const string WORLDRANKLVL = "wrldrnk";
    public const string BESTSCORELVL = "BestScoreAt";
    public const string FRIENDRANKLVL = "frndrnk";
    public const string FRIENDSCOUNT = "frndcount";
    public const string FriendsToAddCount = "frndtoaddcnt";
    public const string FriendToAddInviteKey = "frndInvKey";

    public const string NBGAMES = "nbgames";
    public const string NBADS = "nbads";
    /// <summary>
    /// This is the PlayerPrefs key that devMenuScript.PlayAs reads and writes for the avatar prefab
    /// name. Renaming it leaves earlier saves unread, so play falls back to CowboyAvatar.
    /// </summary>
    public const string PLAYER_AVATAR = "plr_av";


    #endregion
}
