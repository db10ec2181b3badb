/*
 * Moves a character over the navigation mesh with a NavMeshAgent, alternating between active
 * periods and rests on random timers, and mirrors its state into Animator booleans. While active,
 * once it is within 5 units of its destination it picks a new action: a crawl or a walk, either
 * toward the object named DamDev or to a random spot. The agent then follows a path computed to
 * that point.
 */
using UnityEngine;

public class NinaScript : MonoBehaviour {
	UnityEngine.Animator m_Animator;
	
	private NavMeshAgent Agent;
	private Vector3 Dest;
	private int goingToDestBy;
	private float energieLeft;
	private float restUntil;
	private bool resting;
	
	private bool isCrawling;
	private bool isWalking;
	private bool isCalling;

	// Use this for initialization
	void Start () {
		m_Animator = GetComponent<Animator>();
		Agent= GetComponent<NavMeshAgent>();

		resting=false;
		isCalling=false;
		isCrawling=false;
		isWalking=false;
		Dest=this.gameObject.transform.position;
		goingToDestBy=1;//1cravel/2walk

		energieLeft=Random.Range(5f,15f);
		restUntil=Random.Range(0f,10f);
	}

	void randAction(){
		//pick action  
		float rand=Random.Range(0f,75f);
		if(rand<=25f){
			//pick dest
				if(rand<=12.5f){goingToDestBy=1;}else{goingToDestBy=2;}
				randDestination(true);
		}else{
			//pick action   
			if(rand<=50f){
				goingToDestBy=1;
			}
			else if(rand<=75f){
				//walk around
				goingToDestBy=2;
			}
			randDestination(false);
		}
	}
	
	/// <summary>
	/// If DamDev is missing, (225, 200) is used. The destination is snapped to the navmesh within
	/// 10 units. If no point is found, Dest becomes the current position, so the next Update is
	/// already within 5 units and picks again.
	/// </summary>
	void randDestination(bool seeMyDaddy){
		float x=225;
		float z=200;
		// Random spots fall in a 100 by 100 square centred on (-225, -200).
		if(!seeMyDaddy){
			x=Random.Range(-50f,50f)-225;
			z=Random.Range(-50f,50f)-200;
		}else{
			//pick my old daddy
			GameObject dev = GameObject.Find("DamDev");
			if(dev != null){
				x=dev.transform.position.x;
				z=dev.transform.position.z;
			}
		}
		NavMeshHit hit;
		if (NavMesh.SamplePosition(new Vector3(x, 0.5f, z), out hit, 10.0f, -1)){
			Dest=hit.position;
			Agent.destination = Dest;
		}else{
			Dest=this.gameObject.transform.position;
		}
		

		NavMeshPath path = new NavMeshPath ();
		
		NavMesh.CalculatePath (this.gameObject.transform.position, Dest, -1, path);
		
		Agent.SetPath (path);

	}

	// Update is called once per frame
	void Update () {
		//moving : stop to eat or rest
		if(!resting){
			// Activity drains energy. When it runs out, a rest of 5 to 15 s starts, and after the
			// rest 15 to 30 s of energy is refilled.
			energieLeft-=Time.deltaTime;
			if(energieLeft<=0){
				resting=true;
				restUntil=Random.Range(5f,15f);
			}
		}else{//resting
			//eating : stop to move
			restUntil-=Time.deltaTime;
			if(restUntil<=0){
				resting=false;
				energieLeft=Random.Range(15f,30f);
			}
		}
		//pick action





		isCalling=false;
		isCrawling=false;
		isWalking=false;

		//standing/walk toward
		m_Animator.SetBool("Resting",resting);
		if(!resting){
			if(Vector3.Distance(this.gameObject.transform.position, Dest)>5){
				Agent.Resume();
				if(goingToDestBy==1){//crawl
					isCrawling=true;
				}else{
					//Walk
					isWalking=true;
				}
			}else{
				randAction();
			}
		}else{//resting animation
			Agent.Stop();
		}
		m_Animator.SetBool("Resting",resting);
		m_Animator.SetBool("Crawling",isCrawling);
		m_Animator.SetBool("WalkingBaby",isWalking);
		m_Animator.SetBool("ReachingUp",isCalling);
		
	}
}
