using System;
using UnityEngine;

/// <summary>
/// Game-wide state kept across scenes: server models, mode flags, the dish set and the switches
/// kept in PlayerPrefs.
/// </summary>
public class GameManager : MonoBaseMgr<GameManager>
{
    // Dish sprites are Images/Cubes/cube_0 .. cube_11, used in sets of four.
    private const int CaiPinCount = 12;

    public HomeInfo homeInfo;
    public AppConfigModel appConfigModel;
    public GameConfigModel gameConfigModel;
    public GameConf gameConf;
    //上次领取的红包(翻倍用)
    public RedCashModel cashModel;
    //当前展示的红包
    public RedShowModel showModel;
    //纯净模式
    public bool isPure;
    //素材模式
    public bool isMaterial;
    //本次启动是否已弹过启动页面
    public bool isLaunched;
    //当前菜品组的起始下标
    public int caipinIdx;
    //关闭红包次数
    public int CloseRedCount;
    //关闭过关红包次数
    public int CloseRedLevelCount;
    //已按配置设好计时的场景控制器
    private FightSubManager timedSub;

    private void Awake()
    {
        gameConf = Resources.Load<GameConf>("GameConf");
        // Build mode from the setting GAME_MODE: pure, material, or unset for the normal game.
        string mode = Environment.GetEnvironmentVariable("GAME_MODE");
        isPure = mode == "pure";
        isMaterial = mode == "material";
    }

    public void SetHomeInfoModel(HomeInfo model)
    {
        homeInfo = model;
    }

    public void SetAppConfigModel(AppConfigModel model)
    {
        appConfigModel = model;
    }

    public void SetGameConfigModel(GameConfigModel model)
    {
        gameConfigModel = model;
        // Only the first config after the Game scene starts sets its timers; later levels keep them.
        if (FightSubManager.Ins != null && FightSubManager.Ins != timedSub)
        {
            timedSub = FightSubManager.Ins;
            FightSubManager.Ins.SetupGodShowTime();
        }
    }

    //音乐开关 1 开  -1 关
    public bool GetMusicSwitch()
    {
        return PlayerPrefs.GetInt("MusicSwitch", 1) == 1;
    }

    public void SetMusicSwitch(int value)
    {
        PlayerPrefs.SetInt("MusicSwitch", value);
        PlayerPrefs.Save();
    }

    //震动开关 1 开  -1 关
    public bool GetShakeSwitch()
    {
        return PlayerPrefs.GetInt("ShakeSwitch", 1) == 1;
    }

    public void SetShakeSwitch(int value)
    {
        PlayerPrefs.SetInt("ShakeSwitch", value);
        PlayerPrefs.Save();
    }

    //新手引导是否完成 1 完成
    public bool GetFirstLaunchState()
    {
        return PlayerPrefs.GetInt("FirstLaunch", 0) == 1;
    }

    public void SetFirstLaunchState(int value)
    {
        PlayerPrefs.SetInt("FirstLaunch", value);
        PlayerPrefs.Save();
    }

    //是否已同意用户协议 1 同意
    public bool GetFirstToast()
    {
        return PlayerPrefs.GetInt("FirstToast", 0) == 1;
    }

    public void SetFirstToast(int value)
    {
        PlayerPrefs.SetInt("FirstToast", value);
        PlayerPrefs.Save();
    }

    //换下一组菜品
    public void ExchangeCaiPin()
    {
        caipinIdx += 4;
        if (caipinIdx >= CaiPinCount)
        {
            caipinIdx = 0;
        }
        Debug.Log("ExchangeCaiPin caipinIdx = " + caipinIdx);
    }

    //退出登录
    public void ResetAcount()
    {
        AppConfig.Instance.setTokenAndUid("", "");
        homeInfo = null;
    }

    //账号失效，重新登录
    public void TryCatchResetAcount()
    {
        ResetAcount();
        MainCanvas.Ins.SetSubviews(false);
    }
}
