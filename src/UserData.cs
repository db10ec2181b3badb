/*
 * Keeps the player's account state for a Unity game in step with App42 user and JSON storage
 * services, and mirrors most of it in PlayerPrefs so it survives restarts and offline play.
 * UserData issues asynchronous service requests, and the callback classes above it feed the
 * results back through Singleton<GameRoot>.Instance.USR. The usual path is authenticate, then
 * fetch the player's document by uid, then parse it and request each friend's document. Saves
 * rebuild the whole document as a hand-built JSON string from blocks. Friend invite keys entered
 * while offline are queued in numbered PlayerPrefs slots and replayed one at a time once a user is
 * logged in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.upload;

using SimpleJSON;

/// <summary>
/// Receives the result of a user lookup by email and hands the name and email to UserData; a failed
/// lookup reports two empty strings, which parseFriendUIDandEmail treats as "friend not found".
/// </summary>
public class GetFriendUIDCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        User user = (User)response;
        App42Log.Console("userName is " + user.GetUserName());
        App42Log.Console("emailId is " + user.GetEmail());
        Singleton<GameRoot>.Instance.USR.parseFriendUIDandEmail(user.GetUserName(), user.GetEmail());
    }
    public void OnException(System.Exception e)
    {
        Singleton<GameRoot>.Instance.USR.parseFriendUIDandEmail(string.Empty, string.Empty);
    }
}

/// <summary>
/// Handles the lookup of the logged-in player's own document by uid.
/// </summary>
public class GetObjectIDCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
        bool hasone = false;
        // Only the first document is used: the loop breaks after one pass, so hasone just records
        // whether the list was non-empty.
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            hasone = true;
            App42Log.Console("objectId is " + jsonDocList[i].GetDocId());
            App42Log.Console("jsonDoc is " + jsonDocList[i].GetJsonDoc());
            // The document id is stored before parsing so that later SaveUserJSon calls take the
            // update path instead of inserting a second document.
            Singleton<GameRoot>.Instance.USR.setObjectID(jsonDocList[i].GetDocId());
            Singleton<GameRoot>.Instance.USR.parseJSonData(jsonDocList[i].GetJsonDoc());
            break;
        }

        if (hasone)
            Singleton<GameRoot>.Instance.USR.canUpdateJSonData();
    }

    public void OnException(System.Exception e)
    {
        // Updates are allowed even when the lookup fails, so local progress can still be pushed
        // later.
        Singleton<GameRoot>.Instance.USR.canUpdateJSonData();

        App42Exception ex = (App42Exception)e;
        int appErrorCode = ex.GetAppErrorCode();
        // For app error code 2601 a fresh document is inserted through SaveUserJSon(true), since
        // JSonObjectID is still null at this point.
        if (appErrorCode == 2601)
        {
            Singleton<GameRoot>.Instance.USR.SaveUserJSon(true);
        }
    }
}

/// <summary>
/// Handles a friend document lookup, whether by uid or by invite key; only the first match is
/// parsed and failures are ignored.
/// </summary>
public class GetFriendObjectIDCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            Singleton<GameRoot>.Instance.USR.parseFriendJSonData(jsonDocList[i].GetJsonDoc(), jsonDocList[i].GetDocId());
            break;
        }
    }

    public void OnException(System.Exception e)
    {

    }
}

/// <summary>
/// Completes registration: marks the new user ready, then inserts the first user document and tells
/// the account dialog the name was accepted.
/// </summary>
public class RegisterUserCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        User user = (User)response;
        Singleton<GameRoot>.Instance.WatchedAdForGem();
        // This must run before SaveUserJSon(true), because SaveUserJSon does nothing while usr is
        // null.
        Singleton<GameRoot>.Instance.USR.UserReadyStillInRegProcess(user);
        Singleton<GameRoot>.Instance.USR.SaveUserJSon(true);
        var canv = GameObject.Find("Canvas");
        if (canv != null)
        {
            var ad = canv.GetComponentInChildren<AccountScriptDiag>();
            if (ad != null)
                ad.NameOk();
        }
    }

    public void OnException(System.Exception e)
    {
        App42Exception ex = (App42Exception)e;
        int appErrorCode = ex.GetAppErrorCode();
        // Code 2005 shows the email-already-used message and clears the stored nickname; any other
        // error goes through loginError(false), which clears the stored uid and returns to the
        // login screen.
        if (appErrorCode == 2005)
        {
            var canv = GameObject.Find("Canvas");
            if (canv != null)
            {
                var ad = canv.GetComponentInChildren<AccountScriptDiag>();
                if (ad != null)
                    ad.NameAlreadyTaken(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILALREADYUSED));
            }
            PlayerPrefs.SetString("User_NickName", string.Empty);
        }
        else
            Singleton<GameRoot>.Instance.USR.loginError(false);
    }
}

public class UserData : MonoBehaviour
{
    /// <summary>
    /// The authenticated App42 user; null means not logged in, and several methods (SaveUserJSon,
    /// friend requests) skip their work in that case.
    /// </summary>
    public User usr = null;
    public bool loadedUserData = false;
    public string nickname = null;
    public string gender = null;
    public string inviteKey = null;

    /// <summary>
    /// Last gem timestamp read from the server document, used as a fallback when the game timer has
    /// no server time yet.
    /// </summary>
    private string lastgem = string.Empty;
    private int nbgem = 0;

    /// <summary>
    /// Friends holds the parsed Friend objects with scores, while FriendUIDS holds only uids;
    /// consolidateFriendUIDSList merges the first into the second before each save.
    /// </summary>
    public List<Friend> Friends = null;
    private List<IAPTicket> IAPS = null;
    private List<string> FriendUIDS = null;

    private StorageService storageService = null;
    private UserService userService = null;
    /// <summary>
    /// Storage id of the player's own document; null until GetObjectIDCallBack sets it, and
    /// SaveUserJSon uses it to choose between insert and update.
    /// </summary>
    private string JSonObjectID = null;

    /// <summary>
    /// Holds a requested new password until passUpdateSuccess commits it to PlayerPrefs.
    /// </summary>
    private string tmpNewPass = string.Empty;

    private bool canUpdateJSON = false;

    private bool _isOnline = false;

    private bool _playOffline = false;

    private bool _connecting = false;

    /// <summary>
    /// Resets every field and reloads nickname, gender and invite key from PlayerPrefs; logOut
    /// calls it again after wiping PlayerPrefs, so the fields come back empty.
    /// </summary>
    void Awake()
    {
        usr = null;
        _isOnline = false;
        _connecting = false;
        _playOffline = false;
        canUpdateJSON = false;
        tmpNewPass = string.Empty;
        gender = PlayerPrefs.GetString("User_Gender");
        nickname = PlayerPrefs.GetString("User_NickName");
        inviteKey = PlayerPrefs.GetString("User_InviteKey");
        Friends = new List<Friend>();
        IAPS = new List<IAPTicket>();
        FriendUIDS = new List<string>();
        loadedUserData = false;
        userService = App42API.BuildUserService();
        storageService = App42API.BuildStorageService();

        JSonObjectID = null;
        lastgem = string.Empty;
        nbgem = 0;
    }

    public void StartUserInit()
    {
        AuthenticateUser();
    }

    public bool isOnline()
    {
        return _isOnline;
    }

    public bool isConnecting()
    {
        return _connecting;
    }
    
    public bool isPlayingOffline()
    {
        return _playOffline;
    }

    /// <summary>
    /// Sets the online flags, then lets the menu and the level manager react.
    /// </summary>
    void PlayerIsOnline()
    {
        _isOnline = true;
        _playOffline = false;
        var canv = GameObject.Find("Canvas");

        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
                ms.SwitchedOnline();
        }

        Singleton<GameRoot>.Instance.LVL.SwitchedToOnline();
    }

    /// <summary>
    /// Also blocks JSON updates by clearing canUpdateJSON, which only parseJSonData or
    /// canUpdateJSonData set again.
    /// </summary>
    public void PlayerIsOffline()
    {
        _isOnline = false;
        _playOffline = false;
        canUpdateJSON = false;
        var canv = GameObject.Find("Canvas");
        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
                ms.SwitchedOffline();
        }

        Singleton<GameRoot>.Instance.LVL.SwitchedToOffline();
    }

    public void passUpdateSuccess()
    {
        if (tmpNewPass != string.Empty)
            PlayerPrefs.SetString("User_Pass", tmpNewPass);

        tmpNewPass = string.Empty;
    }

    /// <summary>
    /// Only the password part is acted on: both passwords must be non-empty and the old one must
    /// equal the stored User_Pass, otherwise nothing is sent or saved.
    /// </summary>
    public void UpdateUser(string newPass, string oldPass, string p_nickname, string email, string p_gender)
    {
        bool doSaveAttempt = false;

        if (newPass != string.Empty && oldPass != string.Empty)
        {
            //update password for this user id:
            if (oldPass == PlayerPrefs.GetString("User_Pass"))
            {
                userService.ChangeUserPassword(usr.userName, oldPass, newPass, new ChangePassCallBack());
                tmpNewPass = newPass;
                doSaveAttempt = true;
            }
        }

        if (doSaveAttempt)
        {
            //update json object with new data:
            SaveUserJSon(false);
        }
    }

    /// <summary>
    /// Builds the registration user name by dropping the last 12 characters of the device id and
    /// appending the current timestamp from GT; the device id needs at least 12 characters or
    /// Substring throws.
    /// </summary>
    string getDeviceIdWithDateForLastDigits()
    {
        string devUID = SystemInfo.deviceUniqueIdentifier;

        int len = devUID.Length;
        devUID = devUID.Substring(0, len - 12);
        devUID += Singleton<GameRoot>.Instance.GT.getYMDHMS();
        return devUID;
    }

    /// <summary>
    /// Logs out any current user, then issues an asynchronous create-user request;
    /// RegisterUserCallBack finishes the process.
    /// </summary>
    public void RegisterNewUser(string p_nickname, string p_email, string p_pass, bool isMale, bool isFemale)
    {
        if (usr != null)
        {
            //logout first
            userService.Logout(userService.sessionId, new LogOutCallBack());
            PlayerPrefs.SetString("User_UID", string.Empty);
            usr = null;
        }

        bool mustExitwithBadResult = false;


        //first try to register the user:
        try
        {
            userService.CreateUser(getDeviceIdWithDateForLastDigits(), p_pass, p_email, new RegisterUserCallBack());
        }
        catch (App42Exception)
        {
            // Only an App42Exception thrown synchronously by CreateUser lands here; the dialog
            // shows the invalid-email message and the local data below is left unchanged.
            mustExitwithBadResult = true;
            var canv = GameObject.Find("Canvas");
            if (canv != null)
            {
                var ad = canv.GetComponentInChildren<AccountScriptDiag>();
                if (ad != null)
                    ad.NameAlreadyTaken(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_MAILINVALID));
            }
        }

        if (mustExitwithBadResult == true)
            return;



        //update default data for User:
        //set default value for user
        PlayerPrefs.SetString("User_NickName", p_nickname);
        // Nickname and gender are set after the request is issued; the success callback's
        // SaveUserJSon(true) reads these fields into the first document.
        nickname = p_nickname;
        // If neither flag is set, gender keeps its previous value.
        if (isMale)
        {
            PlayerPrefs.SetString("User_Gender", "Male");
            gender = "Male";
        }
        else if (isFemale)
        {
            PlayerPrefs.SetString("User_Gender", "Female");
            gender = "Female";
        }

        PlayerPrefs.SetString("User_Email", p_email);
        PlayerPrefs.SetString("User_Pass", p_pass);
    }

    /// <summary>
    /// Email login: clears the current user and stored uid, tags the shared user service with an
    /// emailAuth header, and stores the credentials before the answer arrives.
    /// </summary>
    public void AuthenticateUserWithEmail(string p_email, string p_pass)
    {
        PlayerPrefs.SetString("User_UID", string.Empty);
        usr = null;

        Dictionary<string, string> otherMetaHeaders = new Dictionary<string, string>();
        otherMetaHeaders.Add("emailAuth", "true");
        userService.SetOtherMetaHeaders(otherMetaHeaders);
        userService.Authenticate(p_email, p_pass, new AuthenticateUserCallBack());
        PlayerPrefs.SetString("User_Email", p_email);
        PlayerPrefs.SetString("User_Pass", p_pass);
        _connecting = true;
    }

    /// <summary>
    /// Startup login from stored credentials; does nothing if a user is already set.
    /// </summary>
    public void AuthenticateUser()
    {
        if (usr == null)
        {
            //try to load one from Player Prefs: UID & PASS + try to connect/update data
            string p_uid = PlayerPrefs.GetString("User_UID");
            string p_pass = PlayerPrefs.GetString("User_Pass");

            // With no stored uid or no connection, loginError decides the fallback: true keeps the
            // stored uid and plays offline, false shows the login screen.
            if (p_uid == string.Empty || (Singleton<GameRoot>.Instance.NoInternet == true))
            {
                if (Singleton<GameRoot>.Instance.NoInternet == true)
                    loginError(true);
                else
                    loginError(false);
            }
            else
            {
                userService.Authenticate(p_uid, p_pass, new AuthenticateUserCallBack());
                _connecting = true;
            }
        }
    }

    public string getUserNickName()
    {
        return PlayerPrefs.GetString("User_NickName");
    }

    /// <summary>
    /// Used during registration: like UserReady but it does not fetch the document (none exists
    /// yet), does not touch the menu and does not replay queued friends.
    /// </summary>
    public void UserReadyStillInRegProcess(User user)
    {
        usr = user;

        _connecting = false;
        PlayerPrefs.SetString("User_UID", user.GetUserName());

        loadedUserData = true;

        PlayerIsOnline();
    }

    /// <summary>
    /// For a returning user the stored document is fetched; afterwards the menu switches, online
    /// mode starts and the first queued friend invite is replayed.
    /// </summary>
    public void UserReady(User user, bool justRegistered)
    {
        usr = user;

        _connecting = false;
        PlayerPrefs.SetString("User_UID", user.GetUserName());

        loadedUserData = true;

        if (!justRegistered)
            GetJSonObjectIDandData();

        //update data in menu
        var canv = GameObject.Find("Canvas");
        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
            {
                ms.SwitchToMenu();
            }
        }

        PlayerIsOnline();


        addNextFriendFromToAddList();
    }

    /// <summary>
    /// Falls back to the stored uid when no user is logged in, so lookups can still use the last
    /// known id.
    /// </summary>
    public string getUserUID()
    {
        if (usr != null)
            return usr.userName;

        return PlayerPrefs.GetString("User_UID");
    }

    private static string jsonEscape(string s)
    {
        if (s == null)
            return string.Empty;
        var sb = new System.Text.StringBuilder(s.Length);
        foreach (char c in s)
        {
            switch (c)
            {
                case '\\': sb.Append("\\\\"); break;
                case '"': sb.Append("\\\""); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Each getJSONBLOCK_ method returns one "key":value pair; SaveUserJSon joins them with commas
    /// inside braces.
    /// </summary>
    string getJSONBLOCK_UID()
    {
        if (usr != null)
            return "\"uid\":\"" + jsonEscape(usr.userName) + "\"";

        return PlayerPrefs.GetString("User_UID");
    }

    string getJSONBLOCK_NICKNAME()
    {
        return "\"nickname\":\"" + jsonEscape(nickname) + "\"";
    }

    string getJSONBLOCK_GENDER()
    {
        return "\"gender\":\"" + jsonEscape(gender) + "\"";
    }

    /// <summary>
    /// Consolidates first so friends known only from Friends are saved too; two uids a and b give
    /// "friends":["a", "b"].
    /// </summary>
    string getJSONBLOCK_FRIENDS()
    {
        consolidateFriendUIDSList();
        string jsonres = "\"friends\":[";
        int j = 0;
        foreach (var c in FriendUIDS)
        {
            if (j > 0)
                jsonres += ", ";
            jsonres += "\"" + jsonEscape(c) + "\"";
            j++;
        }
        jsonres += "]";
        return jsonres;
    }

    string getJSONBLOCK_INVITEKEY()
    {
        // Creates a missing invite key from the first three characters of the user name plus
        // GT.getMDMS(), which needs a logged-in user with a name of at least three characters.
        if (inviteKey == string.Empty && Singleton<GameRoot>.Instance.GT.Gready == true)
        {
            inviteKey = usr.userName.Substring(0, 3) + Singleton<GameRoot>.Instance.GT.getMDMS();
        }

        return "\"inviteKey\":\"" + jsonEscape(inviteKey) + "\"";
    }

    string getJSONBLOCK_IAPS()
    {
        string jsonres = "\"IAP\":[";
        int j = 0;
        foreach (var c in IAPS)
        {
            if (j > 0)
                jsonres += ", ";
            // Each ticket becomes a two-element array of date and amount with two decimals, e.g.
            // amount 4.5 gives ["date",4.50].
            jsonres += "[\"" + jsonEscape(c.date) + "\"," + c.amount.ToString("F2") + "]";
            j++;
        }
        jsonres += "]";
        return jsonres;
    }

    string getJSONBLOCK_NBGEMS()
    {
        return "\"nbGems\":" + Singleton<GameRoot>.Instance.GT.nbGem;
    }

    /// <summary>
    /// Prefers the current server-based time when the game timer is ready, then the last value
    /// loaded from the server, then a fixed literal.
    /// </summary>
    string getJSONBLOCK_GEMLAST()
    {
        string br =  Singleton<GameRoot>.Instance.GT.getNowTimeBasedOnServer();
        if (Singleton<GameRoot>.Instance.GT.Gready == true && br != string.Empty)
            return "\"lastgem\":\"" + jsonEscape(br) + "\"";
        else if (lastgem != string.Empty)
            return "\"lastgem\":\"" + jsonEscape(lastgem) + "\"";

        return "\"lastgem\":\"" + "2016:01:06:00:00:00" + "\"";
    }

    string getJSONBLOCK_GEMLEFT()
    {
        // While gems are below GC.GEMS_LIMIT the remaining generation time is saved; otherwise a
        // full period is written, e.g. "30:00" if GC.GEMS_GEN_MIN were 30.
        if (Singleton<GameRoot>.Instance.GT.Gready == true && Singleton<GameRoot>.Instance.GT.nbGem < GC.GEMS_LIMIT )
            return "\"leftgem\":\"" + jsonEscape(Singleton<GameRoot>.Instance.GT.getLeftTimeString()) + "\"";

        return "\"leftgem\":\"" + GC.GEMS_GEN_MIN + ":00\"";
    }

    string getJSONBLOCK_SCORES()
    {
        string jsonres = "\"Scores\":[";
        int j = 0;
        foreach (var lvl in Singleton<GameRoot>.Instance.LVL.LevelList)
        {
            // Only levels with a ScoreID are written, each as a "level:score" string such as
            // "3:1200"; readers split on ':' and expect exactly two parts.
            if (lvl.ScoreID != string.Empty)
            {
                if (j > 0)
                    jsonres += ", ";
                jsonres += "\"" + lvl.lvlNB + ":" + lvl.Score + "\"";
                j++;
            }
        }
        jsonres += "]";
        return jsonres;
    }


    string getJSONBLOCK_NBGAMES()
    {
        return "\"nbGames\":" + PlayerPrefs.GetInt("nbgames");
    }

    string getJSONBLOCK_NBADS()
    {
        return "\"nbAds\":" + PlayerPrefs.GetInt("nbads");
    }

    string getJSONBLOCK_AVATARID()
    {
        return "\"Avatar\":\"" + jsonEscape(PlayerPrefs.GetString("plr_av")) + "\"";
    }

    /// <summary>
    /// Writes the full player document to collection COL_USR_DTL; does nothing without a logged-in
    /// user, and without a known document id unless createJson is true.
    /// </summary>
    public void SaveUserJSon(bool createJson)
    {
        if (usr != null)
        {
            if (JSonObjectID != null || createJson == true)
            {
                string DB_NAME = "GRS";
                string COLLECTION_NAME = "COL_USR_DTL";

                string myJson = "{" + getJSONBLOCK_UID() + ","
                    + getJSONBLOCK_NICKNAME() + ","
                    + getJSONBLOCK_GENDER() + ","
                    + getJSONBLOCK_FRIENDS() + ","
                    + getJSONBLOCK_INVITEKEY() + ","
                    + getJSONBLOCK_IAPS() + ","
                    + getJSONBLOCK_NBGEMS() + ","
                    + getJSONBLOCK_GEMLAST() + ","
                    + getJSONBLOCK_GEMLEFT() + ","
                    + getJSONBLOCK_SCORES() + ","
                    + getJSONBLOCK_NBGAMES() + ","
                    + getJSONBLOCK_NBADS() + ","
                    + getJSONBLOCK_AVATARID() + "}";

                // Insert only when no document id is known and creation was requested; every other
                // case updates the document whose uid key matches the user name.
                if (JSonObjectID == null && createJson == true)
                {
                    storageService.InsertJSONDocument(DB_NAME, COLLECTION_NAME, myJson, new SaveUserJSonCallBack());
                }
                else
                {
                    storageService.UpdateDocumentByKeyValue(DB_NAME, COLLECTION_NAME, "uid", usr.userName, myJson, new SaveUserJSonCallBack());
                }
            }
        }
    }

    /// <summary>
    /// Starts the asynchronous fetch of the player's own document; GetObjectIDCallBack then calls
    /// setObjectID and parseJSonData.
    /// </summary>
    public void GetJSonObjectIDandData()
    {
        string DB_NAME = "GRS";
        string COLLECTION_NAME = "COL_USR_DTL";

        if ((getUserUID()).Length > 0)
            storageService.FindDocumentByKeyValue(DB_NAME, COLLECTION_NAME, "uid", getUserUID(), new GetObjectIDCallBack());
    }

    public void setObjectID(string objId)
    {
        JSonObjectID = objId;
    }

    /// <summary>
    /// Applies the server document over the local state: profile fields and counters go to
    /// PlayerPrefs and fields, gem timing goes to GT, and friend uids are merged with their
    /// documents requested.
    /// </summary>
    public void parseJSonData(string data)
    {
        var canv = GameObject.Find("Canvas");
        var N = JSON.Parse(data);

        //parse string from Json:
        string localUID = N["uid"].Value;
        string localNickname = N["nickname"].Value;
        string localGender = N["gender"].Value;
        var localFriends = N["friends"].AsArray;
        string localinviteKey = N["inviteKey"].Value;
        var localIAPS = N["IAP"].AsArray;
        int localnbGem = N["nbGems"].AsInt;
        string localgemlast = N["lastgem"].Value;
        string localgemleft = N["leftgem"].Value;
        int localnbgames = N["nbGames"].AsInt;
        int localnbads = N["nbAds"].AsInt;
        string topImageID = N["Avatar"].Value;


        // A document without leftgem gets a full generation period, matching what
        // getJSONBLOCK_GEMLEFT writes by default.
        if (localgemleft == string.Empty)
            localgemleft = string.Empty + GC.GEMS_GEN_MIN + ":00";

        var localScores = N["Scores"].AsArray;



        PlayerPrefs.SetString("User_NickName", localNickname);
        nickname = localNickname;
        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
            {
                ms.UpdateUserNickName();
            }
        }

        PlayerPrefs.SetString("User_InviteKey", localinviteKey);
        inviteKey = localinviteKey;

        PlayerPrefs.SetString("User_Gender", localGender);
        gender = localGender;

        // An absent or empty avatar is stored as "default".
        if (topImageID == string.Empty || topImageID == null)
            topImageID = "default";

        PlayerPrefs.SetString("plr_av", topImageID);

        PlayerPrefs.SetInt("nbgames", localnbgames);
        PlayerPrefs.SetInt("nbads", localnbads);

        lastgem = localgemlast;
        nbgem = localnbGem;


        Singleton<GameRoot>.Instance.GT.setGvarsLastLeftandNBGem(lastgem, localgemleft, nbgem);



        //update friends' data:
        for (int j = 0; j < localFriends.Count; j++)
        {
            var tempFuid = (string)N["friends"][j];
            bool mustAdd = true;

            //remove duplicates
            foreach (var fdata in FriendUIDS)
            {
                if (fdata == tempFuid)
                {
                    mustAdd = false;
                    break;
                }
            }

            if (mustAdd)
            {
                FriendUIDS.Add(tempFuid);
            }

            loadFriendJSON(tempFuid);
        }

        // Stores the merged friend count in PlayerPrefs.
        PlayerPrefs.SetInt("frndcount", Singleton<GameRoot>.Instance.USR.FriendUIDS.Count);







        foreach (string[] i in localIAPS)
        {
            Debug.Log(i[0] + " : " + i[0]);
        }



        for (int j = 0; j < localScores.Count; j++)
        {
            var lsc = (string)N["Scores"][j];
            // Split string on ':'
            string[] messagePieces = lsc.Split(':');
            if (messagePieces.Length == 2)
            {
                int lvl = int.Parse(messagePieces[0]);
                int score = int.Parse(messagePieces[1]);
            }
        }

        // From here on updates are allowed, since the local state now reflects the server
        // document.
        canUpdateJSON = true;
    }

    public void canUpdateJSonData()
    {
        canUpdateJSON = true;
    }

    /// <summary>
    /// Same generation rule as getJSONBLOCK_INVITEKEY, but a newly created key is saved straight
    /// away.
    /// </summary>
    public string getInviteKey()
    {
        if (inviteKey == string.Empty && Singleton<GameRoot>.Instance.GT.Gready == true)
        {
            inviteKey = usr.userName.Substring(0, 3) + Singleton<GameRoot>.Instance.GT.getMDMS();
            SaveUserJSon(false);
        }

        return inviteKey;
    }

    /// <summary>
    /// Handles a failed or impossible login and always ends in the offline state.
    /// </summary>
    public void loginError(bool becauseNotInternet)
    {
        bool neverLogged = false;
        // Checked before the uid is cleared, so the wrong-password message appears only for a
        // player who had logged in before.
        if (PlayerPrefs.GetString("User_UID") == string.Empty)
            neverLogged = true;

        //clear uid:
        _connecting = false;
        // A network failure keeps the stored uid so a later start can retry; any other failure
        // forgets it.
        if (becauseNotInternet == false)
            PlayerPrefs.SetString("User_UID", string.Empty);

        //update data in menu
        var canv = GameObject.Find("Canvas");
        if (becauseNotInternet == false)
        {
            if (canv != null)
            {
                MenuScript ms = canv.GetComponentInChildren<MenuScript>();
                if (ms != null)
                {
                    ms.SwitchToLogin();
                }

                var ld = canv.GetComponentInChildren<AccountScriptDiag>();

                if (ld != null )
                {
                    if (neverLogged == false)
                    ld.WrongPassword(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILPASSWRONG));
                }
            }
            else
            {
                //exception: no canvas but we are preparing registration dialog: drop to play offline:
                PlayOffline();
            }
        }
        else
        {
            PlayOffline();
        }
        PlayerIsOffline();
    }

    //login out
    public void logOut()
    {
        if (usr != null)
        {
            userService.Logout(usr.sessionId, new EmptyCallBack());
        }
        PlayerPrefs.SetString("User_UID", string.Empty);
        PlayerPrefs.DeleteAll();

        Awake();

        //update data in menu
        var canv = GameObject.Find("Canvas");
        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
            {
                ms.SwitchToLogin();
            }
        }

        PlayerIsOffline();
    }

    //Friend managements:
    public void getFriendUIDWithEmail(string femail)
    {
        UserService userService = App42API.BuildUserService();
        userService.GetUserByEmailId(femail, new GetFriendUIDCallBack());
    }

    /// <summary>
    /// When online and logged in, looks up the friend's document by invite key; otherwise queues
    /// the key in the next numbered slot.
    /// </summary>
    public void loadFriendJSONwithInviteKey(string FriendInviteKey)
    {
        if (usr != null && Singleton<GameRoot>.Instance.NoInternet == false)
        {
            Debug.Log("GetJSONObjectID and Data");
            //get JSON of friend with invite key
            string DB_NAME = "GRS";
            string COLLECTION_NAME = "COL_USR_DTL";

            storageService.FindDocumentByKeyValue(DB_NAME, COLLECTION_NAME, "inviteKey", FriendInviteKey, new GetFriendObjectIDCallBack());
        }
        else
        {
            Debug.Log("Store temporary Friend to Add");
            int nbFriendstoAdd = PlayerPrefs.GetInt("frndtoaddcnt");
            // Queued slots are written at count+1, so after one queued key on an empty list slot 1
            // holds it and frndtoaddcnt is 1.
            PlayerPrefs.SetString("frndInvKey" + (nbFriendstoAdd + 1), FriendInviteKey);
            PlayerPrefs.SetInt("frndtoaddcnt", (nbFriendstoAdd + 1));
        }
    }

    /// <summary>
    /// Rewrites the queue without the given key, packing the remaining keys into slots starting at
    /// 0, then replays the next one.
    /// </summary>
    private void removeFriendFromToAddListWithInvKey(string FriendinvKey)
    {
        //regenerate friend to add list minus FriendinvKey

        List<string> tempFriends = new List<string>();
        int nbFriends = PlayerPrefs.GetInt("frndtoaddcnt");

        // Slots 0 through count are scanned because queued keys start at slot 1 while rewritten
        // lists start at slot 0. Example: slots 1=A and 2=B, removing A writes slot 0=B, deletes
        // slots 1 and 2, and sets the count to 1.
        for (int i = 0; i <= nbFriends; i++)
        {
            string tempFInv = PlayerPrefs.GetString("frndInvKey" + i);
            if ((tempFInv != string.Empty) && (tempFInv != FriendinvKey))
            {
                tempFriends.Add(tempFInv);
            }
        }

        int j = 0;
        foreach (var fdata in tempFriends)
        {
            PlayerPrefs.SetString("frndInvKey" + j, fdata);
            j++;
        }

        //clear leftover slots of the old list
        for (int k = j; k <= nbFriends; k++)
            PlayerPrefs.DeleteKey("frndInvKey" + k);

        PlayerPrefs.SetInt("frndtoaddcnt", j);

        addNextFriendFromToAddList();
    }

    /// <summary>
    /// Requests only the first non-empty queued key; the rest are reached through the chain
    /// parseFriendJSonData, removeFriendFromToAddListWithInvKey, this method again.
    /// </summary>
    private void addNextFriendFromToAddList()
    {
        if (usr != null && Singleton<GameRoot>.Instance.NoInternet == false)
        {
            //add next friend to add from list of friends to add:
            int nbFriends = PlayerPrefs.GetInt("frndtoaddcnt");

            for (int i = 0; i <= nbFriends; i++)
            {
                string tempFInv = PlayerPrefs.GetString("frndInvKey" + i);
                if (tempFInv != string.Empty)
                {
                    loadFriendJSONwithInviteKey(tempFInv);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds each Friend's uid to FriendUIDS if it is not already there, keeping the list free of
    /// duplicates.
    /// </summary>
    private void consolidateFriendUIDSList()
    {
        //make sure every Friends are in the FriendsUID array
        foreach (var fdata in Friends)
        {
            bool mustAdd = true;

            foreach (var fuid in FriendUIDS)
            {
                if (fuid == fdata.uid)
                {
                    mustAdd = false;
                    break;
                }
            }
            if (mustAdd == true)
            {
                FriendUIDS.Add(fdata.uid);
            }
        }

    }

    /// <summary>
    /// An empty uid means the email lookup failed; a known uid only confirms to the menu, and a new
    /// one is added, its document requested and the player's document saved.
    /// </summary>
    public void parseFriendUIDandEmail(string fuid, string femail)
    {
        var canv = GameObject.Find("Canvas");

        if (fuid.Length > 0)
        {
            //check if fuid is already in my friend list or not:
            bool FriendAlreadyAdded = false;

            foreach (var fdata in FriendUIDS)
            {
                if (fdata == fuid)
                {
                    FriendAlreadyAdded = true;
                    break;
                }
            }

            if (FriendAlreadyAdded == true)
            {
                if (canv != null)
                {
                    MenuScript ms = canv.GetComponentInChildren<MenuScript>();
                    if (ms != null)
                    {
                        ms.FriendAdded();
                    }
                }
            }
            else
            {

                FriendUIDS.Add(fuid);

                PlayerPrefs.SetInt("frndcount", Singleton<GameRoot>.Instance.USR.FriendUIDS.Count);

                //get json for the new friend given added by email:
                loadFriendJSON(fuid);

                if (canv != null)
                {
                    MenuScript ms = canv.GetComponentInChildren<MenuScript>();
                    if (ms != null)
                    {
                        ms.FriendAdded();
                    }
                }

                //save json for you:
                SaveUserJSon(false);
            }
        }
        else
        {
            //Friend uid doesn't exist or is not connected
            if (canv != null)
            {
                MenuScript ms = canv.GetComponentInChildren<MenuScript>();
                if (ms != null)
                {
                    ms.CantAddFriend();
                }
            }
        }
    }

    /// <summary>
    /// Requests a friend's document by uid; GetFriendObjectIDCallBack passes it to
    /// parseFriendJSonData.
    /// </summary>
    public void loadFriendJSON(string fuid)
    {
        //get JSON of friend with document uid
        string DB_NAME = "GRS";
        string COLLECTION_NAME = "COL_USR_DTL";

        storageService.FindDocumentByKeyValue(DB_NAME, COLLECTION_NAME, "uid", fuid, new GetFriendObjectIDCallBack());
    }

    /// <summary>
    /// Merges a friend's document into Friends, refreshes level rankings and, when the player is
    /// not yet in the friend's list, adds the player to it.
    /// </summary>
    public void parseFriendJSonData(string data, string objectUID)
    {
        var N = JSON.Parse(data);

        //parse string from Json:
        string localUID = N["uid"].Value;
        string localNickname = N["nickname"].Value;
        var localScores = N["Scores"].AsArray;
        var localFriends = N["friends"].AsArray;
        string frndInvKey = N["inviteKey"].Value;

        Friend frnd = null;
        bool addtolist = true;

        // An existing Friend with the same uid is reused so repeated loads update one entry
        // instead of adding another.
        foreach (var frd in Friends)
        {
            if (frd.uid == localUID)
            {
                frnd = frd;
                addtolist = false;
                break;
            }
        }

        if (frnd == null)
        {
            frnd = new Friend(localUID, localNickname, string.Empty, string.Empty);
        }

        for (int j = 0; j < localScores.Count; j++)
        {
            var lsc = (string)N["Scores"][j];

            // Split string on ':' 
            string[] messagePieces = lsc.Split(':');
            // Entries that do not split into exactly two parts are skipped; int.Parse throws on
            // non-numeric parts.
            if (messagePieces.Length == 2)
            {
                int lvl = int.Parse(messagePieces[0]);
                int score = int.Parse(messagePieces[1]);
                frnd.AddScoreForLevel(lvl, score);
            }
        }

        if (addtolist)
            Friends.Add(frnd);

        Singleton<GameRoot>.Instance.LVL.UpdateLevelsFriendsRankingLists();



        //add self id to friend collection + update end save friends json doc
        bool amIActuallyFriend = false;
        for (int j = 0; j < localFriends.Count; j++)
        {
            var tempFuid = (string)N["friends"][j];
            // Compares against usr.userName, so a logged-in user is required here.
            if (tempFuid == usr.userName)
            {
                amIActuallyFriend = true;
                break;
            }
        }


        if (amIActuallyFriend == false)
        {
            // Only in this branch is the invite key taken off the pending queue, which also
            // replays the next queued key.
            UpdateFriendJSonDataWithSelfID(data, objectUID);
            //delete Friendinkeitemtoadd since it is handled now
            removeFriendFromToAddListWithInvKey(frndInvKey);
            SaveUserJSon(false);
        }
    }

    /// <summary>
    /// Adds the player's user name as the first entry of the friend's friends array by editing the
    /// raw JSON text, then overwrites the friend's document by its id.
    /// </summary>
    private void UpdateFriendJSonDataWithSelfID(string data, string objectUID)
    {
        string beforestring = string.Empty;
        // beforestring gets the first IndexOf("friends") + 11 characters of the document and
        // afterstring gets the rest; the cut position depends on the exact spacing of the stored
        // text.
        int idab = data.IndexOf("friends");
        idab += 11;
        string afterstring = string.Empty;
        int cnt = 0;
        foreach (var chr in data)
        {
            beforestring += chr;
            cnt++;
            if (cnt == idab)
                break;
        }
        afterstring = data.Substring(cnt, data.Length - cnt);

        // If a quote comes before ']' in the rest, the array already has entries and a comma is
        // needed. Example: rest "x"]} gives "me","x"]}.
        bool hasMoreThanOne = false;
        foreach (char chrb in afterstring)
        {
            if (chrb == '"')
            {
                hasMoreThanOne = true;
                break;
            }
            else if (chrb == ']')
            {
                break;
            }
        }

        string newData = beforestring + "\"" + jsonEscape(usr.userName) + "\"";
        if (hasMoreThanOne == true)
            newData += ",";
        newData += afterstring;

        string DB_NAME = "GRS";
        string COLLECTION_NAME = "COL_USR_DTL";

        storageService.UpdateDocumentByDocId(DB_NAME, COLLECTION_NAME, objectUID, newData, new EmptyCallBack());
    }

    public void AddFriendWithInviteKey(string FriendInviteKey, string FriendNickName)
    {
        loadFriendJSONwithInviteKey(FriendInviteKey);
    }

    /// <summary>
    /// Marks offline play and sets GameRoot's NoInternet flag, which makes later logins go to
    /// loginError and queues friend invites instead of sending them.
    /// </summary>
    public void PlayOffline()
    {
        _playOffline = true;

        Singleton<GameRoot>.Instance.NoInternet = true;

        //update data in menu
        var canv = GameObject.Find("Canvas");
        if (canv != null)
        {
            MenuScript ms = canv.GetComponentInChildren<MenuScript>();
            if (ms != null)
            {
                ms.SwitchToPlayOffline();
            }
        }
    }
}
