/*
 * Checks the account settings after a sign-in: the edit panel's error messages, the stored
 * password, and the cancel and log-out paths. The second test adds the full form, which shows the
 * account.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    private static AccountEditDiagScript Settings => Menu.AccountEditPanel.GetComponent<AccountEditDiagScript>();

    private static void Change(string oldPassword, string newPassword)
    {
        Settings.ifOldPass.text = oldPassword;
        Settings.ifNewPass.text = newPassword;
        Settings.clickUpdate();
    }

    [Fact]
    public void ThePasswordChangesOnlyWithTheOldOneAndCancelAndLogOutCloseTheSettings()
    {
        SignIn("walker");
        Menu.ClickSettingsBtn();
        Assert.True(Shows(Root.TLN.getTextFor(TextLN_Index.TX_OLDPASSWORD)));
        Change("not-it", "goldrush");
        Assert.Equal(Root.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILPASSWRONG), Settings.tError.text);
        // A wrong old password together with a short new one reports the length error, so length
        // is reported before the old password.
        Change("not-it", "gold");
        Assert.Equal(Root.TLN.getTextFor(TextLN_Index.TX_ERROR_PASSMUSTBELONGER), Settings.tError.text);
        Change("secret1", "goldrush");
        // Two frames let the update finish before the stored password and the panel are read.
        Host.Frames(2);
        Assert.Equal("goldrush", PlayerPrefs.GetString("User_Pass"));
        Assert.False(Menu.AccountEditPanel.activeSelf);

        Menu.ClickSettingsBtn();
        Settings.clickCancel();
        Assert.False(Menu.AccountEditPanel.activeSelf);
        Assert.True(Menu.LVLSView.activeSelf);

        Menu.ClickSettingsBtn();
        Settings.clickLogOut();
        Assert.True(Menu.AccountPanel.activeSelf);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("User_UID"));
        Assert.False(Root.USR.isOnline());
    }

    [Fact]
    public void TheFullFormShowsTheAccountAndIgnoresAWrongOldPassword()
    {
        // Overrides the Menu scene to add the full AccountEditScript form under the edit panel, so
        // the settings button opens it.
        Host.RegisterScene("Menu", () =>
        {
            Scenes.BuildMenu();
            GameObject panel = GameObject.Find("Canvas").GetComponent<MenuScript>().AccountEditPanel;
            Host.Add<AccountEditScript>(Host.Make("Form", panel.transform, true));
        });
        SignIn("walker");
        Menu.ClickSettingsBtn();
        AccountEditScript form = GameObject.Find("Form").GetComponent<AccountEditScript>();
        Assert.Equal("walker@gmail.com", form.ifMail.text);
        form.ifOldPass.text = "not-it";
        form.ifNewPass.text = "goldrush";
        form.clickUpdate();
        // After two frames a wrong old password leaves the stored password unchanged, yet the
        // panel still closes.
        Host.Frames(2);
        Assert.Equal("secret1", PlayerPrefs.GetString("User_Pass"));
        Assert.False(Menu.AccountEditPanel.activeSelf);
    }
}
