/*
 * Shows the Bilz unlock card from the best level-1 score saved in PlayerPrefs. Above the threshold
 * it offers play-as text with the use button. Otherwise it shows the unlock goal and the player's
 * best score, and hides the button. The state is read only once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UnlockDaBilzScript : MonoBehaviour
{
    public Text tTitle;
    public Text tSubA;
    public Text tSubB;

    public Button BtnUse;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 for a key never saved, so a new player sees the locked card showing a
        // best of 0.
        int bestScore = PlayerPrefs.GetInt("BestScoreAt1");
        // The unlock threshold is over 50000, as the TX_SCOREOVERLVL1 text names 50 000.
        if (bestScore > 50000)
        {
            tTitle.text = "Bilz";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_PLAYAS) + " Bilz";
            tSubB.text = string.Empty;
            // The use button shows only in the unlocked state. A score of exactly 50000 still
            // leaves it hidden.
            BtnUse.gameObject.SetActive(true);
        }
        else
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_UNLOCK) + " Bilz";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SCOREOVERLVL1);
            tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YOURBEST) + ": " + bestScore + ")";
            BtnUse.gameObject.SetActive(false);
        }
    }
}
