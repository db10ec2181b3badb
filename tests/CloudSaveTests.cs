/*
 * Checks the player's cloud record: what the first sign-in writes, and what a later launch reads
 * back from it. It also checks that a spent gem and a finished level reach the record.
 */
using UnityEngine;
using Xunit;

public class CloudSaveTests : GameTest
{
    [Fact]
    public void TheRecordIsWrittenOnFirstSignInReadBackOnTheNextAndUpdatedOnEachChange()
    {
        PlayerPrefs.SetString("User_NickName", "Walker");
        PlayerPrefs.SetInt("GNbGem", 3);
        SignIn("walker");
        string first = Record("walker");
        Assert.Contains("\"uid\": \"walker\"", first);
        Assert.Contains("\"nickname\": \"Walker\"", first);
        Assert.Contains("\"nbGems\": 3", first);

        // Edits the record directly on the back end. It sets a new nickname and 4 gems, and
        // replaces the record's time stamp with the current server time.
        new com.shephertz.app42.paas.sdk.csharp.storage.StorageService().UpdateDocumentByKeyValue("GRS", "COL_USR_DTL", "uid", "walker",
            first.Replace("\"Walker\"", "\"Rider\"").Replace("\"nbGems\": 3", "\"nbGems\": 4").Replace("2016:01:06:00:00:00", ServerTime(0)), new Ignore());
        Host.Frame();
        Host.Quit();
        Host.Load("Menu");
        Host.Frames(4);
        Assert.Equal("Rider", Root.USR.getUserNickName());
        Assert.Equal("Rider", Menu.tUserName.text);
        Assert.Equal(4, Root.GT.nbGem);

        Root.GT.useOneGem();
        Host.Frame();
        // One frame is enough for the spent gem to reach the record.
        Assert.Contains("\"nbGems\": 3", Record("walker"));
    }

    [Fact]
    public void AFirstScoreReachesTheRecordWhenTheGameQuitsRightAfterTheLevel()
    {
        PlayerPrefs.SetInt("GNbGem", 5);
        SaveRecord("{\"uid\":\"walker\",\"friends\":[],\"Scores\":[]}");
        SignIn("walker");
        PlayLevelZeroForTenPoints().BtnMenu();
        Host.Frames(4);
        Assert.Equal("Menu", Scene);
        Host.Quit();
        // The score is written as level and points joined by a colon, here "0:10", even though the
        // game quit right after the level.
        Assert.Contains("\"Scores\": [\"0:10\"]", Record("walker"));
    }
}
