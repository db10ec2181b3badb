/*
 * Runs the sign-up and sign-in screen as one form that isRegisterMode switches between two
 * layouts. Sign-up shows the name field, gender toggles and mail hint; sign-in hides them and
 * swaps the button captions. clickValidate reads the flag to either validate the sign-up fields
 * and register a user, or authenticate with mail and password. Failures show up as a timed error
 * label or a red flash on the password field. Update fades the flash back to white over about a
 * second and hides the label after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountScript : MonoBehaviour
{
    public Text tTitle;
    public Text tName;
    public Text tMail;
    public Text tPass;
    public Text tAlready;
    public Text tMailUse;
    public InputField ifName;
    public InputField ifMail;
    public InputField ifPass;
    public Toggle TogMale;
    public Toggle TogFemale;
    public Button BtnValidate;
    public Button BtnSwitch;
    public Text tError;
    /// <summary>
    /// True while the password field's red flash is fading; one_sec holds the Time.time at which
    /// the flash began.
    /// </summary>
    bool animRed;
    float one_sec;
    private float error_timer;
    /// <summary>
    /// True for the sign-up layout; Awake and the two Switch methods keep it in step with the
    /// visible widgets and captions.
    /// </summary>
    private bool isRegisterMode;

    private void Awake()
    {
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_CREATEACCOUNT);
        tName.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_NAME);
        tMail.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_MAIL);
        tPass.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_PASSWORD);
        tAlready.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ALREADYHAVEACCOUNT);
        tMailUse.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_MAILONLYLOGIN);
        TogMale.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_MALE);
        TogFemale.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_FEMALE);
        BtnValidate.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNUP);
        BtnSwitch.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNIN);
        // The form starts in sign-up mode to match the sign-up captions assigned just above.
        isRegisterMode = true;
        ifName.text = string.Empty;
        ifMail.text = string.Empty;
        ifPass.text = string.Empty;
        animRed = false;
        error_timer = 0;
        tError.gameObject.SetActive(false);
    }

    private void SwitchToSignIn()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AccSignInView");
        // Sign-in needs only mail and password, so the name, gender and mail-hint widgets are
        // hidden below and the two button captions trade places.
        BtnValidate.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNIN);
        BtnSwitch.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNUP);
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_WELCOMEBACK);
        tName.gameObject.SetActive(false);
        ifName.gameObject.SetActive(false);
        TogMale.gameObject.SetActive(false);
        TogFemale.gameObject.SetActive(false);
        tMailUse.gameObject.SetActive(false);
        tAlready.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_DONTHAVEACCOUNT);
        isRegisterMode = false;
    }

    private void SwitchToSignUp()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AccSignUpView");
        BtnValidate.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNUP);
        BtnSwitch.GetComponentInChildren<Text>().text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_SIGNIN);
        tTitle.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_CREATEACCOUNT);
        tName.gameObject.SetActive(true);
        ifName.gameObject.SetActive(true);
        TogMale.gameObject.SetActive(true);
        TogFemale.gameObject.SetActive(true);
        tMailUse.gameObject.SetActive(true);
        tAlready.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ALREADYHAVEACCOUNT);
        isRegisterMode = true;
    }

    public void clickSwitchBtn()
    {
        if (isRegisterMode == true)
        {
            SwitchToSignIn();
        }
        else
        {
            SwitchToSignUp();
        }
    }

    public void clickValidate()
    {
        if (isRegisterMode == true)
        {
            // Registration needs all three rules to pass: a password of at least 6 characters, a
            // name of at least 4, and a non-empty mail. Otherwise a single error is shown, checked
            // as name, then password, then mail. For example, the name Bob with a 2-character
            // password reports only the name error.
            if ((ifPass.text.Length >= 6) && (ifName.text.Length > 3) && (ifMail.text != string.Empty))
            {
                // The mail is lowercased, as it is for sign-in below. Both toggle states are
                // passed, so the call can report neither gender, male or female.
                Singleton<GameRoot>.Instance.USR.RegisterNewUser(ifName.text, ifMail.text.ToLower(), ifPass.text, TogMale.isOn, TogFemale.isOn);
            }
            else if (ifName.text.Length <= 3)
            {
                ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_NAMEMUSTBELONGER));
            }
            else if (ifPass.text.Length < 6)
            {
                ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_PASSMUSTBELONGER));
            }
            else if (ifMail.text == string.Empty)
            {
                ShowError(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_MAILINVALID));
            }
        }
        else
        {
            // Sign-in only checks that both fields are filled; a blank one triggers the red
            // password flash instead of a text error.
            if ((ifMail.text != string.Empty) && (ifPass.text != string.Empty))
            {
                Singleton<GameRoot>.Instance.USR.AuthenticateUserWithEmail(ifMail.text.ToLower(), ifPass.text);
            }
            else
            {
                WrongPassword();
            }
        }
    }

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

    public void clickPlayOffline()
    {
        Singleton<GameRoot>.Instance.USR.PlayOffline();
        GameObject.Find("Canvas").GetComponent<MenuScript>().SwitchToMenu();
    }

    public void WrongPassword()
    {
        // one_sec anchors the fade that Update runs from this moment.
        one_sec = Time.time;
        ColorBlock cb = ifPass.colors;
        cb.normalColor = Color.red;
        ifPass.colors = cb;
        animRed = true;
    }

    public void ShowError(string strError)
    {
        tError.text = strError;
        tError.gameObject.SetActive(true);
        error_timer = Time.time + 3.0f;
    }

    void Update()
    {
        if (animRed)
        {
            ColorBlock cb = ifPass.colors;
            // Green and blue rise with elapsed seconds while red stays at 1 from Color.red, so the
            // field fades from red to white. For example, 0.25 s in the colour is (1, 0.25, 0.25).
            cb.normalColor = new Color(cb.normalColor.r,Time.time - one_sec, Time.time - one_sec);
            // After one second the colour snaps to white, the flash stops and the rejected
            // password is cleared.
            if (cb.normalColor.g >= 1.0f)
            {
                cb.normalColor = Color.white;
                animRed = false;
                ifPass.text = string.Empty;
            }
            ifPass.colors = cb;
        }
        if ((tError.text != string.Empty) && (error_timer <= Time.time))
        {
            tError.text = string.Empty;
            tError.gameObject.SetActive(false);
        }
    }
}
