/*
 * Follows music and effect sounds through a menu load and a level by reading the two AudioSources
 * on Root. The first plays one-shot effects and the second plays the music.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    private static AudioSource[] Sources => Root.GetComponents<AudioSource>();
    private static AudioSource Effects => Sources[0];
    private static AudioSource Music => Sources[1];

    [Fact]
    public void MusicStartsPausesResumesAndStopsAndEffectsAreQuieterFurtherAway()
    {
        Levels.Register<StaticGyroCamera>("theField", level =>
        {
            level.TimeInSec = 300;
            Levels.Target("far", new Vector3(0.4f, 2, 40));
        });
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        Assert.False(Music.isPlaying);
        // Menu music begins within 1.1 s of the load, and 2 s later the MusicLoader object is
        // gone.
        Seconds(1.1f);
        Assert.True(Music.isPlaying);
        Assert.Equal("Music/MenuTrack", Music.clip.name);
        Seconds(2);
        Assert.Null(GameObject.Find("MusicLoader"));

        Host.Load("theField");
        Assert.Equal("Music/TheWildWest", Music.clip.name);
        InGameMenu inGame = GameObject.Find("Canvas").GetComponent<InGameMenu>();
        inGame.ClickPause();
        Assert.False(Music.isPlaying);
        inGame.ClickPlay();
        Assert.True(Music.isPlaying);

        // The press fires at the far target 40 away, whose wood impact plays below full volume.
        // The miss that follows plays the ricochet at 0.1.
        Host.Mouse(0, 0, true);
        Host.Frame();
        Assert.Equal("Sounds/WoodImpact", Effects.lastOneShot.name);
        Assert.Equal(10f / 37.45f, Effects.lastOneShotVolume, 3);
        Host.Mouse(0, 0, false);
        Host.Frame();
        Click();
        Assert.Equal("Sounds/BulletRicochet", Effects.lastOneShot.name);
        Assert.Equal(0.1f, Effects.lastOneShotVolume, 3);

        // Once all music is stopped, Play no longer restarts it.
        Root.SND.StopAllMusic();
        inGame.ClickPlay();
        Assert.False(Music.isPlaying);
    }
}
