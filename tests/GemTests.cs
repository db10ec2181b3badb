/*
 * Checks the gem supply. It covers credit for time away on sign-in, a ten-minute countdown capped
 * at five gems, ads that refill, and the countdown carrying on across scenes. Most tests start
 * from a cloud record whose lastgem time lies some minutes back.
 */
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GemTests : GameTest
{
    // A signed-in player whose cloud record holds gems and the time of the last one.
    private static void SignInWithRecord(int gems, int minutesAgo)
    {
        Online();
        StoredUser("walker");
        // leftgem is set to a full ten-minute countdown.
        SaveRecord("{\"uid\":\"walker\",\"nickname\":\"Walker\",\"friends\":[],\"nbGems\":" + gems + ",\"lastgem\":\"" + ServerTime(minutesAgo) + "\",\"leftgem\":\"10:00\",\"Scores\":[]}");
        Host.Load("Menu");
        Host.Frames(4);
    }

    /// <summary>
    /// Drives the gem clock directly, one second per call, without advancing frames. This int
    /// overload hides GameTest.Seconds, so the last test names GameTest.Seconds explicitly to step
    /// real frames.
    /// </summary>
    private static void Seconds(int n)
    {
        for (int i = 0; i < n; i++) Root.GT.updateGCurTime(1f);
    }

    private static string NextGem => Menu.tNextGem.text;

    [Fact]
    public void TimeAwayIsCreditedOnSignInTheCountdownIsShownAndAWatchedAdRefillsToFive()
    {
        // With 2 gems and the last one 25 minutes back, two full ten-minute periods add 2 gems.
        // The third period is 5 minutes in, which leaves a countdown of about 05:00.
        SignInWithRecord(2, 25);
        Assert.Equal(4, Root.GT.nbGem);
        Assert.Matches(@"^\+1 \((05:00|04:5\d)\)$", NextGem);
        Assert.Equal("4", Menu.tNBGem.text);

        Menu.ClickWatchAdForGem();
        Host.Frame();
        Assert.Equal(5, Root.GT.nbGem);
        Assert.Equal(string.Empty, NextGem);
    }

    [Fact]
    public void CreditStopsAtFiveAndTheCountdownAddsOneGemEachTenMinutesUpToFive()
    {
        // A day away would credit far more gems, but the count stops at 5.
        SignInWithRecord(2, 24 * 60);
        Assert.Equal(5, Root.GT.nbGem);

        Root.GT.useOneGem();
        // Spending a gem from full starts a fresh 10:00 countdown.
        Assert.Equal("10:00", Root.GT.getLeftTimeString());
        Seconds(599);
        Assert.Equal(4, Root.GT.nbGem);
        Assert.Equal("00:01", Root.GT.getLeftTimeString());
        Seconds(61);
        Assert.Equal(5, Root.GT.nbGem);
        Assert.Equal("09:01", Root.GT.getLeftTimeString());
        Seconds(600);
        Assert.Equal(5, Root.GT.nbGem);

        // The no-limit add goes past 5, while the limited add brings the count back down to 5 even
        // from 6.
        Root.GT.AddGemNoLimitAndSave(1);
        Assert.Equal(6, Root.GT.nbGem);
        Root.GT.AddGemWithLimitAndSave(2);
        Assert.Equal(5, Root.GT.nbGem);
    }

    [Fact]
    public void AResumeAfterALogOutKeepsTheGemsHeldOnLeaving()
    {
        SignInWithRecord(3, 1);
        Assert.Equal(3, Root.GT.nbGem);
        Root.USR.logOut();
        // Pausing and resuming after the log-out keeps the 3 gems held on leaving.
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(3, Root.GT.nbGem);
    }

    [Fact]
    public void OnlineWithNoGemStartShowsTheNoGemPanelWithItsCountdown()
    {
        // With the last gem 3 minutes back, the wait shown is 10 - 3 = 07:00.
        SignInWithRecord(0, 3);
        Assert.Equal(0, Root.GT.nbGem);
        Menu.ClickStartBtn();
        Host.Frame();
        Assert.True(Menu.NoGemPanel.activeSelf);
        Assert.Contains(Host.ActiveTexts(), t => System.Text.RegularExpressions.Regex.IsMatch(t, @"^Wait 0(7:00|6:5\d)$"));
        Root.watchAdForGems();
        Host.Frame();
        Assert.False(Menu.NoGemPanel.activeSelf);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheCountdownGoesOnThroughALevelWithoutCountingTheMenuTimeTwice()
    {
        Levels.Register<StaticGyroCamera>("theRange", level => level.TimeInSec = 60);
        PlayerPrefs.SetInt("GNbGem", 3);
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        // Calls the base Seconds, which steps 100 seconds of 0.05 s frames, so 10:00 - 100 s =
        // 08:20.
        GameTest.Seconds(100);
        Host.Frame();
        Assert.Equal("+1 (08:20)", NextGem);
        Menu.ClickStartBtn();
        Host.Frame();
        Play();
        GameTest.Seconds(30);
        Host.Load("Menu");
        Host.Frame();
        // 30 more seconds played in the level bring the countdown to 07:50, so the menu's 100
        // seconds are not counted again on return.
        Assert.Equal("+1 (07:50)", NextGem);
    }
}
