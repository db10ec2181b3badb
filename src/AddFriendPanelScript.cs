using UnityEngine;
using UnityEngine.UI;

public class AddFriendPanelScript : MonoBehaviour
{
    public Text tTitle;
    public Text tByMail;
    public Text tOr;
    public Text tGiveLink;
    public InputField ifMail;
    public InputField ifLink;
    public Button BtnCopy;
    public Button BtnCancel;
    public Button BtnAdd;
    bool animGreen;
    bool animRed;
    float one_sec;

    private void Awake()
    {
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ADDFRIEND);
        tByMail.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_BYEMAIL);
        tOr.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OR);
        tGiveLink.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SHARELINK);
        BtnCancel.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_DONE);
        ifLink.text = Singleton<GameRoot>.Instance.USR.getInviteKey();
        animGreen = false;
        animRed = false;
    }

    public void clickCancel()
    {
        GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromAddFriend();
    }

    public void clickAddFriend()
    {
        // Inputs of 0 to 3 characters, and the player's own address compared in lower case, get
        // the red flash at once; any other input starts a lookup.
        if (ifMail.text.Length > 3)
        {
            if (ifMail.text.ToLower() + "@gmail.com" == Singleton<GameRoot>.Instance.USR.usr.email.ToLower())
            {
                CantAddFriend();
            }
            else
            {
                Singleton<GameRoot>.Instance.USR.getFriendUIDWithEmail(ifMail.text.ToLower() + "@gmail.com");
            }
        }
        else
        {
            CantAddFriend();
        }
    }

    public void clickCopy()
    {
        Singleton<GameRoot>.Instance.ShareAddFriendLink();
    }

    public void FriendAdded()
    {
        one_sec = Time.time;
        ColorBlock cb = ifMail.colors;
        cb.normalColor = Color.green;
        ifMail.colors = cb;
        animGreen = true;
        animRed = false;
    }

    public void CantAddFriend()
    {
        one_sec = Time.time;
        ColorBlock cb = ifMail.colors;
        cb.normalColor = Color.red;
        ifMail.colors = cb;
        animRed = true;
        animGreen = false;
    }

    void Update()
    {
        if (animRed)
        {
            ColorBlock cb = ifMail.colors;
            // Red flash: red stays at 1 while green and blue rise with elapsed seconds, for
            // example (1, 0.5, 0.5) half a second in.
            cb.normalColor = new Color(cb.normalColor.r,Time.time - one_sec, Time.time - one_sec);
            if (cb.normalColor.g >= 1.0f)
            {
                cb.normalColor = Color.white;
                animRed = false;
                ifMail.text = string.Empty;
            }
            ifMail.colors = cb;
        }
        if (animGreen)
        {
            ColorBlock cb = ifMail.colors;
            // Green flash: green stays at 1 while red and blue rise, for example (0.5, 1, 0.5)
            // half a second in; once red reaches 1 it snaps to white.
            cb.normalColor = new Color(Time.time - one_sec, cb.normalColor.g, Time.time - one_sec);
            if (cb.normalColor.r >= 1.0f)
            {
                cb.normalColor = Color.white;
                animGreen = false;
                ifMail.text = string.Empty;
            }
            ifMail.colors = cb;
        }
    }
}
