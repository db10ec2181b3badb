/*
 * Controls one enemy that turns to face the player each frame. It either guards a spot and throws
 * lances on a repeating cycle or, once it has a clear path to the player, chases, throws its one
 * lance and drains player health at close range. Damage comes in through removeLife or
 * removeAllLife, which lead to SKLDie; that strips colliders and breakable parts, plays the dying
 * animation and removes the object five seconds later. Timers are Time.time stamps compared in
 * each Update, and AttachLance attaches a lance prefab to the armature's right hand.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using App42Examples.GameScene;

public class SKL_IA : MonoBehaviour
{
    public bool startWithLance;

    public bool TowerGuard;
    public int NbHitsToDie;

    private bool hasLanceinHand;

    private NavMeshAgent NMA;
    private GameObject PlayerAv;
    private bool goingToPlayer;
    /// <summary>
    /// The time the current throw started; the release, the re-equip and the next throw are all
    /// timed from it.
    /// </summary>
    private float throwLance;

    private int global_life;

    private GameObject Lance;

    private bool busy;
    private bool spottedPlayer;

    private float PlayingSoundUntil;

    private float removeCorpse;
    private bool dead;

    Animator m_Animator;

    private GameObject thisArmature;

    void Start ()
    {
        dead = false;
        // Timers start in the past so the first throw and the first eat sound are not held back.
        PlayingSoundUntil = Time.time - 10f;

        spottedPlayer = false;
        busy = false;
        Lance = null;   
        global_life = NbHitsToDie;
        hasLanceinHand = false;
        goingToPlayer = false;
        throwLance = Time.time - 10;

        m_Animator = GetComponent<Animator>();

        NMA = GetComponent<NavMeshAgent>();

        //find model armature
        foreach(Transform t in this.gameObject.GetComponentInChildren<Transform>())
        {
            if(t.gameObject.name == "Armature")
            {
                thisArmature = t.gameObject;
                break;
            }
        }

        if (startWithLance)
        {
            AttachLance();
        }

        if(hasLanceinHand)
        {
            m_Animator.SetBool("GuardLance", true);
        }
    }

    public void SKLDie()
    {
        FreeMoveScript aFMS = GameObject.Find("GEnv").GetComponent<FreeMoveScript>();
        if( aFMS != null)
        {
            aFMS.NbTargetsDown++;
        }

        //remove all collider
        sklBreakable[] aBreakScripts = this.gameObject.GetComponentsInChildren<sklBreakable>();
        // With breakable parts and colliders removed, the body gets no more collisions while it
        // lies for 5 seconds before Update destroys it.
        foreach (sklBreakable aScript in aBreakScripts)
        {
            Destroy(aScript);
        }

        Collider[] aColliders = this.gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider aCollider in aColliders)
        {
            Destroy(aCollider);
        }
      
        removeCorpse = Time.time + 5f;

        dead = true;
        resetAllAnimatorStateToFalse();

        //if there is a destination
        if (NMA != null && NMA.hasPath)
        {
            NMA.Stop();
        }

        m_Animator.SetBool("Dying", true);

        this.gameObject.transform.position -= this.gameObject.transform.forward * 5;
    }

    public void removeLife(int nbLife)
    {
        // With NbHitsToDie 3 and hits of 1, the third hit takes life to 0 and calls SKLDie.
        global_life -= nbLife;

            
        if(global_life <= 0)
        {
            SKLDie();
        }
    }

	public void removeAllLife()
    {
        global_life = 0;

        SKLDie();
    }

    private void resetAllAnimatorStateToFalse()
    {
        m_Animator.SetBool("GuardLance", false);
        m_Animator.SetBool("ThrowLance", false);
        m_Animator.SetBool("EatPeople", false);
        m_Animator.SetFloat("Forward", 0f);
    }

	void Update ()
    {
        if(dead && removeCorpse < Time.time)
        {
            Destroy(this.gameObject);
        }

        if(!dead)
        {
            if (PlayerAv == null)
            {
                PlayerAv = GameObject.Find("PlayerAvatar");
            }

            // The player object is found by name once and cached; the distance to it drives every
            // range check below.
            float distance = Vector3.Distance(this.gameObject.transform.position, PlayerAv.transform.position);
            if (TowerGuard)//is it a tower guard ?
            {
                //regarder si joueur a portée de lancé, 100 unités
                if (distance < 100 && hasLanceinHand && throwLance < Time.time - 5)
                {
                    busy = true;

                    resetAllAnimatorStateToFalse();
                    m_Animator.SetBool("ThrowLance", true);

                    Lance.transform.localRotation = Quaternion.Euler(new Vector3(5.24f, 188.1f, 186f));

                    throwLance = Time.time;
                }

                // The release happens in the first frame between 0.8 and 1 second after the throw
                // began; clearing Lance and hasLanceinHand keeps it to one release per throw.
                if (hasLanceinHand && throwLance > Time.time - 1 && throwLance < Time.time - 0.8f)
                {
                    //action alors lancé sur le joueur les deux prochaines secondes
                    Lance.transform.SetParent(null);
                    Rigidbody tmpRGB = Lance.AddComponent<Rigidbody>();
                    // The force points forward, tilted upward, with strength 150 per unit of
                    // distance capped at 1500: 4 units give 600, and 10 or more give 1500.
                    tmpRGB.AddForce(Vector3.Normalize(this.gameObject.transform.forward + new Vector3(0f, 0.5f, 0f)) * (Mathf.Min(150.0f * distance, 1500f)));
                    tmpRGB.useGravity = true;

                    Lance.GetComponent<lanceDeathscript>().realStart();

                    hasLanceinHand = false;

                    Lance = null;

                }

                //on attend 1,5 seconde pour revenir en garde lance
                if (!hasLanceinHand && throwLance < Time.time - 2.5f)
                {
                    // Tower guards re-equip 2.5 seconds after the throw began and then wait for
                    // the 5-second mark, so a guard in range throws about every 5 seconds.
                    resetAllAnimatorStateToFalse();

                    //puis on Equip la nouvelle lance
                    AttachLance();

                    m_Animator.SetBool("GuardLance", true);

                    busy = false;
                }
            }

            else
            {//if you can see the player and walk in you direction
                bool canSeePlayer = false;
                NavMeshPath nmp = new NavMeshPath();
                // A path with fewer than 3 corners is one straight segment from start to end.
                // Vector3.Angle returns 0 to 180 and here compares the two forward vectors, so
                // only exactly opposite facings fail that test.
                bool pathFound = NavMesh.CalculatePath(this.gameObject.transform.position, PlayerAv.transform.position, NavMesh.AllAreas, nmp);
                if (pathFound == true && (nmp.corners.Length < 3) && (Mathf.Abs(Vector3.Angle(this.gameObject.transform.forward, PlayerAv.transform.forward)) < 180))
                {
                    canSeePlayer = true;
                    // spottedPlayer never resets, so the chase goes on after the player leaves
                    // sight.
                    spottedPlayer = true;
                }

                if (hasLanceinHand && (canSeePlayer) && distance < 100 && throwLance < Time.time - 5)
                {
                    busy = true;

                    resetAllAnimatorStateToFalse();
                    m_Animator.SetBool("ThrowLance", true);

                    Lance.transform.localRotation = Quaternion.Euler(new Vector3(5.24f, 188.1f, 186f));

                    throwLance = Time.time;
                }

                if (hasLanceinHand && throwLance > Time.time - 1 && throwLance < Time.time - 0.8f)
                {
                    //action alors lancé sur le joueur les deux prochaines secondes
                    Lance.transform.SetParent(null);
                    Rigidbody tmpRGB = Lance.AddComponent<Rigidbody>();
                    tmpRGB.AddForce(Vector3.Normalize(this.gameObject.transform.forward + new Vector3(0f, 0.5f, 0f)) * (Mathf.Min(150.0f * distance, 1500f)));
                    tmpRGB.useGravity = true;

                    Lance.GetComponent<lanceDeathscript>().realStart();

                    hasLanceinHand = false;

                    Lance = null;
                }

                if (!hasLanceinHand && throwLance < Time.time - 2.5f)
                {
                    // The busy state held since the throw started ends here, so chasing or eating
                    // can resume 2.5 seconds after it. This branch does not call AttachLance, so
                    // after its throw the enemy has no lance unless AttachLance is called again.
                    resetAllAnimatorStateToFalse();

                    busy = false;
                }

                // SetDestination and Resume run every frame while chasing, following the player's
                // current position; at a distance of exactly 8, neither this branch nor the eating
                // one runs.
                if(!busy && distance > 8 && spottedPlayer)
                {
                    resetAllAnimatorStateToFalse();
                    m_Animator.SetFloat("Forward", 0.7f);

                    NMA.SetDestination(PlayerAv.transform.position);
                    NMA.Resume();
                }

                else if(!busy && distance < 8)
                {
                    NMA.Stop();
                    resetAllAnimatorStateToFalse();
                    m_Animator.SetBool("EatPeople", true);

                    //remove some life to the player
                    GameObject aGFM = GameObject.Find("GEnv");
                    if(aGFM != null)
                    {
                        TapScreen aTS = aGFM.GetComponent<TapScreen>();
                        aTS.ResetComboMult();

                        FreeMoveScript aFMS = aGFM.GetComponent<FreeMoveScript>();
                        // Scaled by frame time, this drains 5 health per second while in reach,
                        // and the combo multiplier is reset on every such frame.
                        aFMS.decreaseHealth(Time.deltaTime * 5);
                    }

                    if(PlayingSoundUntil < Time.time)
                    {
                        // The value returned by the sound call is added to the current time, and
                        // no new eat sound starts before that moment.
                        PlayingSoundUntil = Time.time + Singleton<GameRoot>.Instance.SND.PlaySKLEatSound();
                    }
                }
            }

            // Looking at a point at the enemy's own height turns it only around the vertical axis.
            this.gameObject.transform.LookAt(new Vector3(PlayerAv.transform.position.x, this.gameObject.transform.position.y, PlayerAv.transform.position.z));
        }
    }

    //Prefab instantiation and attach to right hand
    public void AttachLance()
    {
        Transform hand = thisArmature.transform.Find("TorseBottom/Torse/ShoulderRight/ArmRight/HandRight");
        if(hand != null)
        {
            // GetComponentsInChildren includes the hand itself, which the name check skips; every
            // other descendant, such as an earlier lance, is destroyed.
            foreach(Transform t in hand.GetComponentsInChildren<Transform>())
            {
                if(t.gameObject.name != hand.gameObject.name)//RemoveOldchild
                {
                    Destroy(t.gameObject);
                }
            }

            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("SKL_Lance"));
            go.transform.parent = hand;

            go.transform.position = hand.position;
            go.transform.rotation = hand.rotation;
        
            go.transform.localRotation = Quaternion.identity;

            // The local rotation and position set last are the ones that hold, replacing the
            // copied hand pose and the identity rotation.
            go.transform.localRotation = Quaternion.Euler(new Vector3(-13.24f, -351f, -6.14f));
            go.transform.localPosition = new Vector3(-4f, -1.12f, 0.49f);

            go.transform.localScale = new Vector3(1, 1, 1);

            Lance = go;
            hasLanceinHand = true;        
        }
    }
}
