/*
 * A lance that hurts the player on contact while moving, and removes itself ten seconds after
 * realStart is called. Until realStart, it never times out.
 */
using UnityEngine;

public class lanceDeathscript : MonoBehaviour {

    float autoDestruct;
    bool started;
	// Use this for initialization
	void Start () {
        // Start sets a deadline but leaves started false, so nothing is destroyed until realStart
        // restarts the countdown.
        autoDestruct = Time.time + 10f;
        started = false;
	}

    public void realStart()
    {
        autoDestruct = Time.time + 10f;
        started = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (started) {
            if (autoDestruct < Time.time) { Destroy(gameObject); }
        }
	}

    void OnTriggerEnter(Collider gameCollider)
    {
        if (gameCollider.name == "PlayerAvatar")
        {
            Rigidbody rBody = gameObject.GetComponent<Rigidbody>();
            if (rBody != null) {
                // Only a lance moving faster than 0.2 on some axis does harm. A hit resets the
                // combo multiplier on GEnv's TapScreen and takes 25 health through its
                // FreeMoveScript.
                if(Mathf.Abs(rBody.velocity.x)>0.2f || Mathf.Abs(rBody.velocity.y)>0.2f || Mathf.Abs(rBody.velocity.z)>0.2f){
                    GameObject env= GameObject.Find("GEnv");
                    if(env!=null){
                        env.GetComponent<TapScreen>().ResetComboMult();
                        env.GetComponent<FreeMoveScript>().decreaseHealth(25f);
                    }
                    Singleton<GameRoot>.Instance.SND.PlayOuchSound();
                }
            }
        }
    }
}
