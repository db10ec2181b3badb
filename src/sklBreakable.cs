/*
 * A hittable part whose Hit takes one life from the parent's SKL_IA, or all of its life when
 * lethalPart is set.
 */
using UnityEngine;

public class sklBreakable : MonoBehaviour {

    public int pointsPerHit;
    public bool useComboMult;
    public bool increaseComboMult;
    public bool lethalPart;

    public void Hit()
    {
        if (!lethalPart)
        {
            // The direct parent must carry SKL_IA.
            gameObject.transform.parent.GetComponent<SKL_IA>().removeLife(1);
        }
        else
        {
            gameObject.transform.parent.GetComponent<SKL_IA>().removeAllLife();
        }

    }

}
