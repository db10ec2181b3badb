/*
 * Checks ranges of levered targets and hill groups of pop-up targets in a StaticGyroCamera level.
 * Range blocks are built by hand on the line of sight, the mouse x turns the aim, and Click fires.
 * Hill tests move a WagonWheelsFront collider onto trigger boxes to raise or hide a group's
 * targets. They read which targets are up through GameObject.Find, which only returns active
 * objects.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RangeTests : GameTest
{
    // A block on the line of sight at x: its lever lies along -x and stands up to hold the target
    // 2 units high, in front of the camera.
    private static RangeBlock Block(string name, Transform range, float x)
    {
        GameObject block = Host.Make(name, range);
        block.transform.position = new Vector3(x, 0, 20);
        GameObject lever = Host.Make("Lever", block.transform);
        GameObject hook = Host.Make("Hook", lever.transform);
        hook.transform.localPosition = new Vector3(-2, 0, 0);
        RangeBlock rb = block.AddComponent<RangeBlock>();
        rb.Lever = lever;
        rb.Hook = hook;
        return rb;
    }

    /// <summary>
    /// Sets only the mouse x and leaves the button up, so the aim turns without firing.
    /// </summary>
    private static void Aim(float x) => Host.Mouse(x, 0, false);

    // A trigger under the group at z on the track, carrying the script T.
    private static void Trigger<T>(string name, Transform group, float z) where T : Component
    {
        GameObject trigger = Host.Make(name, group);
        trigger.AddComponent<T>();
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.transform.position = new Vector3(0, 0, z);
    }

    [Fact]
    public void WavesOfTargetsStandUpFallWhenHitAndTheRangeEndsAfterItsWaves()
    {
        RangeBlock left = null, right = null;
        Levels.Register<StaticGyroCamera>("theRange", level =>
        {
            level.TimeInSec = 300;
            RangeTargets range = Host.Make<RangeTargets>("Range");
            range.numberWaves = 2;
            range.CanHaveSimpleTarget = true;
            left = Block("Left", range.transform, 0);
            right = Block("Right", range.transform, 12);
        });
        Launch("theRange");
        Play();
        Seconds(0.5f);
        Assert.True(left.Up && right.Up);
        Assert.Equal(2f, left.Hooked.transform.position.y, 2);

        // The aim is still at x 0, so this shot downs the left block's target and its lever drops.
        Click();
        Seconds(0.5f);
        Assert.Equal(10, Root.score);
        Assert.False(left.Up);
        Assert.True(left.Hooked == null);

        // Turns toward the right block, 12 to the side and 20 ahead: atan2(12, 20) is about 0.54
        // rad, so the mouse x is about 270.
        Aim(500 * Mathf.Atan2(12, 20));
        Seconds(0.1f);
        Click();
        Seconds(0.6f);
        // Downing the right target too, for 30 in all, ends the first wave. About 0.6 s later both
        // levers stand again with a new target on the left.
        Assert.Equal(30, Root.score);
        Assert.True(left.Up && right.Up);
        Assert.False(left.Hooked == null);

        // One shot on the right and one back on the left clear the second and last wave. The
        // levers stay up with nothing hooked, since numberWaves is 2.
        Click();
        Aim(0);
        Seconds(0.1f);
        Click();
        Seconds(0.7f);
        Assert.True(left.Hooked == null);
        Assert.True(right.Hooked == null);
        Assert.True(left.Up && right.Up);
    }

    [Fact]
    public void ARangeOfCrossedTargetsOnlyArmsItsNextWave()
    {
        RangeBlock block = null;
        Levels.Register<StaticGyroCamera>("theRange", level =>
        {
            level.TimeInSec = 300;
            RangeTargets range = Host.Make<RangeTargets>("Range");
            range.numberWaves = 3;
            // Crossed is the only kind allowed, so the wave armed after the shot must still carry
            // a crossed target.
            range.CanHaveCrossedTarget = true;
            block = Block("Only", range.transform, 0);
        });
        Launch("theRange");
        Play();
        Seconds(0.5f);
        Click();
        // The frames run aside, so an endless reroll fails the test instead of hanging the run.
        Assert.True(Task.Run(() => Seconds(1)).Wait(10000));
        Assert.Equal("TargetCrossed", block.Hooked.tag);
    }

    [Fact]
    public void TargetsPopUpWhenTheWagonPassesGoldShowsOnceAllAreDownAndTheyHideBehindIt()
    {
        GameObject gold = null;
        Levels.Register<StaticGyroCamera>("theHill", level =>
        {
            level.TimeInSec = 300;
            TargetScript group = Host.Make<TargetScript>("Group");
            Levels.Target("A", new Vector3(0, 2, 20), "Target", group.transform);
            Levels.Target("B", new Vector3(0, 2, 30), "Target", group.transform);
            gold = Levels.Target("Gold", new Vector3(0, 2, 40), "TargetGold", group.transform);
            // The Up trigger sits at z 5 and the Down trigger at z 8. Moving the wheels onto a box
            // fires it.
            Trigger<TargetUp>("Up", group.transform, 5);
            Trigger<TargetDown>("Down", group.transform, 8);
            GameObject wheels = Host.Make("WagonWheelsFront");
            wheels.AddComponent<BoxCollider>();
            wheels.transform.position = new Vector3(0, 0, 0);
        });
        Launch("theHill");
        Play();
        // Find skips inactive objects, so null here means A has not popped up yet.
        Assert.Null(GameObject.Find("A"));
        GameObject wheels = GameObject.Find("WagonWheelsFront");
        wheels.transform.position = new Vector3(0, 0, 5);
        Seconds(0.1f);
        Assert.NotNull(GameObject.Find("A"));
        Assert.Null(GameObject.Find("B"));
        // B is still hidden 0.1 s after the wheels reach the trigger and is up by 0.4 s, so the
        // targets rise in turn rather than together.
        Seconds(0.3f);
        Assert.NotNull(GameObject.Find("B"));
        Assert.False(gold.activeSelf);

        // Two shots down A and B. With both plain targets down, the inactive gold target is
        // switched on.
        Click();
        Click();
        Assert.True(gold.activeSelf);
        wheels.transform.position = new Vector3(0, 0, 8);
        Seconds(0.1f);
        Assert.False(gold.activeSelf);
    }

    [Fact]
    public void EveryTargetPopsUpWhenTheTriggerComesFirstAmongThem()
    {
        Levels.Register<StaticGyroCamera>("theHill", level =>
        {
            level.TimeInSec = 300;
            TargetScript group = Host.Make<TargetScript>("Group");
            TargetScript chain = Host.Make<TargetScript>("Chain");
            chain.TargetPopUpOneByOneAfterHit = true;
            // Each Up trigger is made before the targets, so it comes first among its group's
            // children, in both the plain group and the chain group.
            Trigger<TargetUp>("Up", group.transform, 5);
            Trigger<TargetUp>("Up", chain.transform, 5);
            Levels.Target("A", new Vector3(-5, 2, 20), "Target", group.transform);
            Levels.Target("B", new Vector3(5, 2, 30), "Target", group.transform);
            Levels.Target("C", new Vector3(-5, 2, 40), "Target", chain.transform);
            Host.Make("WagonWheelsFront").AddComponent<BoxCollider>();
        });
        Launch("theHill");
        Play();
        GameObject.Find("WagonWheelsFront").transform.position = new Vector3(0, 0, 5);
        Seconds(0.5f);
        Assert.NotNull(GameObject.Find("A"));
        Assert.NotNull(GameObject.Find("B"));
        Assert.NotNull(GameObject.Find("C"));
    }
}
