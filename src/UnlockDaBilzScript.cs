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
        // A missing key reads as 0, which keeps the character locked.
        int bestScore = PlayerPrefs.GetInt("BestScoreAt1");
        // The unlock threshold is over 50000, as text 34 shown to players names 50 000.
        if (bestScore > 50000)
        {
            tTitle.text = "Bilz";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(33) + " Bilz";
            tSubB.text = string.Empty;
            BtnUse.gameObject.SetActive(true);
        }
        else
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(32) + " Bilz";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(34);
            tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(35) + ": " + bestScore + ")";
            BtnUse.gameObject.SetActive(false);
        }
    }
}
