/*
 * Shows the Sam unlock card from the number of games played, saved in PlayerPrefs. At 100 games or
 * more it offers play-as text and the use button. Otherwise it shows the goal and the current
 * count, and hides the button. The state is read only once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UnlockWithGames : MonoBehaviour
{
    public Text tTitle;
    public Text tSubA;
    public Text tSubB;

    public Button BtnUse;

    // Use this for initialization
    void Start()
    {
        // A missing key reads as 0, so a first launch shows the locked card with a count of 0.
        int nbgames = PlayerPrefs.GetInt("nbgames");
        // The threshold is inclusive: 100 games unlocks, while 99 stays locked.
        if (nbgames >= 100)
        {
            tTitle.text = "Sam";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_PLAYAS) + " Sam";
            tSubB.text = string.Empty;
            BtnUse.gameObject.SetActive(true);
        }
        else
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_UNLOCK) + " Sam";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_PLAYTIMES);
            // More than one game takes the plural and zero or one the singular, e.g. You played 1
            // time.
            if (nbgames > 1)
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YOUPLAYED) + " " + nbgames + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_TIMESGAMES) + ")";
            else
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YOUPLAYED) + " " + nbgames + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_TIMEGAME) + ")";
            // The use button stays hidden until the threshold is reached; no other button is
            // offered here.
            BtnUse.gameObject.SetActive(false);
        }
    }
}
