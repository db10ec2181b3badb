/*
 * Builds a bare scenery scene with the camera at the origin and checks scenery scripts by their
 * transforms and Animator flags after simulated time. One test drives the characters. The other
 * checks extruded UI text, the hitInfo3d pop-up, the flying text and the start pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTests : GameTest
{
    /// <summary>
    /// Every actor gets an Animator, and all but AvatarIA and BirdScript also get a NavMeshAgent.
    /// The script T is added last.
    /// </summary>
    private static T Actor<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = Host.Make(name);
        go.transform.position = position;
        go.AddComponent<Animator>();
        if (typeof(T) != typeof(AvatarIA) && typeof(T) != typeof(BirdScript)) go.AddComponent<NavMeshAgent>();
        return go.AddComponent<T>();
    }

    private static void Enter(System.Action build)
    {
        // The build callback runs as the scene loads, after the camera at the origin is made.
        Host.RegisterScene("scenery", () => { Scenes.MainCamera(Vector3.zero); build(); });
        Launch("scenery");
    }

    [Fact]
    public void CharactersIdleWanderFollowAndFly()
    {
        AvatarIA cowboy = null;
        NinaScript nina = null;
        TingScript ting = null;
        BirdScript bird = null;
        Enter(() =>
        {
            cowboy = Actor<AvatarIA>("Cowboy", Vector3.zero);
            cowboy.isWW = true;
            nina = Actor<NinaScript>("Nina", new Vector3(0, 0, 0));
            ting = Actor<TingScript>("Ting", new Vector3(30, 0, 0));
            bird = Actor<BirdScript>("Bird", new Vector3(5, 0, 5));
        });
        // One frame lets the actors start before Nina's position is taken as the reference.
        Host.Frames(1);
        Vector3 start = nina.transform.position;
        Seconds(1);
        Animator baby = nina.GetComponent<Animator>();
        Assert.True(Vector3.Distance(start, nina.transform.position) > 1);
        Assert.True(baby.GetBool("Crawling") || baby.GetBool("WalkingBaby"));
        Assert.True(Vector3.Distance(ting.transform.position, new Vector3(30, 0, 0)) > 2);
        Assert.Equal(1f, ting.GetComponent<Animator>().GetFloat("Forward"));

        Assert.Equal(5f, bird.transform.position.x);
        Assert.InRange(bird.transform.position.y, 0f, 7f);
        Assert.True(bird.GetComponent<Animator>().GetBool("Flying"));

        Animator pose = cowboy.GetComponent<Animator>();
        // Watching makes the cowboy sit after one frame without pointing his gun. Ending it clears
        // SitDown at once, before any frame runs.
        cowboy.playerStartWatching();
        Host.Frame();
        Assert.True(pose.GetBool("SitDown"));
        Assert.False(pose.GetBool("PointGun"));
        cowboy.playerEndWatching();
        Assert.False(pose.GetBool("SitDown"));
        bool rested = false;
        // Polls up to 320 frames of 0.05 s, 16 s in all, for the cowboy to reach Resting.
        for (int frame = 0; frame < 320 && !rested; frame++)
        {
            Host.Frame(0.05f);
            rested = pose.GetBool("Resting");
        }
        Assert.True(rested);
    }

    [Fact]
    public void PopUpsFadeRiseFaceTheCameraAndGoAndTextIsExtruded()
    {
        Text3DEffect extruded = null;
        textFlyFade flying = null;
        startPointer pointer = null;
        Enter(() =>
        {
            GameObject title = Host.Make("Title", null, true);
            title.AddComponent<Text>().text = "Gold Rush";
            extruded = title.AddComponent<Text3DEffect>();
            extruded.Extrude = extruded.Down = extruded.GlowShadow = true;
            extruded.size = 2;
            GameObject fly = Host.Make("Fly", null, true);
            fly.AddComponent<Text>().text = "+10";
            flying = fly.AddComponent<textFlyFade>();
            pointer = Host.Make("Pointer").AddComponent<startPointer>();
        });
        // Extrude, Down and GlowShadow with size 2 give four Shadow components, the second one
        // offset by (0, -6).
        Assert.Equal(4, extruded.GetComponents<Shadow>().Length);
        Assert.Equal(new Vector2(0, -6), extruded.GetComponents<Shadow>()[1].effectDistance);
        // Resetting the colour and running a frame still leaves four shadows, so no extra ones are
        // stacked.
        extruded.ResetObjectColor();
        Host.Frame();
        Assert.Equal(4, extruded.GetComponents<Shadow>().Length);

        GameObject hit = (GameObject)Object.Instantiate(Resources.Load("hitInfo3d"));
        hit.transform.position = new Vector3(0, 0, 10);
        hit.GetComponent<faceTheCamera>().cam = Camera.main;
        MultColor popup = hit.GetComponentInChildren<MultColor>();
        popup.setText(30, 3);
        Assert.Equal("x3", popup.tHitMult.text);
        // By 0.5 s the pop-up, 10 ahead of the camera, points along +z, has risen above 2 and has
        // faded.
        Seconds(0.5f);
        Assert.Equal(Vector3.forward, hit.transform.forward);
        Assert.True(popup.transform.position.y > 2);
        Assert.True(popup.tHitValue.color.a < 0.8f);
        Assert.InRange(pointer.transform.position.y, -5f, -4f);
        Assert.Equal(5f, flying.transform.position.y, 0);
        // By 1.1 s the pop-up has removed itself and the pointer has climbed to between -1.5 and
        // 0. The flying text is gone by 3.1 s.
        Seconds(0.6f);
        Assert.Null(GameObject.Find("hitInfo3d(Clone)"));
        Assert.InRange(pointer.transform.position.y, -1.5f, 0f);
        Seconds(2);
        Assert.Null(GameObject.Find("Fly"));
    }
}
