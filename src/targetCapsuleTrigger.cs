/*
 * Shows the dev menu's back-home panel while PlayerAvatar is inside this trigger, and hides it
 * when the avatar leaves. It works through the devMenuScript on Canvas.
 */
using UnityEngine;

public class targetCapsuleTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider gameCollider)
    {
        if (gameCollider.name == "PlayerAvatar")
        {
            GameObject can = GameObject.Find("Canvas");
            if (can != null)
            {
                // ShowPanelBackHome also closes any other open panel.
                can.GetComponent<devMenuScript>().ShowPanelBackHome();
            }
        }
    }

    void OnTriggerExit(Collider gameCollider)
    {
        if (gameCollider.name == "PlayerAvatar")
        {
            GameObject can = GameObject.Find("Canvas");
            if (can != null)
            {
                can.GetComponent<devMenuScript>().HidePanelBackHome();
            }
        }
    }
}
