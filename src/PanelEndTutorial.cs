/*
 * End-of-tutorial panel: it attaches itself to the Canvas on Start, and its menu button returns to
 * the menu without a score, counts the completion in player prefs and starts showing load progress
 * each frame.
 */
using Net.UnityCoder.Examples;
using App42Examples.GameScene;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelEndTutorial : MonoBehaviour {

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
        this.gameObject.transform.localPosition = new Vector3(0, 0, 0);

        score = GameRoot.Instance.score;

        tLoading.text = string.Empty;
    }

    public void BtnMenu() {
        GameRoot.Instance.LVL.backToMenu();

        loadingMenu = true;

        // A missing key reads as 0, so the first completion stores 1; each further press of the
        // button adds one more.
        PlayerPrefs.SetInt("CompletedTutorial", PlayerPrefs.GetInt("CompletedTutorial") + 1);

    }

    void Update()
    {
        if(loadingMenu)
        {
            tLoading.text = GameRoot.Instance.LVL.getAsyncProgress().ToString("f2") + "%";
        }
    }
}
