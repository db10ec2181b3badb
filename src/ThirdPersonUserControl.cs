using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns the WASD keys into GameRoot joystick values and passes them to the character each frame,
/// so no key release is missed in a frame without a physics step.
/// </summary>
public class ThirdPersonUserControl : MonoBehaviour
{
	private ThirdPersonController m_Character; // A reference to the ThirdPersonCharacter on the object

		
	private void Start()
	{
		// get the third person character ( this should never be null due to require component )
		m_Character = GetComponent<ThirdPersonController>();
	}
	
	private void Update()
	{
		// read inputs
		float h = 0f;
		// v is read before the keys below, so a key press reaches the character one frame later.
		float v = Singleton<GameRoot>.Instance.JoystickV;
		
		
		// When both keys of a pair are held, the later check wins: a over d and s over w.
		if(Input.GetKey("d"))
		{
			Singleton<GameRoot>.Instance.JoystickH = 1;
		}
		if(Input.GetKeyUp("d"))
		{
			Singleton<GameRoot>.Instance.JoystickH = 0;
		}
		if(Input.GetKey("a"))
		{
			Singleton<GameRoot>.Instance.JoystickH = -1;

		}
		if(Input.GetKeyUp("a"))
		{
			Singleton<GameRoot>.Instance.JoystickH = 0;
		}
		if(Input.GetKey("w"))
		{
			Singleton<GameRoot>.Instance.JoystickV = 1;
		}
		if(Input.GetKeyUp("w"))
		{
			Singleton<GameRoot>.Instance.JoystickV = 0;
		}
		if(Input.GetKey("s"))
		{
			Singleton<GameRoot>.Instance.JoystickV = -1;
		}
		if(Input.GetKeyUp("s"))
		{
			Singleton<GameRoot>.Instance.JoystickV = 0;
		}
		
		// h is always zero here, so Move gets no strafe.
		m_Character.Move(v, h);
	}
}
