/// <summary>
/// Package name, device id and WeChat app keys sent with requests.
/// </summary>
public class Constant
{
    private static Constant _instance;

    public static Constant Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Constant();
            }
            return _instance;
        }
    }

    //包名
    public string Pkg;
    //设备id
    public string imei;
    //微信开放平台
    public string WX_APP_ID = "YOUR_WX_APP_ID";
    public string WX_APP_Key = "YOUR_WX_APP_KEY";
}
