using UnityEngine;

/// <summary>
/// Lever that raises a hooked target to 95° and then lowers it to 5°. Up true means the lever is on
/// its way down.
/// </summary>
public class LauncherBlock : MonoBehaviour 
{
	public bool Up;

	//Le 3Dmodel attachée au Levier
	public GameObject Lever;

	//le crochet pour accrocher la prise sur la cible
	public GameObject HookA;

	public GameObject HookedA;

	//angle rot du levier
	private float angle;

	//angle rot à atteindre pour le levier
	private float toAngle;

	//type de cible attachée
	private	int targetType;

	void Awake () 
	{
		Up = false;
		// angle differs from toAngle, so the first Update snaps the lever to 0.
		angle = 10f;
		toAngle = 0f;
		Lever.transform.localRotation = Quaternion.Euler(0,0,0);
		HookedA = null;
	}

	public bool TargetIsReadyToReArm()
	{
		if(!Up)
			return true;
		else
			return false;
	} 

	public void AddTargetAndStandUp(int tmptargetType)
	{
		// A lever holds at most one target, so any leftover one is destroyed first.
		if(HookedA != null)
		{
			Destroy(HookedA);
			HookedA = null;
		}
		targetType = tmptargetType;
		if(tmptargetType == 0)
		{
			HookedA = Instantiate(Resources.Load("TargetCrossed")) as GameObject;
		}else if(tmptargetType == 1)
		{
			HookedA = Instantiate(Resources.Load("skl_head")) as GameObject;
		}else if(tmptargetType == 2)
		{
			HookedA = Instantiate(Resources.Load("TargetGold")) as GameObject;
		}

		HookedA.transform.position = HookA.transform.position;
		// Parenting to the lever makes the target rise with it.
		HookedA.transform.SetParent(Lever.transform);
		targetType = tmptargetType;
		toAngle = 95f;
		Up = false;
	}

	void ThrowObject(GameObject obj)
	{
		if(obj != null)
		{
			obj.transform.SetParent(null);
			if(obj.GetComponent<Rigidbody>() == null)
			{
				obj.AddComponent<Rigidbody>();
			}

			//calcul de la direction
			Vector3 tmpVector3;

			// Throw direction is the block's horizontal forward plus a mostly upward jitter,
			// normalised, with a force between 1500 and 2500.
			tmpVector3 = Vector3.Normalize(Vector3.Normalize(new Vector3(base.gameObject.transform.forward.x,0,base.gameObject.transform.forward.z)) + Vector3.Normalize(new Vector3(Random.Range(-0.1f,0.1f),0.6f,Random.Range(-0.1f,0.1f))));
			tmpVector3 *= Random.Range(1500f,2500f);

			obj.GetComponent<Rigidbody>().AddForceAtPosition(tmpVector3, HookA.transform.position);
			Debug.Log ("Throw:" + tmpVector3);
		}
	}
	public void PutDown()
	{
		ThrowObject(HookedA);
		HookedA = null;
		//On met quand meme le barreau en position basse, pour l'animation
		if(toAngle>5)
		{
			toAngle = 5f;
			Up = true;
		}
	}
	
	void Update () 
	{
		if(angle != toAngle)
		{
			if(!Up)
			{
				// The lever rises at 400°/s and falls at 150°/s. Reaching the top throws the
				// target; PutDown sets Up only when it lowers the lever, so the first snap to 0
				// leaves it at rest and ready to re-arm.
				angle += Time.deltaTime*400f;
				if(angle >= toAngle)
				{
					angle = toAngle;
					PutDown();
				}
			}else
			{
				angle -= Time.deltaTime*150f;
				if(angle <= toAngle)
				{
					angle = toAngle;
					Up=false; 
				}
			}
			Lever.transform.localRotation = Quaternion.Euler(angle,0,0);
		}
	}
}
