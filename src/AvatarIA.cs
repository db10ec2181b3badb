/*
 * Animates an idle character that alternates between activity and rest, and takes a fixed pose
 * while the player watches. Update counts energieLeft down, then rests for 2 to 10 seconds before
 * drawing a new 5 to 15 second budget, and mirrors the rest state into the Animator's Resting
 * bool. playerStartWatching suspends that cycle, and Update then sets the SitDown, PointGun and
 * CrossArms bools from the isWW, isSJL and isDanB flags. playerEndWatching clears those poses.
 */
using UnityEngine;

public class AvatarIA : MonoBehaviour
{
    public bool isInCapsule = false;
    public bool isWW = false;
    public bool isSJL = false;
    public bool isDanB = false;

    float energieLeft;
    float restUntil;
    bool resting;
    bool playerWatching;
    Animator m_Animator;

    // Use this for initialization
    void Start()
    {
        m_Animator = GetComponent<Animator>();
        resting = false;
        playerWatching = false;
        energieLeft = Random.Range(5.0f, 15.0f);
        // This value is replaced when a rest starts, so the first cycle is always an active
        // period.
        restUntil = Random.Range(0.0f, 10.0f);
    }

    public void playerStartWatching()
    {
        playerWatching = true;
    }

    public void playerEndWatching()
    {
        playerWatching = false;
        m_Animator.SetBool("SitDown", false); 
        m_Animator.SetBool("PointGun", false); 
        m_Animator.SetBool("CrossArms", false); 
    }

    // Update is called once per frame
    void Update()
    {
        // While the player watches neither timer advances, so the cycle picks up where it stopped.
        if (!playerWatching)
        {
            if (!resting)
            {
                energieLeft -= Time.deltaTime;
                if (energieLeft <= 0)
                {
                    resting = true;
                    restUntil = Random.Range(2.0f, 10.0f);
                }
            }
            else
            {
                restUntil -= Time.deltaTime;
                if (restUntil <= 0)
                {
                    resting = false;
                    energieLeft = Random.Range(5.0f, 15.0f);
                }
            }
            m_Animator.SetBool("Resting", resting); 
        }
        else
        {
            m_Animator.SetBool("Resting", false);
            if (isWW)
            {
                m_Animator.SetBool("SitDown", true); 
            }
            else
            {
                m_Animator.SetBool("SitDown", false);
            }
               
            if (isSJL)
            {
                m_Animator.SetBool("PointGun", true); 
            }
            else
            {
                m_Animator.SetBool("PointGun", false);
            }
               
            if (isDanB)
            {
                m_Animator.SetBool("CrossArms", true); 
            }
            else
            {
                m_Animator.SetBool("CrossArms", false);
            }
               
        }

    }
}
