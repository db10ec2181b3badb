/*
 * Drives a password-change panel. Each time it is enabled it relabels its widgets from the
 * localized text table, titles itself with the user's nickname and blanks both password fields.
 * clickUpdate checks the new password's length and compares the old one with the value stored
 * under the User_Pass preference, then sends the change through the user service. Cancel and Log
 * Out return to the menu through the Canvas MenuScript. ShowError and Update share error_timer to
 * hide the error label three seconds after it appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountEditDiagScript : MonoBehaviour
{
    public Text tTitle;
    public Text tOldPass;
    public Text tNewPass;
    public InputField ifOldPass;
    public InputField ifNewPass;
    public Button BtnUpdate;
    public Button BtnCancel;
    public Button BtnLogOut;
    public Text tError;
    /// <summary>
    /// Absolute Time.time at which the error label expires; ShowError sets it and Update polls it.
    /// </summary>
    private float error_timer;

    private void Awake()
    {
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_EDITACCOUNT);
        tOldPass.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OLDPASSWORD);
        tNewPass.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NEWPASSWORD);
        BtnUpdate.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_UPDATE);
        BtnCancel.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_CANCEL);
        BtnLogOut.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_LOGOUT);
        // This overwrites the localized title set above, so the panel's heading ends up as the
        // nickname.
        tTitle.text = Singleton<GameRoot>.Instance.USR.getUserNickName();
        ifOldPass.text = string.Empty;
        ifNewPass.text = string.Empty;
    }
    public void OnEnable()
    {
        // Unity runs Awake before the first OnEnable, so on first activation the reset runs twice.
        // Calling it here re-applies the labels and clears typed passwords every later time the
        // panel reopens.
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

    public void ShowError(string strError)
    {
        tError.text = strError;
        tError.gameObject.SetActive(true);
        error_timer = Time.time + 3.0f;
    }

    public void clickUpdate()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UpdateAccount");
        // The checks run in order, so a new password of 0 to 5 characters is rejected before the
        // old one is compared. When both are wrong, only the length error shows.
        if (ifNewPass.text.Length < 6)
        {
            ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_PASSMUSTBELONGER));
        }
        else if (ifOldPass.text != PlayerPrefs.GetString("User_Pass"))
        {
            ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILPASSWRONG));
        }
        else
        {
            // Only the password really changes here: the name, mail and gender are rebuilt as the
            // nickname, the nickname plus @gmail.com, and male.
            Singleton<GameRoot>.Instance.USR.UpdateUser(ifNewPass.text, ifOldPass.text, Singleton<GameRoot>.Instance.USR.nickname, Singleton<GameRoot>.Instance.USR.nickname + "@gmail.com", "male");
            GameObject.Find("Canvas").GetComponent<MenuScript>().BackFromSettings();
        }
    }

    private void Update()
    {
        // Empty text means no error is showing, so a label that was never set is skipped even
        // though error_timer starts at zero.
        if ((tError.text != string.Empty) && (error_timer <= Time.time))
        {
            tError.text = string.Empty;
            tError.gameObject.SetActive(false);
        }
    }
}
