/*
 * Calls methods on the Android activity and receives results through listener proxies.
 * UnityCallBack and StringCallBack wrap a C# delegate that their onSuccess runs. signIn asks the
 * activity to sign in and turns the returned string into an account id, which it registers with
 * PlayerIdentityManager, falling back to Login when the account exists. Success sets a static flag
 * and stores the auto-sign-in preference as 1. AutosignIn only logs in, SignOut logs out and
 * clears both, and the archive methods forward to the activity and just log the outcome.
 */
using AndroidUtils;
using System;
using UnityEngine;
using UnityEngine.PlayerIdentity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each instance only runs its stored delegate; the same type serves as the failure listener in the
/// Call sites below.
/// </summary>
public class UnityCallBack : AndroidListener<UnityCallBackData>
{
    public Action Action;
    public UnityCallBack(Action action)
    {
        Action = action;
    }
    public void onSuccess()
    {
        Action?.Invoke();
    }
}
public class UnityCallBackData : IAndroidBaseListener
{
    /// <summary>
    /// buildName has a getter and no initialiser, so it always reads null.
    /// </summary>
    public string name => "com.unity3d.UnityCallBack";

    public string buildName { get; }
}

public class StringCallBack : AndroidListener<StringCallBackData>
{
    public Action<string> Action;
    public StringCallBack(Action<string> action)
    {
        Action = action;
    }
    public void onSuccess(string str)
    {
        Action?.Invoke(str);
    }
}
public class StringCallBackData : IAndroidBaseListener
{
    public string name => "com.unity3d.StringCallBack";

    public string buildName { get; }
}

public class HuaweiLogin
{
    /// <summary>
    /// In-memory only and reset on every launch; the persistent auto-sign-in choice lives in
    /// PlayerPrefs instead.
    /// </summary>
    private static bool BHuaweiLogin = false;
    public static void signIn()
    {
        // The status panel is shown before the asynchronous call, and only the failure listener
        // hides it again.
        LoginView.Instance.ShowLoginStatusPanel();
        Util.GetActivity().Call("signIn", new StringCallBack((string s) =>
        {
            Debug.LogError("sigin success:s:" + s);
            // The account id is the string returned by the activity plus a fixed domain suffix, so
            // the same sign-in string always maps to the same account.
            PlayerIdentityManager.Current.Register(s + "@qq.com", "YOUR_ACCOUNT_PASSWORD", (IPlayerIdentityCore sender) =>
            {
                // The error code is matched by substring; an existing account falls through to
                // Login, the only branch that returns early.
                if (sender.error != null && sender.error.errorCodeType.Contains("ACCOUNT_EXISTS"))
                {
                    // Error handling
                    Debug.LogError("用户已存在");
                    PlayerIdentityManager.Current.Login(s + "@qq.com", "YOUR_ACCOUNT_PASSWORD", (IPlayerIdentityCore result) =>
                    {
                        if (result.error == null)
                        {
                            Debug.LogError("登陆成功");
                            // The preference is written only after a successful login or
                            // registration, so a failed attempt never enables auto sign-in.
                            SetAutoHuaweisigin();
                            BHuaweiLogin = true;
                        }
                        else
                        {
                            Debug.LogError("message:" + result.error.message);
                        }
                    });
                    return;
                }
                else if (sender.error != null)
                {
                    Debug.LogError("message:" + sender.error.message);
                }
                else
                {
                    SetAutoHuaweisigin();
                    BHuaweiLogin = true;
                }
                Debug.LogError("注册新用户成功");
            });
        }), new UnityCallBack(() =>
        {
            Debug.LogError("sigin fail");
            LoginView.Instance.ShowLoginStatusPanel(false);
        }));
    }

    public const string AutoHuaweisigin = "AutoHuaweisigin";

    /// <summary>
    /// The default 1 enables auto sign-in and SignOut passes 0; only the value 1 counts as enabled.
    /// </summary>
    public static void SetAutoHuaweisigin(int index = 1)
    {
        PlayerPrefs.SetInt(AutoHuaweisigin, index);
    }

    public static bool IsAutoHuaweiSinIn()
    {

        // A missing key reads as 0, so auto sign-in is off until a sign-in succeeds.
        return PlayerPrefs.GetInt(AutoHuaweisigin, 0) == 1;
    }

    public static bool IsHuaweiLogin()
    {
        return BHuaweiLogin;
    }

    public static void SignOut()
    {
        Util.GetActivity().Call("signOut", new UnityCallBack(() =>
        {
            // Logout gets no callback, and the flag and preference are cleared right after it,
            // whatever its result.
            PlayerIdentityManager.Current.Logout(null);
            Debug.LogError("signout success");
            BHuaweiLogin = false;
            SetAutoHuaweisigin(0);
        }), new UnityCallBack(() =>
        {
            Debug.LogError("signout fail");
        }));
    }

    /// <summary>
    /// Unlike signIn it never registers and never rewrites the preference, so it expects an account
    /// made by an earlier signIn.
    /// </summary>
    public static void AutosignIn()
    {
        Debug.Log("AutosignIn");
        LoginView.Instance.ShowLoginStatusPanel();
        Util.GetActivity().Call("signIn", new StringCallBack((string s) =>
        {
            Debug.LogError("sigin success:s:" + s);
            PlayerIdentityManager.Current.Login(s + "@qq.com", "YOUR_ACCOUNT_PASSWORD", (IPlayerIdentityCore result) =>
            {
                if (result.error == null)
                {
                    Debug.LogError("登陆成功");
                    BHuaweiLogin = true;
                }
                else
                {
                    Debug.LogError("message:" + result.error.message);
                }
            });
        }), new UnityCallBack(() =>
        {
            Debug.LogError("sigin fail");
            LoginView.Instance.ShowLoginStatusPanel(false);
        }));
    }

    public static void UpdateArchiveDetails(string str)
    {
        // Only a success listener is passed here, so a failed update produces no log on this side.
        Util.GetActivity().Call("UpdateArchiveDetails", str,
            new UnityCallBack(() =>
            {
                Debug.LogError("UpdateArchiveDetails success");

            }));
    }

    public static void loadArchiveDetails()
    {
        Util.GetActivity().Call("loadArchiveDetails",
            new StringCallBack((string s) =>
            {
                Debug.LogError("loadArchiveDetails success:" + s);
            }), new UnityCallBack(() =>
            {
                Debug.LogError("loadArchiveDetails fail");
            }));
    }

    public static void GetArchiveSummaryList()
    {
        // No listener is passed, so nothing comes back to C# from this call.
        Util.GetActivity().Call("GetArchiveSummaryList");
    }
    public static void InitArchiveDetails()
    {
        Util.GetActivity().Call("InitArchiveDetails", "我是测试！");
    }


}
