/*
 * Steers the camera and aiming reticle from the wagon and scores shots. Each frame, gyro attitude
 * (or mouse movement when the gyro is off) is turned into two accumulated look angles. The camera
 * is rotated relative to the wagon and placed above it, and Viseur is set 2.5 units ahead of it.
 * On a click or Fire1 that is not over UI while the game is unpaused, a ray from Viseur scores
 * targets with a combo multiplier, spawns a hitInfo3d popup, destroys the hit object and refreshes
 * uiPoints. AttachGyro, called from Start, picks gyro or mouse mode and builds referanceRotation
 * once.
 */
using UnityEngine;

public class GyroCamera : MonoBehaviour
{
	
	private const float lowPassFilterFactor = 0.2f;

	public GameObject Wagon;
	public Camera MainCamera;
	public GameObject Viseur;
	public UnityEngine.UI.Text uiPoints;

	
	private bool gyroEnabled = true;
	
	private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
	
	private Quaternion cameraBase = Quaternion.identity;
	private Quaternion calibration = Quaternion.identity;
	private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
	private Quaternion baseOrientationRotationFix =  Quaternion.identity;
	
	private Quaternion referanceRotation = Quaternion.identity;
	
	void Start() 
	{
		Singleton<GameRoot>.Instance.Include();
		Last_Init = false;
		AttachGyro();
		Combo_Mult = 1;

		uiPoints.text = "0";
	}
	
	private float Last_Ang_Up;
	private float Last_Ang_Right;
	private float Ang_Up;
	private float Ang_Right;
	private Quaternion Last_Quat;
	private bool Last_Init;
	private int Combo_Mult;

	void Update() 
	{
		if(gyroEnabled)
		{
			// referanceRotation is fixed in AttachGyro, so this undoes the base orientation and
			// the start-up calibration on every frame's raw attitude.
			Quaternion Q2 = referanceRotation * Input.gyro.attitude;
			Q2 = ConvertRotation(Q2) * GetRotFix();

			// These Atan2 terms extract two rotation angles in radians from the quaternion; only
			// their frame-to-frame change is used below.
			float T_Ang_Up = Mathf.Atan2(2 * Q2.y * Q2.w - 2 * Q2.x * Q2.z, 1 - 2 * Q2.y * Q2.y - 2 * Q2.z * Q2.z);
			float T_Ang_Right = Mathf.Atan2(2 * Q2.x * Q2.w - 2 * Q2.y * Q2.z, 1 - 2 * Q2.x * Q2.x - 2 * Q2.z * Q2.z);

			// On the first frame the previous angles are seeded with the current ones, so the
			// first delta is zero and the view starts on the wagon's forward.
			if((!Last_Init) )
			{
				Ang_Right = 0f;
				Last_Ang_Right = T_Ang_Right;
				Ang_Up = 0f;
				Last_Ang_Up = T_Ang_Up;
				Last_Init = true;
			}
			
			//Calcul direction haut bas
			Ang_Right -= (Last_Ang_Right-T_Ang_Right)*3;
			
			//Calcul direction droite gauche
			Ang_Up -= (Last_Ang_Up-T_Ang_Up)*3;
			
			// Storing the current readings makes the next frame's change incremental, and the
			// factor of 3 above amplifies device motion.
			Last_Ang_Right = T_Ang_Right;
			Last_Ang_Up = T_Ang_Up;

		}
		else
		{
			if(!Last_Init)
			{
				Ang_Right = 0f;
				Ang_Up = 0f;
				// Mouse y drives pitch and mouse x drives yaw. Each 500 pixels is one radian: a
				// 250 pixel move to the right raises Ang_Up by 0.5, about 28.6 degrees.
				Last_Ang_Right = Input.mousePosition.y;
				Last_Ang_Up = Input.mousePosition.x;
				Last_Init = true;
			}
			
			//Calcul direction haut bas
			Ang_Right += (Last_Ang_Right-Input.mousePosition.y)/500;
			
			//Calcul direction droite gauche
			Ang_Up -= (Last_Ang_Up-Input.mousePosition.x)/500;
			Last_Ang_Right = Input.mousePosition.y;
			Last_Ang_Up = Input.mousePosition.x;
		}
		
		// 57.29578 converts the accumulated radians to the degrees AngleAxis expects.
		Quaternion Q3 = Quaternion.AngleAxis(57.29578f*Ang_Right, Vector3.right);

		Quaternion Q4 = Quaternion.AngleAxis(57.29578f*Ang_Up, Vector3.up);
		
		// The look angles are applied in the wagon's frame, so the view turns with the wagon.
		Quaternion Q5 = Wagon.transform.rotation * Q3 * Q4;
		MainCamera.transform.rotation = Q5;
		
		
		// The camera rides 7 units along the wagon's up axis.
		MainCamera.transform.position = Wagon.transform.position + Wagon.transform.up*7;
		
		Viseur.transform.position = MainCamera.transform.position;
		Viseur.transform.rotation = MainCamera.transform.rotation;
		// The ray is cast from this point, so an object lying between the camera and the reticle
		// cannot be hit.
		Viseur.transform.position += Viseur.transform.forward*2.5f;


		// If any touch is over a UI element, the whole frame's shot is ignored.
		bool overObj = false,touched = false;
		foreach (Touch touch in Input.touches) 
		{
			touched = true;
			int fingerID = touch.fingerId;
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerID))
			{
				overObj = true;
				break;
			}

		}
		
		// The mouse check over UI runs only when there are no touches.
		if(!touched)
		{
			if(Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1"))
			{
				if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) 
				{
					overObj = true;
				}
			}
		}
		
		if(!Singleton<GameRoot>.Instance.gamePaused)
		{
			if(Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1"))
			{
				if(!overObj)
				{
					//On fait un raycast
					RaycastHit Hit = new RaycastHit();
					bool hitCaught = Physics.Raycast(Viseur.transform.position, Viseur.transform.forward, out Hit, 1000f);
					if(hitCaught)
					{
						// The base value is 10. Target keeps 10, TargetGold gives 50 and
						// GoldNugget gives 1000, and any other tag is handled by the combo-reset
						// branch.
						int Points = 10;
						if(Hit.transform.gameObject.tag == "Target"){

						}
						else if(Hit.transform.gameObject.tag == "TargetGold"){ 
							Points = 50;
						}
						else if(Hit.transform.gameObject.tag == "GoldNugget"){
							Points = 1000;
						}

						if(Hit.transform.gameObject.tag == "Target" || Hit.transform.gameObject.tag == "TargetGold")
						{
							int nbTimesPoint = 1;
							// A hit closer to the pivot than a quarter of the pivot-to-bounds.min
							// distance counts as centre and triples the points. A centred
							// TargetGold at combo 2 adds 50×3×2 = 300.
							if(Vector3.Distance(Hit.point,Hit.transform.position) < (Vector3.Distance(Hit.transform.gameObject.GetComponent<MeshCollider>().bounds.min,Hit.transform.gameObject.transform.position))/4)
							{
								//Touch en plein milieu
								nbTimesPoint = 3;
							}
							Points *= nbTimesPoint;

							Singleton<GameRoot>.Instance.score += Points*Combo_Mult;
							//on prévient la cible
							Hit.transform.gameObject.transform.parent.GetComponent<TargetScript>().TargetHit(Hit.transform.gameObject);
							
							GameObject hitInfo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
							
							// The popup grows with distance. A hit at 35 units gives 0.08 +
							// 30/3000 = 0.09, and anything under 6 units is clamped to 0.0803.
							float distGress = Hit.distance-5f;
							if(distGress<1) distGress = 1;
							float scal = 0.08f + distGress/3000;

							hitInfo.transform.localScale = new Vector3(scal,scal,scal);
							hitInfo.GetComponent<faceTheCamera>().cam = MainCamera;
							hitInfo.GetComponentInChildren<MultColor>().setText(Points,Combo_Mult);
							
							// The popup is pulled 2 units back toward the camera so it shows in
							// front of the target.
							hitInfo.transform.position = Hit.transform.position+ MainCamera.transform.forward*-2f;

							Destroy(Hit.transform.gameObject);

							uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
							
							// The combo is raised only after scoring, so the next target hit gets
							// the higher multiplier.
							Combo_Mult++;
						}
						else if(Hit.transform.gameObject.tag == "GoldNugget")
						{
							// A nugget ignores the combo and leaves it unchanged.
							Singleton<GameRoot>.Instance.score += Points;
							
							GameObject hitInfo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
							
							float distGress = Hit.distance-5f;
							if(distGress<1) distGress = 1;
							float scal = 0.08f + distGress/3000;
							
							hitInfo.transform.localScale = new Vector3(scal,scal,scal);
							hitInfo.GetComponent<faceTheCamera>().cam = MainCamera;
							hitInfo.GetComponentInChildren<MultColor>().setTextNoMult(Points);
							
							hitInfo.transform.position = Hit.transform.position+ MainCamera.transform.forward*-2f;
							
							Destroy(Hit.transform.gameObject);
							
							uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
						}
						else
						{
							// Hitting anything untagged, or missing everything below, resets the
							// combo to 1.
							Combo_Mult=1;
						}
						
					}	
					else
					{
						Combo_Mult=1;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only the accumulated angles are cleared, and the stored previous readings are kept, so the
	/// view snaps back to the wagon's forward and later motion continues from the current device
	/// pose.
	/// </summary>
	public void ReCalibrate()
	{
		Ang_Up=0;
		Ang_Right=0;
	}
	
	public void Restart()
	{
	}
	
	/// <summary>
	/// Input.gyro.enabled is only read here, not set. The order matters: the base orientation feeds
	/// the calibration, and both feed the reference rotation.
	/// </summary>
	private void AttachGyro()
	{   
		if (Input.gyro.enabled)
		{
			gyroEnabled = true;
			ResetBaseOrientation();
			UpdateCalibration(true);
			UpdateCameraBaseRotation(true);
			RecalculateReferenceRotation();
		}else
		{
			gyroEnabled = false;
		}
	}
	
	private void DetachGyro()
	{
		gyroEnabled = false;
	}
	
	private void UpdateCalibration(bool onlyHorizontal)
	{
		if (onlyHorizontal)
		{
			// The attitude-rotated backward vector is flattened (z dropped). A zero result falls
			// back to identity, so FromToRotation never gets a zero vector.
			var fw = (Input.gyro.attitude) * (-MainCamera.transform.forward);
			fw.z = 0;
			if (fw == Vector3.zero)
			{
				calibration = Quaternion.identity;
			}
			else
			{
				calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
			}
		}
		else
		{
			calibration = Input.gyro.attitude;
		}
	}
	
	private void UpdateCameraBaseRotation(bool onlyHorizontal)
	{
		if (onlyHorizontal)
		{
			// Flattens the camera forward onto the horizontal plane, with the same zero guard.
			var fw = MainCamera.transform.forward;
			fw.y = 0;
			if (fw == Vector3.zero)
			{
				cameraBase = Quaternion.identity;
			}
			else
			{
				cameraBase = (Quaternion.FromToRotation(MainCamera.transform.forward, fw));
			}
		}
		else
		{
			cameraBase = MainCamera.transform.rotation;
		}
	}
	
	private static Quaternion ConvertRotation(Quaternion q)
	{
		// Negates z and w, flipping handedness between the device attitude and Unity's frame.
		return new Quaternion(q.x, q.y, -q.z, -q.w); 
	}
	
	/// <summary>
	/// Returns identity, so baseOrientation stays a 90 degree turn about x.
	/// </summary>
	private Quaternion GetRotFix()
	{
		return Quaternion.identity;
	}
	
	private void ResetBaseOrientation() 
	{
		baseOrientationRotationFix = GetRotFix();
		baseOrientation = baseOrientationRotationFix * baseIdentity;
	}
	
	private void RecalculateReferenceRotation()
	{
		// Inverting both leaves the rotation that maps the start-up attitude to the base
		// orientation.
		referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
	}
	
}
