/*
 * Checks what happens at launch. It covers the first-launch dialogue and tutorial, the launch
 * counter, and the text language taken from the system culture. It also covers signing in a stored
 * user online, after a changed password, offline, and once the connection returns.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTheSignInDialogueThenTheTutorialAndALaterLaunchStaysInTheMenu()
    {
        Online();
        Host.Load("Menu");
        // The dialogue shows on the first load itself. The next frame moves on to the tutorial
        // because the tutorial is not yet marked done.
        Assert.True(Shows("Are you new here ?"));
        Assert.Equal(1, PlayerPrefs.GetInt("nbLaunch"));
        Host.Frame();
        Assert.Equal("tutorial", Scene);

        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Quit();
        Host.Load("Menu");
        Host.Frames(2);
        Assert.Equal("Menu", Scene);
        // After a quit and a new load, nbLaunch has gone from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("nbLaunch"));
    }

    [Theory]
    [InlineData("fr-FR", "Chargement")]
    [InlineData("zh-TW", "请等待")]
    [InlineData("de-DE", "Loading")]
    public void TheTextLanguageFollowsTheSystemLanguageWithEnglishAsFallback(string culture, string loading)
    {
        System.Globalization.CultureInfo was = System.Globalization.CultureInfo.CurrentUICulture;
        // The culture is restored in finally, so later tests on this thread see the old one.
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(culture);
        try
        {
            PlayerPrefs.SetInt("CompletedTutorial", 1);
            Host.Load("Menu");
            // German gets the English text, which is the fallback.
            Assert.Equal(loading, Root.TLN.getTextFor(TextLN_Index.TX_LOADING));
        }
        finally { System.Globalization.CultureInfo.CurrentUICulture = was; }
    }

    [Fact]
    public void AStoredUserIsSignedInOrShownTheLoginPanelWithTheErrorOrPlaysOffline()
    {
        StoredUser("walker");
        Online();
        Host.Load("Menu");
        Host.Frames(2);
        Assert.True(Root.USR.isOnline());
        Assert.True(Menu.LVLSView.activeSelf);

        Host.Quit();
        // The stored password no longer matches. The launch shows the login panel with the error
        // and clears the stored UID.
        PlayerPrefs.SetString("User_Pass", "changed-elsewhere");
        Host.Load("Menu");
        Host.Frames(2);
        Assert.True(Menu.AccountPanel.activeSelf);
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILPASSWRONG)));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("User_UID"));

        Host.Quit();
        PlayerPrefs.SetString("User_UID", "walker");
        Offline();
        Host.Load("Menu");
        // While offline, a stored UID is kept and the player goes straight to the levels.
        Assert.True(Root.NoInternet);
        Assert.False(Menu.AccountPanel.activeSelf);
        Assert.True(Menu.LVLSView.activeSelf);
        Assert.Equal("walker", PlayerPrefs.GetString("User_UID"));
    }

    [Fact]
    public void ARegainedConnectionSignsInAStoredUserAndLeavesAnyoneElseInTheMenu()
    {
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        Online();
        // 8.5 s of frames give the game time to notice the connection. With no stored user, it
        // stays in the menu without the account panel.
        Seconds(8.5f);
        Assert.False(Root.NoInternet);
        Assert.False(Menu.AccountPanel.activeSelf);
        Assert.True(Menu.LVLSView.activeSelf);

        Host.Quit();
        Offline();
        StoredUser("walker");
        Host.Load("Menu");
        Online();
        Seconds(8.5f);
        Assert.True(Root.USR.isOnline());
    }
}
