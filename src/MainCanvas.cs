/*
 * Root panel that registers itself as MainCanvas.Ins on start. It queues storage and location
 * permission checks and shows the login or fight window according to the login state. It also
 * fetches the app config if GameManager does not hold one yet.
 */
using UnityEngine;

public class MainCanvas : BasePanel
{

    public static MainCanvas Ins;

    void Start()
    {
        Ins = this;
        GetPermission();
        SetSubviews(AppConfig.Instance.isLogin);

        if (GameManager.Instance().appConfigModel == null)
        {
            RequestAgreement();
        }
    }

    public void GetPermission()
    {
        AndroidPermissionMgr.permissionList.Add("android.permission.READ_EXTERNAL_STORAGE");
        AndroidPermissionMgr.permissionList.Add("android.permission.WRITE_EXTERNAL_STORAGE");
        AndroidPermissionMgr.permissionList.Add("android.permission.ACCESS_COARSE_LOCATION");
        AndroidPermissionMgr.StartCheckPermission(0.02f);
    }

    public void RequestAgreement()
    {
        // Errors are ignored, so appConfigModel stays null and a later Start requests the config
        // again.
        NetworkTool.Instance().GET<AppConfigModel>(HttpManager.URL_APP_CONFIG, null, delegate (string res, AppConfigModel model) {
            GameManager.Instance().SetAppConfigModel(model);
        }, delegate (string error) {
        });
    }

    /// <summary>
    /// Both branches first remove any existing LoginWindow or FightWindow child, so the old window
    /// is cleared before the new one is shown.
    /// </summary>
    public void SetSubviews(bool isLogin)
    {
        if (isLogin)
        {
            RemoveExist();
            GameRoot.Instance.ShowGame("FightWindow");
        }
        else
        {
            RemoveExist();
            GameRoot.Instance.ShowGame("LoginWindow");
        }
    }

    public void RemoveExist()
    {
        // Destroy takes effect at the end of the frame, so the children stay in place during this
        // loop and the indexes do not shift.
        for (int i = 0; i < transform.childCount; i++)
        {
            var tran = transform.GetChild(i);
            if (tran.name == "LoginWindow" || tran.name == "FightWindow")
            {
                Destroy(tran.gameObject);
            }
        }
    }
}
