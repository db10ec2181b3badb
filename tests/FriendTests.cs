/*
 * Checks friendships between two players' cloud records. It covers adding a friend by nickname,
 * and an invite link opened offline that is kept until the next online launch. It also checks the
 * order in which a friend's list gets the new id. Player writes both a back-end user and a record.
 * Because StoredUser also stores the device sign-in, the last player created is the one on the
 * device until SignIn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendTests : GameTest
{
    /// <summary>
    /// friends and scores are pasted raw into JSON arrays, so callers pass items already quoted,
    /// such as "0:500".
    /// </summary>
    private static void Player(string uid, string nickname, string inviteKey, string scores, string friends = "")
    {
        StoredUser(uid);
        SaveRecord("{\"uid\":\"" + uid + "\",\"nickname\":\"" + nickname + "\",\"friends\":[" + friends + "],\"inviteKey\":\"" + inviteKey + "\",\"Scores\":[" + scores + "]}");
    }

    [Fact]
    public void AFriendAddedByNameIsRankedOnTheLevelPanelAndBothAreEachOthersFriends()
    {
        Player("rider", "Rider", "rid1214", "\"0:500\"");
        Player("walker", "Walker", "wal1214", "");
        SignIn("walker");
        Menu.ShowAddFriend();
        AddFriendPanelScript panel = Menu.AddFriendPanel.GetComponent<AddFriendPanelScript>();
        // The link field shows the player's own invite key.
        Assert.Equal("wal1214", panel.ifLink.text);
        panel.ifMail.text = "Rider";
        panel.clickAddFriend();
        // Six frames of 0.5 s give the chained requests time to answer.
        Host.Frames(6, 0.5f);

        Assert.Equal("Rider", Root.USR.Friends.Single().nickname);
        Assert.Contains("\"friends\": [\"rider\"]", Record("walker"));
        Assert.Contains("\"friends\": [\"walker\"]", Record("rider"));
        Menu.BackFromAddFriend();
        Host.Frames(2, 0.5f);
        PanelLvlScript level0 = GameObject.FindGameObjectsWithTag("MenuPanelLVL").Select(p => p.GetComponent<PanelLvlScript>()).First(p => p.TxtLvlNb.text == "LVL 0");
        // The level panel ranks the friends and the player together by score, highest first.
        Assert.Equal("#1:Rider (500)", level0.TxtFriendRankA.text);
        Assert.Equal("#2:Walker (0)", level0.TxtFriendRankB.text);
    }

    [Fact]
    public void AnInviteLinkOpenedOfflineIsQueuedAndAcceptedOnTheNextSignIn()
    {
        Player("walker", "Walker", "wal1214", "");
        SignIn("walker");
        Root.ShareAddFriendLink();
        // The link is the third space-separated word of the share log line.
        string link = Debug.lines.Last(l => l.StartsWith("Branch: shared ")).Split(' ')[2];

        Host.Quit();
        // Wipes the device so that the second launch belongs to another player.
        PlayerPrefs.DeleteAll();
        Player("rider", "Rider", "rid1214", "");
        Offline();
        Host.OpenedFromLink = link;
        Host.Load("Menu");
        Root.checkBranchIO();
        // While offline, the inviter's key is only queued in the preferences.
        Assert.Equal("wal1214", PlayerPrefs.GetString("frndInvKey1"));

        Host.Quit();
        Online();
        Host.Load("Menu");
        Host.Frames(6);
        Assert.Equal("Walker", Root.USR.Friends.Single().nickname);
        Assert.Contains("\"friends\": [\"rider\"]", Record("walker"));
        // Once the invite is accepted, the queue count returns to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("frndtoaddcnt"));
    }

    [Fact]
    public void ThePlayersIdIsSplicedAheadOfAFriendsExistingFriends()
    {
        Player("rider", "Rider", "rid1214", "", "\"drifter\"");
        Player("walker", "Walker", "wal1214", "");
        SignIn("walker");
        Root.USR.getFriendUIDWithEmail("rider@gmail.com");
        Host.Frames(4);
        // The new id goes first, ahead of the friend already listed.
        Assert.Contains("\"friends\": [\"walker\", \"drifter\"]", Record("rider"));
    }
}
