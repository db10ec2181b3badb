/*
 * Runs a timed level seen through a gyro-steered camera. Start recalibrates the gyro and switches
 * the music, then each frame aims the camera and crosshair and counts the time down. When the
 * timer reaches zero, the end-of-level panel is spawned once and the crosshair, timer text and
 * Canvas interface are hidden.
 */
using UnityEngine;
using UnityEngine.UI;  

public class StaticGyroCamera : MonoBehaviour {
    public Camera MainCamera;
    public GameObject Viseur;
    public GameObject CameraSupport;

	public Text TxtTimeLeft;

    public int TimeInSec=30;
    private float realTimeInSec;
    private bool loadingMenu=false;

	void Start () {
        loadingMenu = false;

        Singleton<GameRoot>.Instance.Include();
        
        realTimeInSec = TimeInSec;
		TxtTimeLeft.text=TimeInSec.ToString();
		Singleton<GameRoot>.Instance.GYRO.ReCalibrate ();
		Singleton<GameRoot>.Instance.SND.StopAllMusic ();
		Singleton<GameRoot>.Instance.SND.PlayTheWildWest ();
    }

	void Update () {
        // The gyro rotation is applied in the support's frame, so rotating CameraSupport turns the
        // whole view.
        Quaternion q = CameraSupport.transform.rotation * Singleton<GameRoot>.Instance.GYRO.GetGyroQuatReady();
        MainCamera.transform.rotation = q;
        Viseur.transform.position = MainCamera.transform.position;
        Viseur.transform.rotation = MainCamera.transform.rotation;
        Viseur.transform.position += Viseur.transform.forward * 2.5f;

        // The field holds the truncated remaining time, so 29.7 seconds left shows as 29.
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
        if (realTimeInSec<=0 && !loadingMenu)
        {
            Instantiate(Resources.Load("PanelLvlEnd", typeof(GameObject)));

            // Setting loadingMenu stops the countdown and keeps this block from spawning a second
            // panel.
            loadingMenu=true;
            realTimeInSec=0;

            Viseur.SetActive(false);
            TxtTimeLeft.gameObject.SetActive(false);
            GameObject.Find("Canvas").GetComponent<InGameMenu>().HideInterface();
        }
    }
}
