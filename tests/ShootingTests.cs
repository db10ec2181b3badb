/*
 * Scores shots in target levels built through Levels, using mouse clicks, raw touches and input
 * blocked by the UI, and reads Root.score and the combo text. Each test plays its level, runs one
 * frame, then fires at targets set in a row in front of the camera at (0, 2, 0). Each shot hits
 * the nearest target still up.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShootingTests : GameTest
{
    private TapScreen Enter(string scene)
    {
        Launch(scene);
        Play();
        Host.Frame();
        return GameObject.Find("GEnv").GetComponent<TapScreen>();
    }

    private static void Tap()
    {
        // A touch begins and ends on separate frames, then the touch list is cleared so later
        // frames see no finger.
        Host.Touches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Host.Frame();
        Host.Touches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        Host.Frame();
        Host.Touches();
    }

    private static Text Combo => GameObject.Find("Canvas").transform.Find("txtCombo(Clone)").GetComponent<Text>();

    [Fact]
    public void ShotsScoreByWhatTheyHitWithHeadShotsAndComboAndAMissResetsTheCombo()
    {
        GameObject late = null;
        Levels.Register<StaticGyroCamera>("range", level =>
        {
            level.TimeInSec = 300;
            Levels.Target("side", new Vector3(0.4f, 2, 20));
            Levels.Target("centre", new Vector3(0, 2, 30));
            Levels.Target("nugget", new Vector3(0, 2, 40), "GoldNugget");
            late = Levels.Target("late", new Vector3(0.4f, 2, 20));
            late.SetActive(false);
        });
        Enter("range");

        Click();
        Assert.Equal(10, Root.score);
        Click();
        // The first shot downs side at z 20 for 10. The second downs centre for 30 at combo x2: 10
        // + 60 = 70.
        Assert.Equal(10 + 30 * 2, Root.score);
        Assert.Equal("x2", Combo.text);
        Assert.Equal(0.984f, Combo.color.r, 3);
        Click();
        // The nugget adds 1000 without the combo factor: 70 + 1000 = 1070, which txtScore shows
        // too.
        Assert.Equal(70 + 1000, Root.score);
        Assert.Equal("1070", GameObject.Find("txtScore").GetComponent<Text>().text);

        // With every target down this shot misses and resets the combo. The late target, shown
        // afterwards where side stood, then scores a plain 10: 1080.
        Click();
        late.SetActive(true);
        Click();
        Assert.Equal(1080, Root.score);
        Assert.Null(GameObject.Find("side"));
    }

    [Fact]
    public void ATouchFiresOnceWhenItBeginsAndNothingFiresOverTheUI()
    {
        Levels.Register<StaticGyroCamera>("range", level =>
        {
            level.TimeInSec = 300;
            Levels.Target("near", new Vector3(0.4f, 2, 20));
            Levels.Target("far", new Vector3(0.4f, 2, 30));
        });
        Enter("range");
        // A finger held from Began to Moved fires only once, so only near scores its 10.
        Host.Touches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Host.Frame();
        Host.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved });
        Host.Frame();
        Assert.Equal(10, Root.score);

        Host.Touches();
        Host.Frame();
        Host.PointerOverUI(true);
        Click();
        Assert.Equal(10, Root.score);
        Host.PointerOverUI(false);
        Click();
        Assert.Equal(30, Root.score);
    }

    [Fact]
    public void ATapShootsInAWagonLevelUnlessItIsOverTheUI()
    {
        GameObject centre = null;
        Levels.Register<GyroCamera>("wagonShooting", level =>
            centre = Levels.Target("centre", new Vector3(0, 7, 20), "Target", Host.Make<TargetScript>("Group").transform));
        Launch("wagonShooting");
        centre.SetActive(true);
        Play();
        Host.Frame();
        Host.PointerOverUI(true);
        Tap();
        Assert.Equal(0, Root.score);
        Host.PointerOverUI(false);
        Tap();
        Assert.Equal(30, Root.score);
    }

    [Fact]
    public void GoldSkullsCrossedTargetsAndBreakablesEachScoreTheirOwnWay()
    {
        Levels.Register<StaticGyroCamera>("range", level =>
        {
            level.TimeInSec = 300;
            Levels.Target("gold", new Vector3(0.4f, 2, 20), "TargetGold");
            Levels.Target("skull", new Vector3(0.4f, 2, 25), "SKLHead");
            TargetScript group = Host.Make<TargetScript>("Group");
            Levels.Target("crossed", new Vector3(0.4f, 2, 30), "TargetCrossed", group.transform);
            Breakable crate = Host.Make<Breakable>("crate");
            crate.transform.position = new Vector3(0, 2, 35);
            crate.gameObject.AddComponent<BoxCollider>();
            crate.NbHits = 2;
            crate.pointsPerHit = 5;
            crate.pointsWhenBroken = 100;
            crate.useComboMult = true;
        });
        Enter("range");
        Click();
        Assert.Equal(50, Root.score);
        Click();
        // The gold target scores 50, then the skull head scores 100 at combo x2, for 250.
        Assert.Equal(50 + 100 * 2, Root.score);
        Click();
        Assert.Equal(250, Root.score);
        // The crossed target adds nothing and drops the combo text to x0.
        Assert.Equal("x0", Combo.text);
        Click();
        // The crate gives 5 for its first hit. On the second of its two hits it breaks and adds
        // 100 more: 355.
        Assert.Equal(255, Root.score);
        Assert.NotNull(GameObject.Find("crate"));
        Click();
        Assert.Equal(355, Root.score);
        Assert.Null(GameObject.Find("crate"));
    }
}
