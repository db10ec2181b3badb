/*
 * Reports the level end to the scene's WagonTypeScene when a wagon wheel collider enters this
 * trigger.
 */
using UnityEngine;

public class LevelEndScript : MonoBehaviour 
{

	void OnTriggerEnter(Collider gameCollider)
	{
		if(gameCollider.name == "WagonWheelsFront" || gameCollider.name == "WagonWheelsBack")
		{
			GameObject.Find("GEnv").GetComponent<WagonTypeScene>().LevelEnded();
		}
	}

}
