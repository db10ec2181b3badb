/*
 * Drives the level menu through its scene: panels are found by the MenuPanelLVL tag, a mouse drag
 * scrolls the row, and clicks on start or tutorial are checked by the scene that follows. The
 * tests cover the signed-in row, the built-in list when offline, and the unlock rule of the level
 * list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private static PanelLvlScript[] Panels => GameObject.FindGameObjectsWithTag("MenuPanelLVL").Select(p => p.GetComponent<PanelLvlScript>()).ToArray();

    /// <summary>
    /// Presses at (500, 300), moves by dx while held, releases, then runs 120 frames so the row can
    /// settle on a panel before start is clicked.
    /// </summary>
    private static void Drag(float dx)
    {
        Host.Mouse(500, 300, true);
        Host.Frame();
        Host.Mouse(500 + dx, 300, true);
        Host.Frame();
        Host.Mouse(500 + dx, 300, false);
        Host.Frames(120);
    }

    [Fact]
    public void TheRowShowsOnePanelPerServerLevelSnapsToADraggedLevelAndStartSpendsAGem()
    {
        Levels.Register<StaticGyroCamera>("theRange");
        PlayerPrefs.SetInt("GNbGem", 5);
        SignIn("walker");
        Assert.Equal(5, Panels.Length);
        Assert.NotNull(GameObject.Find("PanelMoreSoon(Clone)"));
        PanelLvlScript level1 = Panels.First(p => p.TxtLvlNb.text == "LVL 1");
        Assert.True(level1.isLocked);
        Assert.Equal("10000 " + Root.TLN.getTextFor(TextLN_Index.TX_ATLVL) + " 0", level1.TxtWorlRank.text);

        // A 600-pixel drag to the left lands on a panel where start keeps the menu open. Dragging
        // back lands where start loads theRange and spends one of the five gems.
        Drag(-600);
        Menu.ClickStartBtn();
        Host.Frame();
        Assert.Equal("Menu", Scene);

        Drag(600);
        Menu.ClickStartBtn();
        Host.Frame();
        Assert.Equal("theRange", Scene);
        Assert.Equal(4, Root.GT.nbGem);
        Assert.Equal(1, PlayerPrefs.GetInt("nbgames"));
    }

    [Fact]
    public void OfflineTheBuiltInListIsShownAndTheTutorialButtonLoadsIt()
    {
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        Assert.True(Root.NoInternet);
        Assert.Equal(5, Panels.Length);
        Menu.ClickBtnTutorial();
        Host.Frame();
        Assert.Equal("tutorial", Scene);
    }

    [Fact]
    public void ALevelUnlocksOnlyWhenThePreviousLevelsBestIsAboveItsThreshold()
    {
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        PlayerPrefs.SetInt("BestScoreAt1", 5000);
        PlayerPrefs.SetInt("BestScoreAt2", 2501);
        Host.Load("Menu");
        LevelClass levels = Root.LVL;
        // Level 3's entry holds 2500, which the best of 2501 passes. The entries for levels 1 and
        // 2 hold 10000 and 5000, above the bests of 5000 and 2501.
        levels.LoadLocalLevelList("0:0:0\n1:1:10000\n2:2:5000\n3:2:2500\n5:0:0\n");
        Assert.True(levels.levelUnlockedStatus(0));
        Assert.False(levels.levelUnlockedStatus(1));
        Assert.False(levels.levelUnlockedStatus(2));
        Assert.True(levels.levelUnlockedStatus(3));
        Assert.False(levels.levelUnlockedStatus(5));
    }
}
