/*
 * Runs the full account-edit form. On every enable it relabels the fields from the localized text
 * table and fills them from the current user's nickname, e-mail and gender, leaving addresses that
 * end in @nomail.com blank. The click handlers keep the two gender toggles exclusive. clickUpdate
 * turns their state into Male, Female or undef and passes all fields to the user service's
 * UpdateUser, then returns to the menu. No field is validated here, so blank password fields are
 * sent as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountEditScript : MonoBehaviour
{
    public Text tTitle;
    public Text tName;
    public Text tMail;
    public Text tOldPass;
    public Text tNewPass;
    public Text tPassUse;
    public InputField ifName;
    public InputField ifMail;
    public InputField ifOldPass;
    public InputField ifNewPass;
    public Toggle TogMale;
    public Toggle TogFemale;
    public Button BtnUpdate;
    public Button BtnCancel;
    public Button BtnLogOut;

    private void Awake()
    {
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_EDITACCOUNT);
        tName.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NAME);
        tMail.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_MAIL);
        tOldPass.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OLDPASSWORD);
        tNewPass.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NEWPASSWORD);
        tPassUse.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_LEAVEBLANKPASS);
        TogMale.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_MALE);
        TogFemale.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_FEMALE);
        BtnUpdate.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_UPDATE);
        BtnCancel.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_CANCEL);
        BtnLogOut.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_LOGOUT);
        ifName.text = Singleton<GameRoot>.Instance.USR.getUserNickName();
        if (((Singleton<GameRoot>.Instance.USR.usr.email.Length > 11) && (Singleton<GameRoot>.Instance.USR.usr.email.Substring(Singleton<GameRoot>.Instance.USR.usr.email.Length - 11, 11) == "@nomail.com")))
        {
            ifMail.text = string.Empty;
        }
        else
        {
            ifMail.text = Singleton<GameRoot>.Instance.USR.usr.email;
        }
        ifOldPass.text = string.Empty; 
        ifNewPass.text = string.Empty;
        // The gender strings are compared case-sensitively, so any value other than exactly Male
        // or Female leaves both toggles off.
        if (Singleton<GameRoot>.Instance.USR.gender  == "Male")
        {
            TogMale.isOn = true;
            TogFemale.isOn = false;
        }
        else if (Singleton<GameRoot>.Instance.USR.gender  == "Female")
        {
            TogMale.isOn = false;
            TogFemale.isOn = true;
        }
        else
        {
            TogMale.isOn = false;
            TogFemale.isOn = false;
        }
    }
    public void OnEnable()
    {
        // Re-running Awake reloads the form from the user data each time the panel is shown, which
        // discards any edits that were not sent.
        Awake();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("EnterAccSettings");
    }

    public void clickCancel()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LeaveAccSettings");
        GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromSettings();
    }

    public void clickLogOut()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ManualLogOut");
        GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromSettings();
        Singleton<GameRoot>.Instance.USR.logOut();
    }

    /// <summary>
    /// Switching the other toggle off keeps at most one of the pair on, and the clicked one is
    /// forced on.
    /// </summary>
    public void clickTogMale()
    {
        TogFemale.isOn = false;
        TogMale.isOn = true;
    }

    public void clickTogFemale()
    {
        TogFemale.isOn = true;
        TogMale.isOn = false;
    }

    public void clickUpdate()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UpdateAccount");
        // strGender stays undef when neither toggle is on. If both were on, Female would win
        // because it is tested last.
        string strGender = "undef";
        if (TogMale.isOn)
        {
            strGender = "Male";
        }
        if (TogFemale.isOn)
        {
            strGender = "Female";
        }
        // The arguments are, in order: new password, old password, name, mail and gender, the same
        // order AccountEditDiagScript uses.
        Singleton<GameRoot>.Instance.USR.UpdateUser(ifNewPass.text, ifOldPass.text, ifName.text, ifMail.text, strGender);
        GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromSettings();
    }
}
