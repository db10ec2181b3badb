/*
 * When the collider named WagonWheelsFront enters, every sibling tagged Target or TargetGold under
 * the parent is deactivated, whether hit or not.
 */
using UnityEngine;

public class TargetDown : MonoBehaviour
{
    void OnTriggerEnter (Collider gameCollider){
		if (gameCollider.name == "WagonWheelsFront") {
			foreach(Transform child in transform.parent.transform){
                if (child.gameObject.tag == "Target" || child.gameObject.tag == "TargetGold")
                {
                    child.gameObject.SetActive(false);
                }
			}
		}
	}
}
