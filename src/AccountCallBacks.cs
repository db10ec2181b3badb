/*
 * App42 callback handlers for user-account requests. On a successful sign-in, the returned User is
 * handed to GameRoot's USR object. On a failed sign-in, the error code picks the flag passed to
 * USR.loginError, and for codes above 1500 a wrong email or password message is shown through the
 * AccountScriptDiag under Canvas. On a successful password change, USR is notified and its ready
 * state is rebuilt from the user it already holds. The other handlers only log the exception or do
 * nothing.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using UnityEngine.UI;

public class AuthenticateUserCallBack : App42CallBack {
    public void OnSuccess(object response)
    {
        User user = (User)response;
        App42Log.Console("userName is " + user.GetUserName());
        App42Log.Console("sessionId is " + user.GetSessionId());

        // The returned User becomes USR's user here, with false as the second UserReady argument,
        // the same value the password-change path passes.
        Singleton<GameRoot>.Instance.USR.UserReady(user, false);
    }

    public void OnException(System.Exception e)
    {
        App42Exception appEx = (App42Exception)e;
        // The code splits the outcome in two. A code of 1500 or below calls loginError(true) only.
        // A code above 1500 calls loginError(false) and also tries to show the message; for
        // example, 1600 takes the second path.
        int sts = appEx.GetAppErrorCode();
        if (sts <= 1500)
        {
            Singleton<GameRoot>.Instance.USR.loginError(true);
        }
        else {
            Singleton<GameRoot>.Instance.USR.loginError(false);

            // Both Canvas and its AccountScriptDiag are looked up by name and type at failure
            // time, so a scene without them still records the error without showing text.
            GameObject can = GameObject.Find("Canvas");
            if (can != null)
            {
                AccountScriptDiag acd = can.GetComponentInChildren<AccountScriptDiag>();
                if (acd != null)
                {
                    acd.WrongPassword(Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_ERROR_EMAILPASSWRONG));
                }
            }
        }
    }
}


public class SaveUserJSonCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}

public class ChangePassCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Singleton<GameRoot>.Instance.USR.passUpdateSuccess();
        // UserReady is fed USR.usr, not the response, so USR must already hold the signed-in user
        // when a password change completes.
        Singleton<GameRoot>.Instance.USR.UserReady(Singleton<GameRoot>.Instance.USR.usr,false);
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}



public class UpdateMailCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}



public class LogOutCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}

public class EmptyCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
    }

    public void OnException(System.Exception e)
    {
    }
}
