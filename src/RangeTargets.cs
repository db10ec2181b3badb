/*
 * Runs waves of targets over the RangeBlock children. Awake splits 0 to 100 into equal sections,
 * one per allowed target type, and sets the wave count, and Start gives every block a simple
 * target. Each block calls CheckBlocsStatus when it finishes lowering. Once no block holds a
 * simple or gold target, all raised blocks are lowered, and when all are ready a new wave is
 * rolled, until limited waves run out and the blocks rise with no target.
 */
using UnityEngine;

public class RangeTargets : MonoBehaviour
{
    public int numberWaves;

    public bool CanHaveSimpleTarget, CanHaveCrossedTarget, CanHaveSuperTarget;

    private bool unlimited;
    private int waveLeft;

    private bool ended;

    private int nbChoices;
    private float Section;

    RangeBlock[] Blocs;

	// Use this for initialization
	void Awake () {

        ended = false;

        int tmpNb = 0;
        if (CanHaveCrossedTarget)
        {
            tmpNb++;
        }

        if (CanHaveSimpleTarget)
        {
            tmpNb++;
        }

        if (CanHaveSuperTarget)
        {
            tmpNb++;
        }

        // With no type allowed, simple targets are switched on, so Section never divides by zero.
        if (tmpNb == 0)
        {
            tmpNb = 1;
            CanHaveSimpleTarget = true;
        }

        Section = 100f / tmpNb;

        // Zero or negative waves mean unlimited; waveLeft is then never decremented.
        if(numberWaves <= 0)
        {
            unlimited = true;
            waveLeft = 1;
        }

        else
        {
            unlimited = false;
            waveLeft = numberWaves;
        }
	}

    void Start()
    {
        //every child is a Range Block
        Blocs = gameObject.GetComponentsInChildren<RangeBlock>();

        //Put the first target on each block
        foreach (RangeBlock r in Blocs)
        {
            r.AddTargetAndStandUp(1);
        }
    }

    private int RandTargetType()
    {
        float tmpRand = Random.Range(0f, 100f);
        int tmpStep = 0;

        // tmpStep is the section the roll falls in, e.g. with crossed and type 2 allowed Section
        // is 50, and a roll of 73 gives step 1. Steps map in order crossed, simple, type 2 over
        // the allowed types only, and any step with no matching case gives simple.
        while (tmpRand > Section)
        {
            tmpRand -= Section;
            tmpStep++;
        }

        if (tmpStep == 0 && CanHaveCrossedTarget)
        {
            return 0;
        }

        else if (tmpStep == 0 && CanHaveSimpleTarget)
        {
            return 1;
        }

        else if (tmpStep == 0 && CanHaveSuperTarget)
        {
            return 2;
        }


        //task 2
        else if (tmpStep == 1 && CanHaveCrossedTarget && CanHaveSimpleTarget)
        {
            return 1;
}

        else if (tmpStep == 1 && CanHaveSimpleTarget && CanHaveSuperTarget)
        {
            return 2;
        }

        else if (tmpStep == 1 && CanHaveCrossedTarget && CanHaveSuperTarget)
        {
            return 2;
        }

        //task 3
        else if (tmpStep == 2 && CanHaveCrossedTarget && CanHaveSimpleTarget && CanHaveSuperTarget)
        {
            return 2;
        }

        return 1;
    }

	public void CheckBlocsStatus()
    {
        if (!ended)
        {
            //presence deja une cible ?
            bool somethingLeft = false;
            foreach (RangeBlock r in Blocs)
            {
                if (r.targetLeft())
                {
                    somethingLeft = true;
                    break;
                }
            }

            // puis dispo
            bool donereArm = true;

            // While any block holds a non-crossed target, the wave stays as it is.
            if (somethingLeft)
            {
                donereArm = false;
            }

            else
            {
                //test si dispo avant de mettre tout à terre
                foreach (RangeBlock r in Blocs)
                {
                    if (!r.TargetIsReadyToReArm())
                    {
                        donereArm = false;
                        break;
                    }
                }

                // PutDown ignores blocks already heading to 0, so calls from blocks that finish
                // lowering first only lower those still raised; the last block to reach 0 finds
                // all ready and triggers the re-arm.
                if (!donereArm)
                {
                    //mettre tout à terre
                    foreach (RangeBlock r in Blocs)
                    {
                        r.PutDown();
                    }
                }
            }

            if (donereArm)
            {
                if (!unlimited)
                {
                    // With numberWaves 2, the first re-arm leaves 1 and rolls a new wave, and the
                    // second ends the range and sends every block to 90 with no target, so the
                    // Start wave plus one rolled wave are played.
                    waveLeft--;

                    if (waveLeft == 0)
                    {
                        ended = true;

                        //put every one down !
                        foreach (RangeBlock r in Blocs)
                        {
                            r.StandUpWithOutTarget();
                        }
                    }
                }

                if (!ended)
                {
                    //refresh all targets
                    int blockCount = Blocs.Length;
                    int blockIndex = 0;

                    bool notAllZero = false;
                    foreach (RangeBlock r in Blocs)
                    {
                        int randT = 0;

                        randT = RandTargetType();

                        if (randT > 0)
                        {
                            notAllZero = true;
                        }

                        // Uses the earlier flag, so only the final block rerolls, and only when a type
                        // other than crossed is allowed: with crossed alone the wave stays crossed.
                        while (randT == 0 && !notAllZero && blockIndex == blockCount - 1 && (CanHaveSimpleTarget || CanHaveSuperTarget))
                        {
                            randT = RandTargetType();
                        }

                        r.AddTargetAndStandUp(randT);

                        blockIndex++;
                    }
                }
            }
        }
    }
}
