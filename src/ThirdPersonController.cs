/*
 * Moves a character on the ground plane from forward and sideways input while always facing the
 * camera's horizontal direction. Move stores the two amounts, then turns the body toward the
 * camera and drives the Animator. It then shifts the transform directly, with no Rigidbody forces.
 * Animator flags for the gun hand and firing come from the GameRoot singleton on every call. Start
 * must run first to cache the components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ThirdPersonController : MonoBehaviour
{

	[SerializeField] float m_MovingTurnSpeed = 360;
	[SerializeField] float m_StationaryTurnSpeed = 180;
	/// <summary>
	/// Range attribute limits the Inspector slider to 1–4.
	/// </summary>
	[Range(1f, 4f)][SerializeField] float m_GravityMultiplier = 2f;
	[SerializeField] float m_RunCycleLegOffset = 0.2f; //specific to the character in sample assets, will need to be modified to work with others
	[SerializeField] float m_MoveSpeedMultiplier = 1f;
	[SerializeField] float m_AnimSpeedMultiplier = 1f;
	[SerializeField] float m_GroundCheckDistance = 0.1f;


	const float k_Half = 0.5f;
	Rigidbody m_Rigidbody;
	Animator m_Animator;
	bool m_IsGrounded;
	float m_OrigGroundCheckDistance;
	float m_TurnAmount;
	float m_ForwardAmount;
	Vector3 m_GroundNormal;
	float m_CapsuleHeight;
	Vector3 m_CapsuleCenter;
	CapsuleCollider m_Capsule;
	
	private Vector3 RealForward;
	
	float Last_Ang_Up;
	
	void Start()
	{
		Last_Ang_Up = 0;
		m_Animator = GetComponent<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Capsule = GetComponent<CapsuleCollider>();
		// Start needs a CapsuleCollider on the same object, or this line throws.
		m_CapsuleHeight = m_Capsule.height;
		m_CapsuleCenter = m_Capsule.center;

		// Freezing rotation stops physics from tipping the body; facing is set only by
		// ApplyExtraTurnRotation.
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		m_OrigGroundCheckDistance = m_GroundCheckDistance;
		
		RealForward = gameObject.transform.forward;
	}

	
	/// <summary>
	/// fwd drives forward motion and trn sideways strafing; the body turns only with the camera.
	/// </summary>
	public void Move(float fwd, float trn)
	{
		m_TurnAmount = trn;
		m_ForwardAmount = fwd;
		
		ApplyExtraTurnRotation();
		UpdateAnimator();

	}
	

	void UpdateAnimator()
	{
		if (m_Animator != null)
		{
			m_Animator.SetFloat("Forward", m_ForwardAmount);
			m_Animator.SetFloat("Straf", m_TurnAmount);
			m_Animator.SetBool("GunInRightHand", Singleton<GameRoot>.Instance.hasGunInRightHand);
			// Any FireStance above 0 counts as firing.
			if (Singleton<GameRoot>.Instance.FireStance > 0)
				m_Animator.SetBool("Fire", true);
			else m_Animator.SetBool("Fire", false);
		}
		// Position moves by input times speed times frame time. With fwd 1, multiplier 1 and a
		// 0.02 s frame, the character advances 0.02 units.
		transform.position += transform.forward * Time.deltaTime * m_ForwardAmount * m_MoveSpeedMultiplier + 
			transform.right * Time.deltaTime * m_TurnAmount * m_MoveSpeedMultiplier;
	}
	
	void ApplyExtraTurnRotation()
	{
		// The camera's vertical component is dropped so the character stays upright when the
		// camera looks up or down.
		Vector3 newForwardSameAsCamera = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);
		
		transform.forward = newForwardSameAsCamera;
	}

	/// <summary>
	/// Defining this callback makes Unity hand root motion to the script. Leaving it empty means
	/// clips never move the body, so only UpdateAnimator moves it.
	/// </summary>
	public void OnAnimatorMove()
	{
	}
	
	void CheckGroundStatus()
	{
		RaycastHit hitInfo;
		// 0.1f is a small offset to start the ray from inside the character
		// it is also good to note that the transform position in the sample assets is at the base of the character
		if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance))
		{
			m_GroundNormal = hitInfo.normal;
			m_IsGrounded = true;
			m_Animator.applyRootMotion = true;
		}
		else
		{
			m_IsGrounded = false;
			m_GroundNormal = Vector3.up;
			m_Animator.applyRootMotion = false;
		}
	}
}
