/*
 * Floats a UI text upward at ten units per second, fades its alpha from 1 to 0 over three seconds,
 * then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class textFlyFade : MonoBehaviour {

    Text thisText;
    float life;

    void Start() {
        life = 3f;
        thisText = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
        gameObject.transform.position = gameObject.transform.position + gameObject.transform.up * Time.deltaTime * 10;
        // Alpha is life divided by 3; for example, 1.5 seconds in gives 0.5.
        thisText.color = new Color(thisText.color.r, thisText.color.g, thisText.color.b, life / 3f);
        life -= Time.deltaTime;

        if (life <= 0) {
            Destroy(gameObject);
        }
	}
}
