/*
 * Runs a timed level aimed by the gyro, with clay launchers added. Each object tagged Launcher at
 * Start gets AddTargetAndStandUp(1) two seconds in and then every four seconds. The countdown
 * shows whole seconds, and at zero the end panel is spawned once while the crosshair, timer and
 * Canvas interface are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticGyroCameraClayTraining : MonoBehaviour {
    public Camera MainCamera;
    public GameObject Viseur;
    public GameObject CameraSupport;

    public Text TxtTimeLeft;

    public int TimeInSec=30;
    private float realTimeInSec;
    private bool loadingMenu = false;

    private float nextLaunch;
    private GameObject[] Launchers;

    void Start()
    {
        loadingMenu = false;

        Singleton<GameRoot>.Instance.Include();

        realTimeInSec = TimeInSec;
        TxtTimeLeft.text = TimeInSec.ToString();
        Singleton<GameRoot>.Instance.GYRO.ReCalibrate();
        Singleton<GameRoot>.Instance.SND.StopAllMusic();
        Singleton<GameRoot>.Instance.SND.PlayTheWildWest();

        // Launchers are collected once here, so objects tagged later are never fired.
        Launchers = GameObject.FindGameObjectsWithTag("Launcher");
        nextLaunch = Time.time + 2.0f;
    }

    void Update()
    {
        // The gyro rotation is composed in the support's frame, and the crosshair then follows 2.5
        // units ahead of the camera.
        Quaternion q = CameraSupport.transform.rotation * Singleton<GameRoot>.Instance.GYRO.GetGyroQuatReady();
        MainCamera.transform.rotation = q;
        Viseur.transform.position = MainCamera.transform.position;
        Viseur.transform.rotation = MainCamera.transform.rotation;
        Viseur.transform.position += Viseur.transform.forward * 2.5f;

        TimeInSec = (int)realTimeInSec;
        if (!loadingMenu)
        {
            realTimeInSec -= Time.deltaTime;
            if (realTimeInSec < 6)
            {
                TxtTimeLeft.color = new Color(0.83137254901960784313725490196078f, 0.043137254901960784313725490196078f, 0.043137254901960784313725490196078f, 1f);
            }
            TxtTimeLeft.GetComponent<Text3DEffect>().ResetObjectColor();
        }
        TxtTimeLeft.text = TimeInSec.ToString();
        if (realTimeInSec <= 0 && !loadingMenu)
        {
            Instantiate(Resources.Load("PanelLvlEnd", typeof(GameObject)));

            // loadingMenu freezes the countdown and prevents a second end panel.
            loadingMenu = true;
            realTimeInSec = 0;

            Viseur.SetActive(false);
            TxtTimeLeft.gameObject.SetActive(false);
            GameObject.Find("Canvas").GetComponent<InGameMenu>().HideInterface();
        }

        // Launch timing does not check loadingMenu, so launches carry on after the end panel
        // appears.
        if (nextLaunch<Time.time)
        {
            foreach (GameObject go in Launchers)
            {
                go.GetComponent<LauncherBlock>().AddTargetAndStandUp(1);
            }
            nextLaunch = Time.time + 4f;
        }
    }
}
