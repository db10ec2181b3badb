using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    private static AccountEditDiagScript Settings => Menu.AccountEditPanel.GetComponent<AccountEditDiagScript>();

    [Fact]
    public void ThePasswordChangesOnlyWithTheOldOneAndCancelAndLogOutCloseTheSettings()
    {
        SignIn("walker");
        Menu.ClickSettingsBtn();
        Assert.True(Shows(Root.TLN.getTextFor(11)));
        Settings.ifOldPass.text = "not-it";
        Settings.ifNewPass.text = "goldrush";
        Settings.clickUpdate();
        Assert.Equal(Root.TLN.getTextFor(67), Settings.tError.text);
        Settings.ifNewPass.text = "gold";
        Settings.clickUpdate();
        Assert.Equal(Root.TLN.getTextFor(65), Settings.tError.text);

        Settings.ifOldPass.text = "secret1";
        Settings.ifNewPass.text = "goldrush";
        Settings.clickUpdate();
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
        Host.Frames(2);
        Assert.Equal("secret1", PlayerPrefs.GetString("User_Pass"));
        Assert.False(Menu.AccountEditPanel.activeSelf);
    }
}
