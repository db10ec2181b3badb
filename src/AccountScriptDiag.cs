/*
 * Runs a conversational login dialog as a state machine held in flags. answeredNewInTown records
 * the first yes/no answer, isNewInTown the branch chosen, gaveName whether a name was accepted,
 * and waiting whether a reply is pending. Each click handler changes flags and then calls
 * ShowPanel, which derives the whole screen from them: welcome question, name prompt, password
 * prompt or wait message. New players are registered under their name with a generated password
 * and then asked for a real one; returning players give name and password to authenticate. NameOk,
 * NameAlreadyTaken and WrongPassword end a wait and redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountScriptDiag : MonoBehaviour
{
    public Text tTitle;
    public Text tSubTitle;
    public InputField ifName;
    public InputField ifPass;
    public Button BtnYes;
    public Button BtnNo;
    public Button BtnSwitch;
    public Text tError;
    bool answeredNewInTown;
    bool isNewInTown;
    bool gaveName;
    bool gavePass;
    bool waiting;
    string tmpName;
    string tmpPass;
    private float error_timer;
    private bool isRegisterMode;

    /// <summary>
    /// Builds an 8-character password, since the loop runs for i = 8 down to 1. Each pass draws 4
    /// bytes from the cryptographic generator, reads them as an unsigned int and takes it modulo
    /// 62, the alphabet length, to pick a character.
    /// </summary>
    private string RandomPass()
    {
        string strReturn = string.Empty;
        string tmpRandomVal = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz";
        using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[4];
            for (int i = 8; i > 0; --i) 
            {
                rng.GetBytes(buffer);
                int intR = (int)(System.BitConverter.ToUInt32(buffer, 0) % (uint)tmpRandomVal.Length);
                strReturn += tmpRandomVal[intR];
            }
        }
        return strReturn;
    }

    void OnEnable()
    {
        // Resets every flag and field on each enable, so the dialog restarts at the welcome
        // question.
        Awake();
    }

    private void Awake()
    {
        answeredNewInTown = false;
        isNewInTown = false;
        gaveName = false;
        gavePass = false;
        waiting = false;
        tmpName = string.Empty;
        tmpPass = string.Empty;
        ifName.text = string.Empty;
        ifPass.text = string.Empty;
        error_timer = 0;
        tError.gameObject.SetActive(false); 
        ShowPanel();
    }

    private void ShowPanel()
    {
        // Welcome stage: only the yes/no pair is visible.
        if (!answeredNewInTown)
        {
            tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_WELCOME) + "...";
            tSubTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NEWHERE);
            BtnYes.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_YES) + " !";
            BtnNo.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NO) + " ...";
            ifName.gameObject.SetActive(false);
            ifPass.gameObject.SetActive(false);
            BtnSwitch.gameObject.SetActive(false);
            BtnYes.gameObject.SetActive(true);
            BtnNo.gameObject.SetActive(true); 
        }
        else
        {
            // While waiting, every input and button is hidden, leaving only the name and a wait
            // message.
            if (waiting)
            {
                tTitle.text = string.Empty + tmpName + "...";
                tSubTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_LETMESEE) + "...";
                ifName.gameObject.SetActive(false);
                ifPass.gameObject.SetActive(false);
                BtnSwitch.gameObject.SetActive(false);
                BtnYes.gameObject.SetActive(false);
                BtnNo.gameObject.SetActive(false);
            }
            else
            {
                // Name stage, which is also reached when gaveName is set but tmpName is empty; the
                // password field is cleared here.
                if ((answeredNewInTown) && ((!gaveName) || (tmpName.Length == 0)))
                {
                    ifPass.text = string.Empty;
                    tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OH) + "...";
                    tSubTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_WHATSYOURNAME);
                    BtnYes.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NEXT);
                    BtnYes.gameObject.SetActive(true);
                    BtnNo.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_BACK);
                    BtnNo.gameObject.SetActive(true);
                    ifName.gameObject.SetActive(true);
                    ifPass.gameObject.SetActive(false);
                    BtnSwitch.gameObject.SetActive(false);
                }
                else
                {
                    if ((answeredNewInTown) && (gaveName))
                    {
                        tTitle.text = string.Empty + tmpName + "...";
                        // New players can't leave the password prompt: the Later caption is set,
                        // but the No and switch buttons stay hidden.
                        if (isNewInTown)
                        {
                            tSubTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_CHOSEPASSWORD);
                            BtnNo.GetComponentInChildren<Text>().text = "Later";
                            BtnNo.gameObject.SetActive(false);
                            BtnSwitch.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OHWAITIAMNEW);
                            BtnSwitch.gameObject.SetActive(false);
                        }
                        else
                        {
                            // Returning players get Back, which logs out, and a switch button that
                            // moves them to the new-player branch.
                            BtnNo.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_BACK);
                            tSubTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_VERIFYPASSWORD);
                            BtnNo.gameObject.SetActive(true);
                            BtnSwitch.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_OHWAITIAMNEW);
                            BtnSwitch.gameObject.SetActive(true);
                        }
                        BtnYes.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NEXT);
                        BtnYes.gameObject.SetActive(true);
                        ifName.gameObject.SetActive(false);
                        ifPass.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public void ClickYes()
    {
        // First answer: Yes marks a new player.
        if (!answeredNewInTown)
        {
            isNewInTown = true;
            answeredNewInTown = true;
        }
        else
        {
            if ((answeredNewInTown) && (!gaveName))
            {
                // Names of 0 to 3 characters are rejected; for example, Bob fails and Bobby
                // passes.
                if (ifName.text.Length <= 3)
                {
                    ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_NAMEMUSTBELONGER));
                }
                else
                {
                    // A new player is registered at once under the name, with the lowercased name
                    // plus @gmail.com as mail, a random password and the male flag. gaveName stays
                    // false, and only NameOk moves the dialog on.
                    if (isNewInTown)
                    {
                        tmpName = ifName.text;
                        tmpPass = RandomPass();
                        waiting = true;
                        Singleton<GameRoot>.Instance.USR.RegisterNewUser(tmpName, tmpName.ToLower() + "@gmail.com", tmpPass, true, false);
                    }
                    else
                    {
                        // A returning player only stores the name here; authentication happens at
                        // the password step.
                        tmpName = ifName.text;
                        waiting = false;
                        gaveName = true;
                    }
                }
            }
            else
            {
                if ((answeredNewInTown) && (gaveName))
                {
                    if (isNewInTown)
                    {
                        if (ifPass.text.Length < 6)
                        {
                            ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_PASSMUSTBELONGER));
                        }
                        else
                        {
                            tmpPass = ifPass.text;
                            // Replaces the generated password, sending the value stored under the
                            // User_Pass preference as the old password.
                            Singleton<GameRoot>.Instance.USR.UpdateUser(tmpPass, PlayerPrefs.GetString("User_Pass"), tmpName, tmpName + "@gmail.com", "male");
                            waiting = true;
                        }
                    }
                    else
                    {
                        tmpPass = ifPass.text;
                        // The address is built the same way as at registration, so names that
                        // differ only in case give the same address.
                        Singleton<GameRoot>.Instance.USR.AuthenticateUserWithEmail(tmpName.ToLower() + "@gmail.com", tmpPass);
                        waiting = true;
                    }
                }
            }
        }
        ShowPanel();
    }

    public void ClickNo()
    {
        if (!answeredNewInTown)
        {
            isNewInTown = false;
            answeredNewInTown = true;
        }
        else
        {
            if ((answeredNewInTown) && (!gaveName))
            {
                // No on the name prompt returns to the welcome question; tmpName is kept, but
                // gaveName is still false.
                answeredNewInTown = false;
            }
            else if ((answeredNewInTown) && (gaveName))
            {
                // No on a returning player's password prompt logs out and forgets the name. For
                // new players the button is hidden, so nothing changes.
                if (!isNewInTown)
                {
                    Singleton<GameRoot>.Instance.USR.logOut();
                    gaveName = false;
                    tmpName = string.Empty;
                    tmpPass = string.Empty;
                }
            }
        }
        ShowPanel();
    }

    public void ClickSwitch()
    {
        // Flips the branch and drops the accepted name, so ShowPanel returns to the name prompt.
        if (isNewInTown)
        {
            gaveName = false;
            gavePass = false;
            isNewInTown = false;
        }
        else
        {
            gaveName = false;
            gavePass = false;
            isNewInTown = true;
        }
        ShowPanel();
    }

    public void WrongPassword(string strError)
    {
        ShowError(strError); 
        waiting = false;
        // A failed sign-in goes back to the password prompt when a name is held, and to the name
        // prompt otherwise.
        if (tmpName.Length > 0)
        {
            gaveName = true;
        }
        else
        {
            gaveName = false;
        }
        ifPass.text = string.Empty;
        tmpPass = string.Empty;
        ShowPanel();
    }

    public void ShowError(string strError)
    {
        tError.text = strError;
        tError.gameObject.SetActive(true);
        error_timer = Time.time + 3.0f;
    }

    public void NameAlreadyTaken(string strError)
    {
        ShowError(strError); 
        // Leaves the wait only while a new player's registration is pending, which redraws the
        // name prompt. In any other state the error shows but the panel stays as it is.
        if ((waiting == true) && (isNewInTown == true) && (gaveName == false))
        {
            waiting = false;
            ShowPanel();
        }
    }

    public void NameOk()
    {
        // Ends a pending new-player registration. With a non-empty name this moves on to the
        // password prompt, where a real password is chosen.
        if ((waiting == true) && (isNewInTown == true) && (gaveName == false))
        {
            waiting = false;
            if (tmpName.Length > 0)
            {
                gaveName = true;
            }
            else
            {
                gaveName = false;
            }
            ShowPanel();
        }  
    }

    void Update()
    {
        if ((tError.text != string.Empty) && (error_timer <= Time.time))
        {
            tError.text = string.Empty;
            tError.gameObject.SetActive(false);
        }
    }
}
