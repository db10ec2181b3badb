/*
 * Starts the dev scene unpaused and recalibrates the gyro. Each frame it orbits the camera around
 * CameraSupport using the gyro rotation; devMenuScript.PlayAs replaces CameraSupport with the new
 * avatar.
 */
using UnityEngine;

public class theDevScript : MonoBehaviour {

    public Camera MainCamera;
    public GameObject CameraSupport;
    private bool loadingMenu;

    void Start()
    {
        loadingMenu=false;
        Singleton<GameRoot>.Instance.Include();
        Singleton<GameRoot>.Instance.GYRO.ReCalibrate();

        GameObject can = GameObject.Find("Canvas");
        if (can != null)
        {
            devMenuScript dms = can.GetComponentInChildren<devMenuScript>();
            if (dms != null)
            {
                // Resets timeScale to 1 through ClickPlay, in case a previous pause left it at 0.
                dms.ClickPlay();
            }
        }
    }

    void Update()
    {

        Quaternion MainNewRotation = Singleton<GameRoot>.Instance.GYRO.GetGyroQuatReady();

        MainCamera.transform.rotation = MainNewRotation;
        // The camera is placed 10 units back along its own rotated forward and 8.5 up along the
        // support's up, so tilting the device swings it around the avatar.
        MainCamera.transform.position = CameraSupport.transform.position - (MainCamera.transform.forward*10) + CameraSupport.transform.up * 8.5f;
    }
}
