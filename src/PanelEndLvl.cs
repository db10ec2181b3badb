/*
 * Fills the end-of-level panel from GameRoot with the level name, the score with its points label
 * and the player's nickname. Once the menu button hands the score and level name to the level
 * manager, Update shows the load progress every frame.
 */
using Net.UnityCoder.Examples;
using App42Examples.GameScene;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelEndLvl : MonoBehaviour {

	public Text tScore, tName;
        
	public int score;

    public Text tLvl, tLoading;

    private bool loadingMenu;

    void Start()
    {
        //attach to canvas
        this.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
        this.gameObject.transform.position = new Vector3(0, 0, 0);
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // SetParent keeps the world transform by default, so scale and position are reset here;
        // this local write is the one that holds and puts the panel at the Canvas origin.
        this.gameObject.transform.localPosition = new Vector3(0, 0, 0);

        score = GameRoot.Instance.score;
        tLvl.text = GameRoot.Instance.LVL.GetLoadedLevelNameForDisplay();

        tScore.text = string.Empty + score + " " + GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_POINTS);
        tName.text = GameRoot.Instance.USR.getUserNickName();
        tLoading.text = string.Empty;
    }

	public void BtnMenu() {
        GameRoot.Instance.LVL.backToMenuWithScore(GameRoot.Instance.score, GameRoot.Instance.LVL.GetLoadedLevelNameForApp42());

        loadingMenu = true;
    }

    void Update()
    {
        if(loadingMenu)
        {
            // The f2 format gives two decimals, so 12.3456 shows as "12.35%".
            tLoading.text = GameRoot.Instance.LVL.getAsyncProgress().ToString("f2") + "%";
        }
    }
}
