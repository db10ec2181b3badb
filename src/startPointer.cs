/*
 * Bobs an object between its start position and five units below it, moving at ten units per
 * second.
 */
using UnityEngine;

public class startPointer : MonoBehaviour {

    bool goingDown;
    float decY;
    Vector3 initPos;

    // Use this for initialization
    void Start () {
        goingDown = true;
        decY = 0;
        initPos = gameObject.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        if (goingDown)
        {
            decY -= Time.deltaTime*10;
        }
        else
        {
            decY += Time.deltaTime*10;
        }
        if (decY < -5) {
            decY = -5;
            goingDown = false;
        }
        // Reaching 0 turns it back down, so one full cycle is about one second: 5 units each way
        // at 10 per second.
        if(decY>=0)
        {
            decY = 0;
            goingDown = true;
        }

        gameObject.transform.position = initPos + new Vector3(0, decY, 0);
	}
}
