/*
 * Drives a NavMeshAgent companion that follows the object named Nina, with a run-then-rest cycle.
 * Update first advances the energy or rest timer. While awake, it repaths if the agent's
 * destination has drifted more than 3 units from Nina. It then sets speed by distance: it speeds
 * up when far, walks when mid-range and stops within 5 units. The same speed feeds the Animator
 * and the agent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TingScript : MonoBehaviour
{
	private Animator m_Animator;
	NavMeshAgent Agent;
	
	GameObject Nina;
	
	Vector3 Dest;
	float energieLeft;
	float restUntil;
	bool resting;
	
	float FwdSpeed;
	
	
	void Start()
	{
		FwdSpeed = 0;
		
		// Nina is looked up once by name; it must exist at Start or Update will throw.
		Nina = GameObject.Find("Nina");
		m_Animator = GetComponent<Animator>();
		Agent = GetComponent<NavMeshAgent>();
		resting = false;
		Dest = gameObject.transform.position;
		energieLeft = UnityEngine.Random.Range(3600f,3610f);
		restUntil = UnityEngine.Random.Range(0f,10f);
	}
	
	void followNina()
	{	
		NavMeshHit hit;
		// Snaps Nina's position to the nearest navmesh point within 10 units. If there is none,
		// the target is this object's own position.
		if (NavMesh.SamplePosition(Nina.transform.position, out hit, 10.0f, NavMesh.AllAreas)) 
		{
			Dest = hit.position;
			Agent.destination = Dest;
		}
		else Dest = gameObject.transform.position;
		
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(gameObject.transform.position, Dest, NavMesh.AllAreas, path);
		
		Agent.SetPath(path);
	}
	
	void Update() 
	{
		if (!resting)
		{
			energieLeft -= Time.deltaTime;
			// With an initial energy of about 3600 seconds, resting starts after roughly an hour
			// of play and lasts 5 to 10 seconds.
			if (energieLeft <= 0)
			{
				resting = true;
				restUntil = UnityEngine.Random.Range(5f,10f);
			}
		}
		else
		{
			restUntil -= Time.deltaTime;
			if (restUntil <= 0)
			{
				resting = false;
				energieLeft = UnityEngine.Random.Range(3600f,10f);
			}
		}
		
		if (!resting)
		{
			float distNina = Vector3.Distance(gameObject.transform.position, Nina.transform.position);
			
			if (Vector3.Distance(Agent.destination, Nina.transform.position) > 3)
			{
				followNina();
			}
			
			if (distNina > 15)
			{
				Agent.Resume();
				// Speed ramps by 0.1 each frame, so from a standstill it reaches the cap of 1
				// after 10 frames.
				FwdSpeed += 0.1f;
				if (FwdSpeed > 1) FwdSpeed = 1;
			}
			else if (distNina > 5)
			{
				Agent.Resume();
				FwdSpeed = 0.2f;
			}
			else
			{
				FwdSpeed = 0;
				Agent.Stop();
			}
			
		}
		else
		{
			FwdSpeed = 0;
			Agent.Stop();
		}

		m_Animator.SetBool("Resting", resting);
		m_Animator.SetFloat("Forward", FwdSpeed);
		// Agent speed is five times the animation value: 1 gives 5 and the mid-range 0.2 gives 1.
		Agent.speed = FwdSpeed*5;
		
		
	}
}
