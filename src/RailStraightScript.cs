using UnityEngine;

public class RailStraightScript : MonoBehaviour {

    private bool already_on_rail;

    public GameObject PA;
    public GameObject PB;

    // Use this for initialization
    void Start()
    {
        already_on_rail = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Every hit toggles the flag, so the first hit marks the rail entered and the second marks it
    /// left.
    /// </summary>
    public void WaypointHit(Collider gameCollider)
    {
        if (!already_on_rail)
        {
            already_on_rail = true;
        }

        else
        {
            already_on_rail = false;
        }
    }
}
