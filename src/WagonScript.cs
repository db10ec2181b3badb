/*
 * Drives a rail wagon. WagonScript moves the wagon's rigidbody forward each physics step and
 * steers it by averaging the flattened headings of its front and back wheel objects. WayPoint
 * triggers align a wheel to the waypoint's axis as the wheel passes. WagonMiddleTrigger slides a
 * top object onto waypoints named PA or PB. WagonTypeScene ties the camera and a sight to the
 * wagon plus the gyro rotation each frame, and opens the end panel once. WayPoint and
 * loadScenePartScript test for the wheel names WagonWheelsFront and WagonWheelsBack.
 */
using UnityEngine;

public class WagonMiddleTrigger : MonoBehaviour {

    public GameObject WagonTop;

    void OnTriggerEnter(Collider gameCollider)
    {
        if (gameCollider.GetComponent<WayPoint>() != null)
        {
            if (gameCollider.name == "PA" || gameCollider.name == "PB")
            {
                // Only the waypoint's x and z are taken; WagonTop keeps its own height.
                Vector3 newPos = new Vector3(gameCollider.transform.position.x, WagonTop.transform.position.y, gameCollider.transform.position.z);
                WagonTop.transform.position = newPos;
            }
        }
    }
}

public class WagonScript : MonoBehaviour {

    public GameObject WheelsFront;
    public GameObject WheelsBack;
    public float speed;

    void FixedUpdate() {
        gameObject.GetComponent<Rigidbody>().MovePosition(gameObject.transform.position + gameObject.transform.forward * Time.deltaTime * speed);
        // Both wheel headings are flattened to the horizontal plane and normalized, so steering
        // compares yaw only.
        Vector3 fwW = Vector3.Normalize(new Vector3(WheelsFront.transform.forward.x, 0, WheelsFront.transform.forward.z));
        Vector3 bkW = Vector3.Normalize(new Vector3(WheelsBack.transform.forward.x, 0, WheelsBack.transform.forward.z));
        // A dot below 1 means the wheels disagree, and the body then faces their average. For
        // example, headings along +x and +z give (0.5,0,0.5). The body's current pitch is kept in
        // y before normalizing, which turns that into about (0.71,0,0.71) when the pitch is 0.
        if (Vector3.Dot(fwW, bkW) < 1) {
            Vector3 newFront = (fwW + bkW) / 2;
            newFront.y = gameObject.transform.forward.y;
            newFront = Vector3.Normalize(newFront);
            gameObject.transform.forward = newFront;
        }

        // The wheels are placed 2.5 units ahead and behind along the new heading, after steering,
        // so they follow it.
        WheelsFront.transform.position = gameObject.transform.position + gameObject.transform.forward * 2.5f;
        WheelsBack.transform.position = gameObject.transform.position + gameObject.transform.forward * -2.5f;

        // Speed changes only while a 1-unit downward ray hits something. A positive forward.y
        // lowers it and a negative one raises it, then it is clamped to the range 2 to 15.
        if (Physics.Raycast(gameObject.transform.position, Vector3.down, 1f))
        {
            //less boost when going up
            speed -= gameObject.transform.forward.y * Time.deltaTime;
            if (speed < 2) {
                speed = 2;
            }
            if (speed > 15)
            {
                speed = 15;
            }
        }
    }

    void Update() {
        // The wheel placement is repeated in every rendered frame as well as each physics step.
        WheelsFront.transform.position = gameObject.transform.position + gameObject.transform.forward * 2.5f;
        WheelsBack.transform.position = gameObject.transform.position + gameObject.transform.forward * -2.5f;
    }
}

public class WagonTypeScene : MonoBehaviour {

    public GameObject Wagon;
    public Camera MainCamera;
    private float elapsed;
    public GameObject Viseur;
    private bool loadingMenu;


    protected void Start()
    {
        Singleton<GameRoot>.Instance.Include();
        Singleton<GameRoot>.Instance.GYRO.ReCalibrate();

        Singleton<GameRoot>.Instance.SND.StopAllMusic();
        Singleton<GameRoot>.Instance.SND.PlayTheWildWest();
        // Setting elapsed 30 seconds in the past puts the first unpaused Update over the 29-second
        // mark, so the wagon noise plays at once.
        elapsed = Time.time - 30;
        loadingMenu = false;
    }

    protected void Update()
    {
        // While the game is not paused, PlayWagonNoise is called once 29 seconds have gone by
        // since elapsed, which then restarts the interval.
        if (!Singleton<GameRoot>.Instance.gamePaused && Time.time - elapsed > 29) {
            elapsed = Time.time;
            Singleton<GameRoot>.Instance.SND.PlayWagonNoise();
        }

        // The gyro rotation is applied in the wagon's frame, so device tilt adds to the track's
        // turns. The camera sits 7 units along the wagon's up.
        Quaternion MainNewRotation = Wagon.transform.rotation * Singleton<GameRoot>.Instance.GYRO.GetGyroQuatReady();

        MainCamera.transform.rotation = MainNewRotation;
        MainCamera.transform.position = Wagon.transform.position + Wagon.transform.up * 7;

        Viseur.transform.position = MainCamera.transform.position;
        Viseur.transform.rotation = MainCamera.transform.rotation;
        // The sight copies the camera pose, then moves 2.5 units ahead along its own forward to
        // stay centred in view.
        Viseur.transform.position += Viseur.transform.forward * 2.5f;
    }

    public void LevelEnded()
    {
        // loadingMenu makes PanelLvlEnd appear only once per component, however often LevelEnded
        // is called.
        if (!loadingMenu)
        {
            Instantiate(Resources.Load("PanelLvlEnd", typeof(GameObject)));
            loadingMenu = true;
            Viseur.SetActive(false);
            GameObject.Find("Canvas").GetComponent<InGameMenu>().HideInterface();
        }
    }
}

public class WayPoint : MonoBehaviour {

    void OnTriggerEnter(Collider gameCollider)
    {
        if (gameCollider.name == "WagonWheelsFront" || gameCollider.name == "WagonWheelsBack")
        {
            // The wheel takes the waypoint's axis in whichever sign is nearer its heading, so a
            // wheel crossing backwards is not spun around.
            if (Vector3.Dot(gameCollider.transform.forward, gameObject.transform.forward) > 0)
            {
                gameCollider.transform.forward = gameObject.transform.forward;
            }
            else {
                gameCollider.transform.forward = -gameObject.transform.forward;
            }
        }
    }
}

public class WagonWheelsScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
