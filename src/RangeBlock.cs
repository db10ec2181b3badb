/*
 * One shooting-range block: a lever that swings between 0 and 90 degrees at 300 degrees per second
 * and carries a target prefab hooked to it. The parent RangeTargets arms it with
 * AddTargetAndStandUp and lowers it with PutDown. When the lever gets back to 0, it calls the
 * parent's CheckBlocsStatus, so the block needs a parent transform.
 */
using UnityEngine;

public class RangeBlock : MonoBehaviour
{
    /// <summary>
    /// Up is the direction flag for Update: false moves the angle toward 90 and true toward 0. Each
    /// flips when its end is reached, so a block at rest at 90 reads true and at 0 reads false.
    /// </summary>
    public bool Up;
    public GameObject Lever, Hook, Hooked;
    private float angle, toAngle;
    private int targetType; //0 = crossed, 1 = simple, 2 = gold

	// Use this for initialization
	void Awake ()
    {
        Up = false;
        Hooked = null;
        angle = 0;
        toAngle = 0;
        Lever.transform.localRotation = Quaternion.Euler(0, 0, 0);
	}

    public bool targetLeft()
    {
        // Crossed targets do not count as left; a destroyed hooked object also compares equal to
        // null in Unity.
        if (Hooked == null || targetType == 0)
        {
            return false;
        }

        else
        {
            return true;
        }
    }

    public bool TargetIsReadyToReArm()
    {
        if (!Up)
        {
            return true;
        }

        else
        {
            return false;
        }
    }

    public void StandUpWithOutTarget()
    {
        if (Hooked != null)
        {
            Destroy(Hooked);
            Hooked = null;
        }

        toAngle = 90;

        Up = false;
    }

	public void AddTargetAndStandUp(int tmptargetType)
    {
        //clear first if something there
        if (Hooked != null)
        {
            Destroy(Hooked);
            Hooked = null;
        }

        targetType = tmptargetType;

        if (tmptargetType == 0)
        {
            Hooked = Instantiate(Resources.Load("TargetCrossed")) as GameObject;
        }

        else if (tmptargetType == 1)
        {
            Hooked = Instantiate(Resources.Load("Target")) as GameObject;
        }

        else if (tmptargetType == 2)
        {
            Hooked = Instantiate(Resources.Load("TargetGold")) as GameObject;
        }

        Hooked.transform.localScale = new Vector3(0.5f, 0.3f, 0.5f);
        Hooked.transform.position = Hook.transform.position;
        // Parenting to the lever makes the target turn with it; reaching 90 degrees takes 0.3
        // seconds at 300 per second.
        Hooked.transform.SetParent(Lever.transform);

        toAngle = 90;

        Up = false;
    }    

	public void PutDown()
    {
        // Acts only on a block heading to 90, so repeated calls on a lowering or lowered block
        // change nothing.
        if(toAngle > 0)
        {
            toAngle = 0;
            Up = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (angle != toAngle)
        {
            if (!Up)
            {
                angle += Time.deltaTime * 300f;
                if (angle >= toAngle)
                {
                    angle = toAngle;

                    Up = true;
                }
            }

            else
            {
                angle -= Time.deltaTime * 300f;

                if (angle <= toAngle)
                {
                    angle = toAngle;

                    Up = false;

                    RangeTargets range = gameObject.transform.parent.GetComponent<RangeTargets>();
                    if(range != null)
                    {
                        range.CheckBlocsStatus();                    
                    }
                }
            }

            Lever.transform.localRotation = Quaternion.Euler(0, 0, -angle);
        }
    }
}
