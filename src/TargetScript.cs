/*
 * Manages a group of target children. Awake hides every Target and TargetGold child and counts the
 * Target ones, and TargetHit counts hits on Target children. Once all Targets have been hit, any
 * gold children are revealed, and in one-by-one mode each hit also reveals the next Target in
 * child order.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour {
    private bool hasGoldTarget = false;
    private int targetDown = 0;
    private int totalTargets = 0;

    public bool TargetPopUpAtOnce=false;
    public bool TargetPopUpOneByOneAfterHit=false;

	void Awake () {
        totalTargets = 0;
        targetDown = 0;
        hasGoldTarget = false;
        foreach (Transform child in transform)
        {
            if (child.gameObject.tag == "Target")
            {
                child.gameObject.SetActive(false);
                totalTargets++;
            }
            if (child.gameObject.tag == "TargetGold")
            {
                child.gameObject.SetActive(false);
                hasGoldTarget = true;
            }
        }
	}

    /// <summary>
    /// Walks the children in order and activates the first Target after hitObject; gotPrev is
    /// cleared so only one is shown, and none if hitObject is the last Target.
    /// </summary>
    void PopNextTarget(GameObject hitObject)
    {
        bool gotPrev = false;
        foreach (Transform child in transform)
        {
            if (child.gameObject.tag == "Target")
            {
                if (!gotPrev && child.gameObject == hitObject)
                {
                    gotPrev = true;
                }
                else if(gotPrev)
                {
                    child.gameObject.SetActive(true);
                    gotPrev = false;
                }
            }
        }
    }

    public void TargetHit(GameObject hitObject)
    {
        if (hitObject.tag == "Target")
        {
            targetDown++;
            if (this.TargetPopUpOneByOneAfterHit)
            {
                PopNextTarget(hitObject);
            }
            // Example: 3 Targets hit 3 times give targetDown 3 == totalTargets, so the gold
            // appears; hits on TargetGold never count.
            if (targetDown == totalTargets && hasGoldTarget)
            {
                foreach (Transform child in transform)
                {
                    if (child.gameObject.tag == "TargetGold")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
