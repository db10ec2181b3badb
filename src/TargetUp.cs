/*
 * Reveals the parent's Target children when triggered. The wagon's front wheels start a timed
 * sequence that activates one Target per step, either every frame or every 0.25 seconds, while
 * one-by-one groups show only the first Target at once.
 */
using UnityEngine;

public class TargetUp : MonoBehaviour
{
    float nextTarget;
    int nbTargetLeft;
    int nextTargetId;
    float delayBetweenTargets;

    void Update()
    {
        // The strict greater-than means a sequence started this frame begins on the next frame;
        // for example, 4 Targets with a 0.25 s delay appear over 0.75 s after the first.
        if (nbTargetLeft >0 && Time.time > nextTarget)
        {
            // The index counts only the Target children, so each step activates the next Target.
            int cTargetId=0;
            foreach (Transform child in transform.parent.transform)
            {
                if (child.gameObject.tag == "Target" && cTargetId==nextTargetId)
                {
                    child.gameObject.SetActive(true);
                }
                if (child.gameObject.tag == "Target") cTargetId++;
            }
            nextTargetId++;
            nbTargetLeft--;
            nextTarget = Time.time + delayBetweenTargets;
        }
    }

    void OnTriggerEnter(Collider gameCollider)
    {
        // One-by-one mode reacts to any collider and shows the first Target child.
        if (!this.GetComponentInParent<TargetScript>().TargetPopUpOneByOneAfterHit)
        {
            if (this.GetComponentInParent<TargetScript>().TargetPopUpAtOnce)
            {
                // A zero delay still shows only one Target per frame, since Update handles a
                // single step each time.
                delayBetweenTargets = 0.0f;
            }
            else
            {
                delayBetweenTargets = 0.25f;
            }
            // The delay is set for any collider, but only WagonWheelsFront starts or restarts the
            // sequence from the first Target.
            if (gameCollider.name == "WagonWheelsFront")
            {
                int totTargets = 0;
                foreach (Transform child in transform.parent.transform)
                {
                    if (child.gameObject.tag == "Target")
                    {
                        totTargets++;
                    }
                }
                nextTarget = Time.time;
                nbTargetLeft = totTargets;
                nextTargetId = 0;
            }
        }
        else
        {
            foreach (Transform child in transform.parent.transform)
            {
                if (child.gameObject.tag == "Target")
                {
                    child.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }
}
