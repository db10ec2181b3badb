/*
 * Checks level play through small levels registered per test. It covers the end panel, the saved
 * best score and the world rank, and the tutorial's hints and end. It also covers the in-game
 * menu, combos, the level clock and clay launchers. Launch passes through the menu first, and a
 * level starts paused until Play is clicked.
 */
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private static InGameMenu InGame => GameObject.Find("Canvas").GetComponent<InGameMenu>();

    [Fact]
    public void ALevelEndShowsTheScoreSavesABetterOneAndReadsBackTheWorldRank()
    {
        // A score of 50 saved first for another player puts a later score of 10 in second place.
        new ScoreBoardService().SaveUserScore("lvl0", "rider", 50, new Ignore());
        PlayerPrefs.SetInt("GNbGem", 5);
        SignIn("walker");
        PanelEndLvl end = PlayLevelZeroForTenPoints();
        Assert.Equal("10 " + Root.TLN.getTextFor(TextLN_Index.TX_POINTS), end.tScore.text);
        Assert.Equal("Lvl 0", end.tLvl.text);

        end.BtnMenu();
        Host.Frames(4);
        Assert.Equal("Menu", Scene);
        Assert.Equal(10, PlayerPrefs.GetInt("BestScoreAt0"));
        // wrldrnk0 holds that rank of 2, and the level-0 panel shows it too.
        Assert.Equal(2, PlayerPrefs.GetInt("wrldrnk0"));
        PanelLvlScript level0 = GameObject.FindGameObjectsWithTag("MenuPanelLVL").Select(p => p.GetComponent<PanelLvlScript>()).First(p => p.TxtLvlNb.text == "LVL 0");
        Assert.Equal(Root.TLN.getTextFor(TextLN_Index.TX_WORLDRANK) + ": 2 " + Root.TLN.getTextFor(TextLN_Index.TX_RANKND), level0.TxtWorlRank.text);
    }

    [Fact]
    public void TheTutorialHintsFollowTheSightElevenTargetsEndItAndItsEndMarksItDone()
    {
        // No tutorial flag is set, so the first load goes on to the tutorial scene.
        Host.Load("Menu");
        Host.Frame();
        Assert.Equal("tutorial", Scene);
        Host.Frame();
        GyroTutorial tutorial = GameObject.Find("GEnv").GetComponent<GyroTutorial>();
        Assert.True(tutorial.MobileTouch.activeSelf);
        // Moving the pointer to x 800 replaces the touch hint with the move hint. The pointer is
        // then returned to 0 before the clicks.
        Host.Mouse(800, 0, false);
        Host.Frames(2);
        Assert.True(tutorial.MobileMove.activeSelf);
        Host.Mouse(0, 0, false);
        Host.Frames(2);

        // Eleven hits end the tutorial and pause the game.
        for (int i = 0; i < 11; i++) Click();
        Assert.True(tutorial.PanelEnd.activeSelf);
        Assert.True(Root.gamePaused);
        tutorial.ClickBtnMenu();
        Host.Frame();
        Assert.Equal("Menu", Scene);
        // Returning through the end panel marks the tutorial done.
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedTutorial"));
    }

    [Fact]
    public void TheTutorialEndsAfterOneHundredAndEightySeconds()
    {
        Host.Load("Menu");
        Host.Frames(2);
        // At 179 s there is no end panel yet; 1.1 s more, past 180 s, brings it up.
        Seconds(179);
        Assert.Null(GameObject.Find("PanelLvlEnd(Clone)"));
        Seconds(1.1f);
        Assert.NotNull(GameObject.Find("PanelLvlEnd(Clone)"));
    }

    [Fact]
    public void TheInGameMenuStartsPausedPlaysPausesRecalibratesAndHidesAtTheEnd()
    {
        Levels.Register<StaticGyroCamera>("theField", level => level.TimeInSec = 5);
        Launch("theField");
        // A level starts paused with time stopped, showing Play and the recalibrate hint.
        Assert.True(Root.gamePaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(InGame.BtnPlay.gameObject.activeSelf);
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_INFO_RECALIBRATE)));

        InGame.ClickPlay();
        Assert.False(Root.gamePaused);
        Assert.True(InGame.BtnPause.gameObject.activeSelf);
        Host.Frame();
        // The hint is gone one frame after play starts.
        Assert.False(Shows(Root.TLN.getTextFor(TextLN_Index.TX_INFO_RECALIBRATE)));
        InGame.ClickPause();
        Assert.Equal(0f, Time.timeScale);

        InGame.ClickPlay();
        // A 300-pixel pointer move turns the camera away from forward, and recalibrating undoes
        // the turn.
        Host.Mouse(300, 0, false);
        Host.Frames(2);
        Camera cam = Camera.main;
        Assert.NotEqual(Vector3.forward, cam.transform.forward);
        InGame.ClickRecalibrate();
        Host.Frames(2);
        Assert.Equal(Vector3.forward, cam.transform.forward);

        // 5.5 s is past the 5 s limit, so the in-game buttons and the score are hidden.
        Seconds(5.5f);
        Assert.False(InGame.BtnPause.gameObject.activeSelf);
        Assert.False(InGame.BtnPlay.gameObject.activeSelf);
        Assert.False(InGame.txtScore.gameObject.activeSelf);
    }

    [Fact]
    public void AComboJustBeforeTheEndIsNotLeftOnTheEndScreen()
    {
        Levels.Register<StaticGyroCamera>("theRange", level =>
        {
            level.TimeInSec = 2;
            // Three boards stand on one line of sight at z 20, 25 and 30, so three clicks in a row
            // hit all three and make an x3 combo.
            for (int i = 0; i < 3; i++) Levels.Target("board" + i, new Vector3(0.4f, 2, 20 + 5 * i));
        });
        Launch("theRange");
        InGame.ClickPlay();
        Seconds(1.5f);
        for (int i = 0; i < 3; i++) Click();
        Text combo = GameObject.Find("Canvas").GetComponentsInChildren<Text>().Single(t => t.text == "x3");
        // The combo text is caught while it shows. A second later the 2 s level has ended, and the
        // text must be hidden.
        Seconds(1);
        Assert.NotNull(GameObject.Find("PanelLvlEnd(Clone)"));
        Assert.False(combo.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheClockCountsDownTurnsRedUnderSixSecondsAndEndsTheLevel()
    {
        StaticGyroCamera level = null;
        Levels.Register<StaticGyroCamera>("theField", l => { l.TimeInSec = 10; level = l; });
        Launch("theField");
        InGame.ClickPlay();
        Seconds(3);
        // After 3 s of a 10 s clock, the clock reads 7 and is still white.
        Assert.Equal("7", level.TxtTimeLeft.text);
        Assert.Equal(Color.white, level.TxtTimeLeft.color);
        Seconds(1.5f);
        // At 4.5 s the clock reads 5 and has changed colour.
        Assert.Equal("5", level.TxtTimeLeft.text);
        Assert.Equal(0.83137f, level.TxtTimeLeft.color.r, 3);
        Assert.Null(GameObject.Find("PanelLvlEnd(Clone)"));
        // 6 s more pass the limit, so the sight and the clock hide as the end panel appears.
        Seconds(6);
        Assert.NotNull(GameObject.Find("PanelLvlEnd(Clone)"));
        Assert.False(level.Viseur.activeSelf);
        Assert.False(level.TxtTimeLeft.gameObject.activeSelf);
    }

    [Fact]
    public void ClayLaunchersThrowATargetEveryFourSeconds()
    {
        LauncherBlock launcher = null;
        Levels.Register<StaticGyroCameraClayTraining>("ClayTraining", l =>
        {
            l.TimeInSec = 60;
            launcher = Host.Make<LauncherBlock>("Launcher");
            launcher.gameObject.tag = "Launcher";
            launcher.transform.position = new Vector3(0, 0, 30);
        });
        Launch("ClayTraining");
        InGame.ClickPlay();
        // At 1.9 s nothing is hooked yet but the launcher is ready; by 2.1 s a clay is hooked.
        Seconds(1.9f);
        Assert.Null(launcher.HookedA);
        Assert.True(launcher.TargetIsReadyToReArm());
        Seconds(0.2f);
        GameObject clay = launcher.HookedA;
        Assert.NotNull(clay);
        // Half a second later the clay has been thrown: it is released, rising faster than 10 and
        // above 1 unit.
        Seconds(0.5f);
        Assert.Null(launcher.HookedA);
        Assert.True(clay.GetComponent<Rigidbody>().velocity.y > 10);
        Assert.True(clay.transform.position.y > 1);
        // 3.5 s later a different clay is hooked.
        Seconds(3.5f);
        Assert.NotNull(launcher.HookedA);
        Assert.NotSame(clay, launcher.HookedA);
    }
}
