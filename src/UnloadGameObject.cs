/*
 * Destroys the object named by scenePartName the first time a collider named WagonWheelsFront or
 * WagonWheelsBack enters this trigger; an empty name turns it off.
 */
using UnityEngine;

public class UnloadGameObject : MonoBehaviour
{
    public string scenePartName;
    bool unloading;
    void Awake()
    {
        unloading = false;
    }

    void OnTriggerEnter(Collider gameCollider)
    {
        if (!unloading && scenePartName.Length > 0)
        {
            if (gameCollider.name == "WagonWheelsFront" || gameCollider.name == "WagonWheelsBack")
            {
                // Set before the lookup, so the second wheel and later hits do nothing even when
                // no object was found.
                unloading = true;
                GameObject scenePart = GameObject.Find(scenePartName);
                if (scenePart != null)
                    Destroy(scenePart);
            }
        }
    }
}
