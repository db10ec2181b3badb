using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTheSignInDialogueThenTheTutorialAndALaterLaunchStaysInTheMenu()
    {
        Online();
        Host.Load("Menu");
        Assert.True(Shows("Are you new here ?"));
        Assert.Equal(1, PlayerPrefs.GetInt("nbLaunch"));
        Host.Frame();
        Assert.Equal("tutorial", Scene);

        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Quit();
        Host.Load("Menu");
        Host.Frames(2);
        Assert.Equal("Menu", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("nbLaunch"));
    }
}
