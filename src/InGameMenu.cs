/*
 * Switches between paused and playing. Pausing sets gamePaused, stops time, swaps the Play and
 * Pause buttons and pauses music; playing reverses all of this. The first play also removes both
 * info texts.
 */
using UnityEngine;

using UnityEngine.UI;

public class InGameMenu : MonoBehaviour 
{
	public Button BtnPlay;
	public Button BtnPause;
	public Button BtnCalibrate;

	public Text txtInfoA;
	public Text txtInfoB;

	private bool gameStarted;
	// Use this for initialization

	public Text txtScore;
	void Awake () 
	{
		// Awake pauses immediately, so every scene with this menu starts frozen until Play.
		ClickPause();
		gameStarted = false;

		if(txtInfoA != null)
			txtInfoA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_INFO_RECALIBRATE);
		if(txtInfoB != null)
			txtInfoB.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_INFO_START);
	}
	
	/// <summary>
	/// Pauses first, then hides every control and score text, including a spawned combo text found
	/// by name.
	/// </summary>
	public void HideInterface()
	{
		ClickPause();
		BtnPlay.gameObject.SetActive(false);
		BtnPause.gameObject.SetActive(false);
		BtnCalibrate.gameObject.SetActive(false);

		if(txtInfoA != null)
			txtInfoA.gameObject.SetActive(false);
		if(txtInfoB != null)
			txtInfoB.gameObject.SetActive(false);

		txtScore.gameObject.SetActive(false);
		
		GameObject comboTxt = GameObject.Find("txtCombo(Clone)");
		if(comboTxt != null)
			comboTxt.gameObject.SetActive(false); //txtCombo
	}

	
	public void ClickPlay()
	{
		if(!gameStarted)
		{
			// Destroy removes only the Text components here, and only on the first play.
			if(txtInfoA != null)
				Destroy(txtInfoA);
			if(txtInfoB != null)
				Destroy(txtInfoB);
			gameStarted = true;
		}
		Singleton<GameRoot>.Instance.gamePaused = false;
		Time.timeScale = 1;

		if(BtnPause != null)
			BtnPause.gameObject.SetActive(true);
		if(BtnPlay != null)
			BtnPlay.gameObject.SetActive(false);

		Singleton<GameRoot>.Instance.SND.UnPauseMusic();
	}
	
	public void ClickPause()
	{
		Singleton<GameRoot>.Instance.gamePaused = true;
		Time.timeScale = 0;
		if(BtnPause != null)
			BtnPause.gameObject.SetActive(false);
		if(BtnPlay != null)
			BtnPlay.gameObject.SetActive(true);

		Singleton<GameRoot>.Instance.SND.PauseMusic();
	}
	
	public void ClickRecalibrate()
	{
		Singleton<GameRoot>.Instance.GYRO.ReCalibrate();
	}
	
}
