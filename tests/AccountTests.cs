/*
 * Drives the sign-in flows through two front ends and checks what reaches the device preferences
 * and the back end. One front end is the account dialogue the menu opens by itself; the other is a
 * sign-up form added to the account panel. Each test fills input fields and presses buttons
 * directly. It then advances frames so the back-end callbacks can land before it asserts.
 */
using com.shephertz.app42.paas.sdk.csharp.user;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>
    /// Looked up again on each use, so it always reaches the dialogue of the scene now loaded.
    /// </summary>
    private static AccountScriptDiag Dialogue => GameObject.Find("AccountPanel").GetComponent<AccountScriptDiag>();
    private static string Text(int key) => Root.TLN.getTextFor(key);

    // The menu with the sign-up form on the account panel, beside the dialogue.
    private static AccountScript MenuWithForm()
    {
        // Registers a Menu scene that builds the usual menu, then adds an AccountScript on a new
        // active Form object under the account panel. It must be registered before Host.Load so
        // that Find can reach the form.
        Host.RegisterScene("Menu", () =>
        {
            Scenes.BuildMenu();
            GameObject panel = GameObject.Find("Canvas").GetComponent<MenuScript>().AccountPanel;
            Host.Add<AccountScript>(Host.Make("Form", panel.transform, true));
        });
        Online();
        // Marks the tutorial done, so the load stays in the menu instead of moving on to the
        // tutorial scene.
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Host.Load("Menu");
        return GameObject.Find("Form").GetComponent<AccountScript>();
    }

    private static void Submit(AccountScript form, string name, string mail, string password)
    {
        form.ifName.text = name;
        form.ifMail.text = mail;
        form.ifPass.text = password;
        form.clickValidate();
    }

    private static bool PasswordIs(string name, string password)
    {
        bool ok = false;
        // ok becomes true only if the back end accepts the pair. Probe drops exceptions, so a
        // rejection leaves ok false. The frame lets the callback run before ok is read.
        new UserService().Authenticate(name, password, new Probe(r => ok = true));
        Host.Frame();
        return ok;
    }

    [Fact]
    public void ANewPlayerRegistersThroughTheDialogueThenChoosesAPassword()
    {
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Online();
        Host.Load("Menu");
        // The first Yes answers the opening question as a new player; the second submits the name.
        Dialogue.ClickYes();
        Dialogue.ifName.text = "Walker";
        Dialogue.ClickYes();
        Host.Frames(2);
        Assert.True(Shows(Text(TextLN_Index.TX_CHOSEPASSWORD)));
        string uid = PlayerPrefs.GetString("User_UID");
        // The generated UID has 32 characters, and the new player starts with 5 gems.
        Assert.Equal(32, uid.Length);
        Assert.Equal(5, Root.GT.nbGem);

        Dialogue.ifPass.text = "goldrush";
        Dialogue.ClickYes();
        Host.Frames(3);
        Assert.Equal("goldrush", PlayerPrefs.GetString("User_Pass"));
        // Checks against the back end, not only the stored preference, that the UID and the chosen
        // password sign in.
        Assert.True(PasswordIs(uid, "goldrush"));
        Assert.False(Menu.AccountPanel.activeSelf);
        Assert.True(Root.USR.isOnline());
    }

    [Fact]
    public void TheFormRegistersSignsInByEmailAndPlaysOffline()
    {
        AccountScript form = MenuWithForm();
        Submit(form, "Walker", "Walker@Mail.example", "secret1");
        Host.Frames(2);
        Assert.Equal("walker@mail.example", Root.USR.usr.email);
        Assert.Equal("Walker", Root.USR.getUserNickName());

        Root.USR.logOut();
        form.clickSwitchBtn();
        // After the switch the form signs in, and an empty name is accepted when the mail and
        // password match.
        Submit(form, "", "walker@mail.example", "secret1");
        Host.Frames(2);
        Assert.True(Root.USR.isOnline());
        Assert.False(Menu.AccountPanel.activeSelf);

        Root.USR.logOut();
        form.clickPlayOffline();
        Assert.True(Root.USR.isPlayingOffline());
        Assert.True(Menu.LVLSView.activeSelf);
    }

    [Fact]
    public void TheFormShowsEachFieldError()
    {
        AccountScript form = MenuWithForm();
        // Each submission breaks only one field: first a three-letter name, then a five-letter
        // password, then an empty mail.
        Submit(form, "Joe", "joe@mail.example", "secret1");
        Assert.Equal(Text(TextLN_Index.TX_ERROR_NAMEMUSTBELONGER), form.tError.text);
        Submit(form, "Walker", "joe@mail.example", "short");
        Assert.Equal(Text(TextLN_Index.TX_ERROR_PASSMUSTBELONGER), form.tError.text);
        Submit(form, "Walker", "", "secret1");
        Assert.Equal(Text(TextLN_Index.TX_ERROR_MAILINVALID), form.tError.text);
        // 200 frames of 1/50 s make 4 seconds, and by then the error text has been hidden again.
        Host.Frames(200, 1f / 50f);
        Assert.False(form.tError.gameObject.activeSelf);
    }

    [Fact]
    public void SignInErrorsReachTheDialogue()
    {
        StoredUser("walker", "secret1", "walker@gmail.com");
        // Clears the stored UID so the menu opens the dialogue instead of signing the stored user
        // in.
        PlayerPrefs.SetString("User_UID", "");
        Online();
        Host.Load("Menu");

        // Answering No, meaning not new, leads to the sign-in path.
        Dialogue.ClickNo();
        Dialogue.ifName.text = "Walker";
        Dialogue.ClickYes();
        Dialogue.ifPass.text = "wrong-one";
        Dialogue.ClickYes();
        Host.Frames(2);
        Assert.Equal(Text(TextLN_Index.TX_ERROR_EMAILPASSWRONG), Dialogue.tError.text);
        Assert.False(Root.USR.isOnline());

        Dialogue.ClickSwitch();
        Dialogue.ifName.text = "Walker";
        Dialogue.ClickYes();
        Host.Frames(2);
        // After the switch to registering, the taken name is reported with the email-already-used
        // text.
        Assert.Equal(Text(TextLN_Index.TX_ERROR_EMAILALREADYUSED), Dialogue.tError.text);

        Dialogue.ifName.text = "Bad Name";
        Dialogue.ClickYes();
        // Asserted without advancing a frame, so this check happens before any request is
        // answered.
        Assert.Equal(Text(TextLN_Index.TX_ERROR_MAILINVALID), Dialogue.tError.text);
    }
}
