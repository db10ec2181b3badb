using UnityEngine;

/// <summary>
/// Keeps the object turned away from the camera and removes it 1 second after Awake.
/// </summary>
public class faceTheCamera : MonoBehaviour {

    public Camera cam;
    private float timer;
	// Use this for initialization
	void Awake () {
        timer = Time.time;

    }
	
	// Update is called once per frame
	void Update () {
        if (cam != null) {
            gameObject.transform.forward = gameObject.transform.position - cam.transform.position;
        }

        if (Time.time - timer > 1) {
            Destroy(gameObject);
        }
	}
}
