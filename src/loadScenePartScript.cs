/*
 * Additively loads the scene named scenePartName when a wagon wheel enters this trigger, at most
 * once per component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadScenePartScript : MonoBehaviour {

    public string scenePartName;
    bool loading;

    void Awake()
    {
        loading = false;
    }

    void OnTriggerEnter(Collider gameCollider)
    {
        if (!loading)
        {
            // An empty scenePartName disables the trigger.
            if (scenePartName.Length > 0)
            {
                if (gameCollider.name == "WagonWheelsFront" || gameCollider.name == "WagonWheelsBack")
                {
                    // loading is set before the load starts, so the second wheel entering does not
                    // load the scene twice.
                    loading = true;
                    SceneManager.LoadSceneAsync(scenePartName, LoadSceneMode.Additive);
                }
            }
        }
    }
}
