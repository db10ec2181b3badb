/*
 * Fills the no-gem panel's texts from the localised text table and keeps its wait countdown
 * current. As soon as the gem count is no longer zero, it asks the MenuScript on the object named
 * Canvas to close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoGemLeftScript : MonoBehaviour {
	public Text tTitleLeft;
	public Text tTitleRight;
	public Text tOr;
	public Text tWait;
	public Button BtnWatch;
	public Button BtnCancel;

	private string tbase_wait;
	// Use this for initialization
	void Awake () {
		tTitleLeft.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NOGEM_LEFT);//"You need some GEMS to play!"
		tTitleRight.text= Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NOGEM_RIGHT);//"You can get some by..."
		tOr.text= Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OR);//"OR..."
		BtnCancel.GetComponentInChildren<Text>().text= Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_DONE);//"Cancel"
		tbase_wait = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NOGEM_WAIT);//"Wait for the Canyon..."
		// At or above the gem limit no countdown is shown, only the base text followed by a colon.
		if(Singleton<GameRoot>.Instance.GT.nbGem>=GC.GEMS_LIMIT){
			tWait.text = tbase_wait+": ";
		}else{
			tWait.text = tbase_wait+" "+Singleton<GameRoot>.Instance.GT.GleftMin.ToString("00")+":"+Singleton<GameRoot>.Instance.GT.GleftSec.ToString("00");
		}
	}

	void Update () {
		if(Singleton<GameRoot>.Instance.GT.nbGem==0){
			tWait.text = tbase_wait+" "+Singleton<GameRoot>.Instance.GT.GleftMin.ToString("00")+":"+Singleton<GameRoot>.Instance.GT.GleftSec.ToString("00");
		}else{
			// Reached on every frame in which gems are non-zero, and each call searches the scene
			// for Canvas by name.
			GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromNoGem();

		}
	}
}
