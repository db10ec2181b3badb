/*
 * Drives the gyro tutorial by enabling the first Target and counting targets knocked down through
 * TargetDown. After five targets it switches the animated phone hint from tilting up to turning
 * sideways, and it ends at eleven targets or when a 180 second countdown expires. Each frame it
 * keeps the game unpaused while the tutorial runs and aims the camera from the GyroCamera
 * quaternion. A ray from Viseur picks the touch hint when a Target is aimed at and the move hint
 * otherwise, and the phone image swings back and forth.
 */
using UnityEngine;

public class  GyroTutorial : MonoBehaviour 
{
	//Game Camera (the player view)
	public Camera MainCamera;

	//Viseur du joueur pour toucher les cibles
	//Le viseur est suffisamment avancé dans la scène pour détaécter les cibles lointaines
	public GameObject Viseur;

	public GameObject CameraSupport;

	public GameObject ImgConteneur;
	public GameObject ImgMobile;
	public GameObject MobileTouch;
	public GameObject MobileMove;
	public GameObject MobileFinger;
	public GameObject PanelEnd;

	public GameObject AvatarRight;
	public GameObject AvatarWrong;

	/// <summary>
	/// The phone hint angle swings between about -45 and 45 degrees at 100 degrees per second, one
	/// full cycle per 1.8 seconds.
	/// </summary>
	private float _ang;
	
	private bool tryingUp;
	private bool tryingSides;
	
	private bool adding;
	
	private Quaternion ImgMobQuatInit;
	/// <summary>
	/// This is the countdown in seconds. It runs on scaled time, so it freezes while Time.timeScale
	/// is 0.
	/// </summary>
	private float realTimeInSec;
	private bool loadingMenu;
	private int nbTargetDown;
	// Use this for initialization
	void Start () 
	{
		nbTargetDown = 0;
		ImgMobQuatInit = ImgMobile.transform.rotation;

		_ang = 0f;
		adding = true;
		tryingUp = true;
		tryingSides = false;
		realTimeInSec = 180f;
		loadingMenu = false;


		Singleton<GameRoot>.Instance.Include();
		
		// Zeroes the gyro camera's accumulated angles so the tutorial starts looking straight
		// ahead.
		Singleton<GameRoot>.Instance.GYRO.ReCalibrate();
		Singleton<GameRoot>.Instance.SND.StopAllMusic();
		Singleton<GameRoot>.Instance.SND.PlayTheWildWest();
		GameObject Targs = GameObject.Find("Targets").GetComponent<TargetScript>().gameObject;
		foreach (Transform child in Targs.transform) 
		{
			// Only the first child tagged Target is activated, because of the break.
			if(child.gameObject.tag == "Target")
			{
				child.gameObject.SetActive(true);
				break;
			}
		}
		AvatarRight.GetComponent<Animator>().SetBool("MovePhoneRight", true);
		AvatarWrong.GetComponent<Animator>().SetBool("MovePhoneWrong", true);
	}

	public void TargetDown()
	{
		nbTargetDown++;
		// The fifth target switches the hint from the up axis to the sides axis.
		if(nbTargetDown > 4)
		{
			tryingUp = false;
			tryingSides = true;
		}
		// The check is for exactly 11, so the end panel and pause happen once.
		if(nbTargetDown==11)
		{
			Debug.Log ("11 Targets Down ! showing End Panel");
			Viseur.gameObject.SetActive(false);
			MobileMove.gameObject.SetActive(false);
			MobileTouch.gameObject.SetActive(false);
			PanelEnd.SetActive(true);
			GameObject.Find("Canvas").GetComponent<InGameMenu>().ClickPause();
		}
	}

	void ShowMobileTouch()
	{
		MobileTouch.gameObject.SetActive(true);
		MobileMove.gameObject.SetActive(false);
	}

	void ShowMobileMove()
	{
		MobileMove.gameObject.SetActive(true);
		MobileTouch.gameObject.SetActive(false);
	}
	
	void Update () 
	{
		// While fewer than 11 targets are down, any pause is undone each frame. After the
		// eleventh, the pause from TargetDown holds.
		if(Singleton<GameRoot>.Instance.gamePaused && nbTargetDown < 11)
		{
			GameObject.Find("Canvas").GetComponent<InGameMenu>().ClickPlay();
		}
		if(nbTargetDown < 11)
		{
			//On fait un raycast
			RaycastHit Hit = new RaycastHit();
			bool hitCaught = Physics.Raycast(Viseur.transform.position, Viseur.transform.forward, out Hit, 1000f);
			if(hitCaught)
			{
				if(Hit.transform.gameObject.tag == "Target")
				{
					ShowMobileTouch();
				}else
				{
					ShowMobileMove();
				}
			}else
			{
				ShowMobileMove();
			}

		}
		Quaternion gQ = CameraSupport.transform.rotation * Singleton<GameRoot>.Instance.GYRO.GetGyroQuatReady();
		MainCamera.transform.rotation = gQ;
		
		Viseur.transform.position = MainCamera.transform.position;
		Viseur.transform.rotation = MainCamera.transform.rotation;
		Viseur.transform.position += Viseur.transform.forward*2.5f;

		if(!loadingMenu)
			realTimeInSec -= Time.deltaTime;
		// loadingMenu makes the end panel spawn only once and stops the timer.
		if(realTimeInSec <= 0f && !loadingMenu)
		{
			Instantiate(Resources.Load("PanelLvlEnd",typeof(GameObject)));
			loadingMenu = true;

			realTimeInSec = 0f;
			Viseur.SetActive(false);

			GameObject.Find("Canvas").GetComponent<InGameMenu>().HideInterface();

		}
		
		//Test Image Mobile
		
		if(adding)
			_ang += (100) * Time.deltaTime;
		else
			_ang -= (100) * Time.deltaTime;
		
		if(_ang>=45 && adding)
			adding=false;
		
		if(_ang<=-45 && !adding)
			adding=true;
		
		// The phone image floats 5 units ahead of the camera and 1.5 units above its centre,
		// facing back toward it.
		ImgConteneur.transform.position = MainCamera.transform.position + MainCamera.transform.forward*5f + MainCamera.transform.up*1.5f;
		Quaternion qua = Quaternion.identity;
		if(tryingUp)
			qua = Quaternion.AngleAxis(_ang, Vector3.forward);
		else if(tryingSides)
			qua = Quaternion.AngleAxis(_ang, Vector3.up);
		
		ImgConteneur.transform.forward = MainCamera.transform.forward * -1;
		ImgConteneur.transform.rotation *= Quaternion.AngleAxis(90, Vector3.up);
		ImgMobile.transform.localRotation = ImgMobQuatInit * qua;
		
		// The finger slides along local x with the swing, reaching -0.9 at 45 degrees.
		MobileFinger.transform.localPosition = new Vector3(-(Mathf.Abs(_ang))/50, 0f, 0f);
	}

	public void ClickBtnMenu()
	{
		PanelEnd.GetComponent<PanelEndTutorial>().BtnMenu();
	}
}
