/*
 * When the object named PlayerAvatar enters this trigger, the devMenuScript on the Canvas shows
 * its rate panel, and leaving hides it; nothing happens if no Canvas is found.
 */
using UnityEngine;

public class StarCapsuleTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider gameCollider){
		if (gameCollider.name == "PlayerAvatar") {
			GameObject Canvas = GameObject.Find ("Canvas");
			if (Canvas != null) {
				Canvas.GetComponent<devMenuScript> ().ShowPanelRate ();
			}
		}
	}
	void OnTriggerExit(Collider gameCollider){
		if (gameCollider.name == "PlayerAvatar") {
			GameObject Canvas = GameObject.Find ("Canvas");
			if (Canvas != null) {
				Canvas.GetComponent<devMenuScript> ().HidePanelRate ();
			}
		}
	}
}
