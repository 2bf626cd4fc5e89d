/*
 * Forwards login, sharing and web page requests to methods of the current Android activity by name
 * through AndroidJavaObject.Call, logging each call first; none of them returns a value to the
 * caller.
 */
using UnityEngine;

/// <summary>
/// Calls on the Android activity: WeChat login and share, web pages. WeChatLogin answers through
/// UnitySendMessage("LoginWindow", "WxLoginWithCode", code).
/// </summary>
public class CallingNativeMethods
{
    private static CallingNativeMethods _instance;

    public static CallingNativeMethods Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CallingNativeMethods();
            }
            return _instance;
        }
    }

    //当前的安卓 Activity
    public static AndroidJavaObject GetActivity()
    {
        // The activity is looked up again on every call through UnityPlayer's static
        // currentActivity field, not kept.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void InitWxLogin()
    {
        Debug.Log("InitWxLogin");
        GetActivity().Call("InitWxLogin");
    }

    public void WeChatLogin()
    {
        Debug.Log("WeChatLogin");
        GetActivity().Call("WeChatLogin");
    }

    public void OpenWebPage(string url, string title)
    {
        Debug.Log("OpenWebPage url = " + url);
        // Arguments go positionally to the Java method of that name, so their order must match its
        // parameters.
        GetActivity().Call("OpenWebPage", url, title);
    }

    public void WxChatShared(string title, string desc, string url)
    {
        Debug.Log("WxChatShared url = " + url);
        GetActivity().Call("WxChatShared", title, desc, url);
    }
}
