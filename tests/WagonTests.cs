/*
 * Rolls a kinematic wagon through a WagonTypeScene level past trigger gates laid across the track.
 * A waypoint turns it, gates load and unload scene parts and objects, and a last gate ends the
 * level. The test checks position, heading, camera and which parts exist as simulated time passes.
 */
using UnityEngine;
using Xunit;

public class WagonTests : GameTest
{
    // A wide trigger across the track at z carrying the script T.
    private static T Gate<T>(string name, float z, float width = 400) where T : Component
    {
        GameObject gate = Host.Make(name);
        gate.transform.position = new Vector3(0, 0, z);
        BoxCollider box = gate.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, 4, 1);
        return gate.AddComponent<T>();
    }

    [Fact]
    public void TheWagonRollsSteersAtWaypointsLoadsAndUnloadsPartsAndEndsTheLevel()
    {
        GameObject top = null;
        Host.RegisterScene("theHill2", () => Host.Make("Part2"));
        Levels.Register<WagonTypeScene>("theHill", level =>
        {
            GameObject wagon = level.Wagon;
            wagon.AddComponent<Rigidbody>().isKinematic = true;
            WagonScript rolling = wagon.AddComponent<WagonScript>();
            rolling.speed = 10;
            rolling.WheelsFront = Host.Make("WagonWheelsFront");
            rolling.WheelsBack = Host.Make("WagonWheelsBack");
            rolling.WheelsFront.AddComponent<BoxCollider>();
            rolling.WheelsBack.AddComponent<BoxCollider>();
            top = Host.Make("WagonTop", wagon.transform);
            top.transform.localPosition = new Vector3(0, 3, 0);
            WagonMiddleTrigger middle = Host.Make<WagonMiddleTrigger>("WagonMiddle", wagon.transform);
            middle.WagonTop = top;
            middle.gameObject.AddComponent<BoxCollider>();

            // The waypoint is narrow, 4 wide at x 1, and turned 20 degrees about y. The wagon
            // takes up that turn as it passes.
            WayPoint turn = Gate<WayPoint>("PA", 20, 4);
            turn.transform.position = new Vector3(1, 0, 20);
            turn.transform.rotation = Quaternion.Euler(0, 20, 0);
            Gate<loadScenePartScript>("LoadPart", 30).scenePartName = "theHill2";
            Host.Make("Part1");
            Host.Make("Rocks");
            Gate<UnloadScenePart>("UnloadPart", 40).scenePartName = "Part1";
            Gate<UnloadGameObject>("UnloadRocks", 45).scenePartName = "Rocks";
            Gate<LevelEndScript>("End", 60);
        });
        Launch("theHill");
        Play();
        Transform wagon = GameObject.Find("Wagon").transform;

        Seconds(1);
        // At speed 10 the wagon is near z 10 after one second, with the camera riding 7 above it.
        Assert.Equal(10f, wagon.position.z, 0);
        Assert.Equal(wagon.position + Vector3.up * 7, Camera.main.transform.position);
        Seconds(1.9f);
        Assert.True(wagon.forward.x > 0.1f);
        // After the waypoint the wagon heads toward +x and the top has slid sideways. The load
        // gate has brought in Part2 while Part1 stays.
        Assert.True(top.transform.localPosition.x > 0.2f);
        Assert.NotNull(GameObject.Find("Part2"));
        Assert.NotNull(GameObject.Find("Part1"));
        Seconds(1.5f);
        Assert.Null(GameObject.Find("Part1"));
        Assert.Null(GameObject.Find("Rocks"));
        Assert.Null(GameObject.Find("PanelLvlEnd(Clone)"));
        Seconds(2.5f);
        Assert.NotNull(GameObject.Find("PanelLvlEnd(Clone)"));
        Assert.True(Root.gamePaused);
    }
}
