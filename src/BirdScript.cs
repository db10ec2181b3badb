/*
 * Makes an object act as a bird that switches between flying and resting on random timers, moving
 * only up and down above its start point. Start stores that point and seeds the first energy
 * value. Each Update counts down the active timer, switches state when it reaches zero, sets the
 * height, and then passes the state flags to the Animator.
 */
using UnityEngine;

public class BirdScript : MonoBehaviour
{

	private Animator m_Animator;
	private Vector3 InitPos;
	private float energieLeft;
	private float restUntil;
	private bool resting;
	private float FwdSpeed;
	private bool eating;
	private bool flying;
	private float eatTime;
	private float H;
	// Use this for initialization
	void Start ()
	{
		InitPos = this.gameObject.transform.position;
		FwdSpeed = 0.0f;
		H = 0.0f;
		eatTime = 0.0f;

		m_Animator = GetComponent<Animator> ();
		resting = false;
		eating = false;
		flying = false;
		energieLeft = Random.Range (10f, 30f);
		restUntil = Random.Range (0f, 10f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!resting) {
			energieLeft -= Time.deltaTime;
			eatTime -= Time.deltaTime;
			if (energieLeft <= 0) {
				resting = true;
				// Resting begins with a random 5 to 15 second rest and a 2 to 5 second eating
				// value.
				restUntil = Random.Range (5f, 15f);
				eatTime = Random.Range (2f, 5f);
			}
		} else {
			restUntil -= Time.deltaTime;
			if (restUntil <= 0) {
				resting = false;
				energieLeft = Random.Range (10f, 30f);
				eatTime = 0.0f;
			}
		}
		
		if (!resting) {
			flying = true;
			eating = false;
			// Height moves by at most 0.05 per frame and is then clamped to the range 0 to 7.
			H += Random.Range (-(1 / 20.0f), (1 / 20.0f));
			if (H >= 7) {
				H = 7;
			}
			if (H <= 0) {
				H = 0;
			}
		} else {
			H = 0.0f;
			if (eatTime > 0) {
				eating = true;	
			} else {
				eating = false;
			}
			flying = false;
		}
		// X and Z stay at the start point, so a height of 0 puts the bird back where it began.
		this.gameObject.transform.position = InitPos + new Vector3 (0.0f, H, 0.0f);
		m_Animator.SetBool ("Flying", flying);
		m_Animator.SetBool ("Eating", eating);
		m_Animator.SetFloat ("Forward", FwdSpeed);
	}
}
