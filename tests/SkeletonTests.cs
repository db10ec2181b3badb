/*
 * Runs a free-move level with one spear-carrying skeleton in front of the player and checks both
 * sides of the fight. Either the skeleton closes in and drains FreeMoveScript.Health until the
 * level-end panel shows, or it is shot through its sklBreakable body and head parts, with the
 * Viseur moved to aim.
 */
using UnityEngine;
using Xunit;

public class SkeletonTests : GameTest
{
    // A free-move level: GEnv with the player's health and the gun, the player at the origin, and
    // a skeleton at z carrying a spear, with a body and a lethal head to shoot.
    private static void Register(float skeletonZ)
    {
        // Whenever the SKL_Lance prefab is made, it gets lanceDeathscript and a trigger box.
        Host.RegisterPrefab("SKL_Lance", go =>
        {
            go.AddComponent<lanceDeathscript>();
            go.AddComponent<BoxCollider>().isTrigger = true;
        });
        Host.RegisterScene("theMine", () =>
        {
            Host.Add<InGameMenu>(Scenes.Canvas());
            GameObject env = Host.Make("GEnv");
            env.AddComponent<FreeMoveScript>();
            TapScreen tap = Host.Add<TapScreen>(env);
            // The Viseur sits 1.5 ahead at height 2, level with the Body part, so the first shot
            // hits the body.
            tap.Viseur.transform.position = new Vector3(0, 2, 1.5f);
            GameObject player = Host.Make("PlayerAvatar");
            player.AddComponent<BoxCollider>().size = new Vector3(10, 20, 2);

            SKL_IA skeleton = Host.Make<SKL_IA>("Skeleton");
            skeleton.transform.position = new Vector3(0, 0, skeletonZ);
            skeleton.startWithLance = true;
            skeleton.NbHitsToDie = 3;
            skeleton.gameObject.AddComponent<Animator>();
            skeleton.gameObject.AddComponent<NavMeshAgent>();
            GameObject hand = Host.Make("Armature", skeleton.transform);
            // Nests each bone under the previous one, giving the path
            // Armature/TorseBottom/Torse/ShoulderRight/ArmRight/HandRight, then lifts the hand 3
            // units.
            foreach (string bone in "TorseBottom/Torse/ShoulderRight/ArmRight/HandRight".Split('/'))
                hand = Host.Make(bone, hand.transform);
            hand.transform.localPosition = new Vector3(0, 3, 0);
            Part("Body", skeleton.transform, 2, false);
            Part("Head", skeleton.transform, 3.5f, true);
        });
    }

    private static void Part(string name, Transform skeleton, float height, bool lethal)
    {
        sklBreakable part = Host.Make<sklBreakable>(name, skeleton);
        part.transform.localPosition = new Vector3(0, height, 0);
        part.gameObject.AddComponent<BoxCollider>();
        // The head is the lethal part, worth 200 per hit, and the body is worth 50. Both use the
        // combo and raise it.
        part.pointsPerHit = lethal ? 200 : 50;
        part.useComboMult = true;
        part.increaseComboMult = true;
        part.lethalPart = lethal;
    }

    private static FreeMoveScript Player => GameObject.Find("GEnv").GetComponent<FreeMoveScript>();

    [Fact]
    public void ASkeletonThrowsItsSpearChasesAndBitesTheHealthAwayAndTheLevelEnds()
    {
        Register(12);
        Launch("theMine");
        Play();
        Transform skeleton = GameObject.Find("Skeleton").transform;
        Assert.True(skeleton.GetComponent<Animator>().GetBool("ThrowLance"));
        Seconds(2);
        Assert.Equal(75f, Player.Health);

        Seconds(2);
        // By 4 s the skeleton has closed from z 12 to under 8 and is biting. Another 20 s drain
        // the health to 0 and end the level.
        Assert.True(skeleton.position.z < 8);
        Assert.True(skeleton.GetComponent<Animator>().GetBool("EatPeople"));
        Assert.True(Player.Health < 75f);
        Seconds(20);
        Assert.Equal(0f, Player.Health);
        Assert.NotNull(GameObject.Find("PanelLvlEnd(Clone)"));
    }

    [Fact]
    public void HitsTakeTheSkeletonsLifeAndAHeadShotKillsIt()
    {
        Register(40);
        Launch("theMine");
        Play();
        GameObject viseur = GameObject.Find("GEnv").GetComponent<TapScreen>().Viseur;
        Click();
        Assert.Equal(50, Root.score);
        // Raises the aim to 3.5, the head's height, so the second shot is lethal. The body's 50
        // has lifted the combo to x2, and the head adds 200 × 2, for 450.
        viseur.transform.position = new Vector3(0, 3.5f, 1.5f);
        Click();
        Assert.Equal(50 + 200 * 2, Root.score);
        GameObject skeleton = GameObject.Find("Skeleton");
        Assert.True(skeleton.GetComponent<Animator>().GetBool("Dying"));
        Assert.Equal(1, Player.NbTargetsDown);
        // The dying skeleton is removed within 5.1 s.
        Seconds(5.1f);
        Assert.Null(GameObject.Find("Skeleton"));
    }
}
