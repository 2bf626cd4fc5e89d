/*
 * Handles the first-launch agreement prompt. Two actions open agreement pages in a native web
 * view, cancel quits the app, and confirm starts app setup and removes the prompt.
 */
using UnityEngine;

public class FirstToast : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UserAgreementAction()
    {
        CallingNativeMethods.Instance.OpenWebPage("https://pages.example/user-agreement/", "用户协议");
    }
    public void PrivacyPolicyAction()
    {
        CallingNativeMethods.Instance.OpenWebPage("https://pages.example/privacy-policy/", "隐私政策");
    }

    public void CancelAction()
    {
        Application.Quit();
    }

    /// <summary>
    /// Queues the phone-state permission and checks it after 0.2 seconds, initialises config,
    /// stores 1 through SetFirstToast and calls InitWxLogin before destroying the prompt.
    /// </summary>
    public void SureAction()
    {
        AndroidPermissionMgr.permissionList.Add("android.permission.READ_PHONE_STATE");
        AndroidPermissionMgr.StartCheckPermission(0.2f);
        AppConfig.Instance.Init();
        MonoBaseMgr<GameManager>.Instance().SetFirstToast(1);
    	CallingNativeMethods.Instance.InitWxLogin();
        Destroy(gameObject);
    }
}
