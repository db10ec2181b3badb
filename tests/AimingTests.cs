/*
 * Checks that the view follows input and that re-calibrating re-centres it afterwards. One level
 * steers with the device attitude and the wagon level with the mouse.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AimingTests : GameTest
{
    [Fact]
    public void TheDeviceAttitudeTurnsTheViewAndRecalibrateReCentresIt()
    {
        Levels.Register<StaticGyroCamera>("theField", level => level.TimeInSec = 300);
        // The attitude held at the start is taken as straight ahead, so the camera faces forward
        // despite the 10° tilt.
        Host.Gyro(Quaternion.Euler(10, 0, 0));
        Launch("theField");
        Play();
        Host.Frames(2);
        Camera cam = Camera.main;
        Assert.Equal(Vector3.forward, cam.transform.forward);

        Host.Gyro(Quaternion.Euler(10, 0, 0) * Quaternion.AngleAxis(30, Vector3.right));
        Host.Frames(2);
        // Precision 1 compares the angles to one decimal place.
        Assert.Equal(30f, Vector3.Angle(Vector3.forward, cam.transform.forward), 1);

        Root.GYRO.ReCalibrate();
        Host.Frames(2);
        Assert.Equal(Vector3.forward, cam.transform.forward);
    }

    [Fact]
    public void TheWagonCameraAimsWithTheMouseAndScoresItsOwnShots()
    {
        GyroCamera camera = null;
        GameObject centre = null;
        Levels.Register<GyroCamera>("wagonShooting", level =>
        {
            camera = level;
            TargetScript group = Host.Make<TargetScript>("Group");
            centre = Levels.Target("centre", new Vector3(0, 7, 20), "Target", group.transform);
            Levels.Target("nugget", new Vector3(0, 7, 30), "GoldNugget", group.transform);
        });
        Launch("wagonShooting");
        centre.SetActive(true);
        Play();
        Host.Frames(2);
        Assert.Equal(new Vector3(0, 7, 0), camera.MainCamera.transform.position);

        Click();
        Click();
        // Both targets lie straight ahead at z 20 and 30. The two clicks score 30 and 1000, 1030
        // in all, and the wagon camera shows the total in its own points text.
        Assert.Equal(30 + 1000, Root.score);
        Assert.Equal("1030", camera.uiPoints.text);

        Host.Mouse(250, 0, false);
        Host.Frames(2);
        // A 250-pixel horizontal move turns the view about 28.6°, and ReCalibrate brings it back
        // to forward.
        Assert.Equal(28.6f, Vector3.Angle(Vector3.forward, camera.MainCamera.transform.forward), 1);
        camera.ReCalibrate();
        Host.Frames(2);
        Assert.Equal(Vector3.forward, camera.MainCamera.transform.forward);
    }
}
