/*
 * Shows the W.White unlock card from the friend count saved in PlayerPrefs. With 3 or more friends
 * it offers play-as text and the use button. Otherwise it shows the goal, the current count and a
 * button to add friends. The state is read only once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UnlockWWhite : MonoBehaviour
{
    public Text tTitle;
    public Text tSubA;
    public Text tSubB;

    public Button BtnUse;
    public Button BtnAdd;

    // Use this for initialization
    void Start()
    {
        // A missing key reads as 0, which shows the locked card with the singular word.
        int frndcount = PlayerPrefs.GetInt("frndcount");
        // The threshold is inclusive: 3 friends unlocks, while 2 shows the locked card.
        if (frndcount >= 3)
        {
            tTitle.text = "W.White";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_PLAYAS) + " W.White";
            tSubB.text = string.Empty;
            // Exactly one of the two buttons is active: use when unlocked, add-friends when
            // locked.
            BtnUse.gameObject.SetActive(true);
            BtnAdd.gameObject.SetActive(false);
        }
        else
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_UNLOCK) + " W.White";
            tSubA.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_HAVEXFRIENDS);
            // More than one friend takes the plural word and zero or one the singular, e.g. You
            // have 2 friends.
            if (frndcount > 1)
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YOUHAVE) + " " + frndcount + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_FRIENDS) + ")";
            else
                tSubB.text = "(" + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YOUHAVE) + " " + frndcount + " " + Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_FRIEND) + ")";
            BtnUse.gameObject.SetActive(false);
            BtnAdd.gameObject.SetActive(true);
        }

    }
}
