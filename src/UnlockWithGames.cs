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
        // A missing key reads as 0, which keeps the character locked.
        int nbgames = PlayerPrefs.GetInt("nbgames");
        if (nbgames >= 100)
        {
            tTitle.text = "Sam";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(33) + " Sam";
            tSubB.text = string.Empty;
            BtnUse.gameObject.SetActive(true);
        }
        else
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(32) + " Sam";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(36);
            // More than one game takes the plural at 55 and zero or one the singular at 56, e.g.
            // You played 1 time.
            if (nbgames > 1)
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(37) + " " + nbgames + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(55) + ")";
            else
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(37) + " " + nbgames + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(56) + ")";
            BtnUse.gameObject.SetActive(false);
        }
    }
}
