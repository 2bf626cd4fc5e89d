using UnityEngine;

/// <summary>
/// Login state and device data for requests. The token and uid are kept in PlayerPrefs, so a
/// stored token means the user is logged in.
/// </summary>
public class AppConfig
{
    private static AppConfig _instance;

    public static AppConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppConfig();
            }
            return _instance;
        }
    }

    //按1080设计宽度的缩放比例
    public static float ScaleWidth
    {
        get { return Screen.width / 1080f; }
    }

    public string token
    {
        get { return PlayerPrefs.GetString("token", ""); }
    }

    public string uid
    {
        get { return PlayerPrefs.GetString("uid", ""); }
    }

    public bool isLogin
    {
        get { return !string.IsNullOrEmpty(token); }
    }

    public void setTokenAndUid(string token, string uid)
    {
        Debug.Log("setTokenAndUid token = " + token + " uid = " + uid);
        PlayerPrefs.SetString("token", token);
        PlayerPrefs.SetString("uid", uid);
        PlayerPrefs.Save();
    }

    //设备信息
    public void Init()
    {
        Constant.Instance.imei = SystemInfo.deviceUniqueIdentifier;
        Debug.Log("imei = " + Constant.Instance.imei);
    }
}
