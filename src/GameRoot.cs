using System;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Sits on the scene's Canvas beside MainCanvas. Opens and closes the pop-ups under its own
/// transform, shows toasts, plays the sounds and the star trail, and starts the ad SDK.
/// </summary>
public class GameRoot : MonoBehaviour
{
    public static GameRoot Instance;

    public GameConf conf
    {
        get { return MonoBaseMgr<GameManager>.Instance().gameConf; }
    }

    /// <summary>
    /// Which red packet is being shown or claimed, sent to the server as "type":
    /// 0 消除红包, 1 惊喜红包, 2 过关红包, 3 红包群, 4 定时红包, 6 翻倍后的过关红包.
    /// </summary>
    [HideInInspector] public int redType;
    [HideInInspector] public bool luckLevelToast;
    [HideInInspector] public bool changeTopBg;

    private AudioSource bgSource;
    private AudioSource voiceSource;
    private AudioSource uiSource;
    private AudioSource effectSource;

    private void Awake()
    {
        Instance = this;
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        voiceSource = gameObject.AddComponent<AudioSource>();
        uiSource = gameObject.AddComponent<AudioSource>();
        effectSource = gameObject.AddComponent<AudioSource>();
        // The pooled star trails of an earlier Game scene were destroyed with it.
        PoolMgr.Instance().Clear();
        //广告初始化
        MonoBaseMgr<LSAdManager>.Instance().Init();
    }

    /// <summary>
    /// 设备信息（请求头用）
    /// </summary>
    public void Init()
    {
        AppConfig.Instance.Init();
    }

    #region 界面
    private GameObject CreateView(string name)
    {
        Debug.Log("ShowUI = " + name);
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/UI/" + name), transform);
        go.name = name;
        return go;
    }

    public void ShowUI(string name)
    {
        CreateView(name);
    }

    /// <summary>
    /// The callback runs right after Instantiate: after the pop-up's Awake, before its Start.
    /// </summary>
    public void Show<T>(string name, Action<T> callBack) where T : Component
    {
        GameObject go = CreateView(name);
        if (callBack != null)
        {
            callBack(go.GetComponent<T>());
        }
    }

    /// <summary>
    /// 游戏主界面，放在最底层，弹框在它上面
    /// </summary>
    public void ShowGame(string name)
    {
        GameObject go = CreateView(name);
        go.transform.SetAsFirstSibling();
    }

    public void Hide(GameObject go)
    {
        Destroy(go);
    }

    public GameObject FindView(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                return parent.GetChild(i).gameObject;
            }
        }
        return null;
    }

    public void RemoveView(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
    #endregion

    #region 提示
    public void ShowToast(string text)
    {
        FindObjectOfType<TipsWindow>().ShowTips(text);
    }

    /// <summary>
    /// Shows the server's message when the error text is its envelope, else a network error.
    /// </summary>
    public void ShowNetWorkError(string error)
    {
        string msg = "网络错误";
        try
        {
            Response<BaseModel> _model = JsonMapper.ToObject<Response<BaseModel>>(error);
            if (_model != null && !string.IsNullOrEmpty(_model.message))
            {
                msg = _model.message;
            }
        }
        catch (Exception)
        {
        }
        ShowToast(msg);
    }

    public string GetRedString()
    {
        switch (redType)
        {
            case 0:
                return "消除红包";
            case 1:
                return "惊喜红包";
            case 2:
                return "过关红包";
            case 3:
                return "红包群红包";
            case 4:
                return "定时红包";
            case 6:
                return "翻倍红包";
        }
        return "红包";
    }
    #endregion

    #region 声音
    /// <summary>
    /// Loops the game music while the music switch is on, else stops it.
    /// </summary>
    public void PlayFightBG()
    {
        if (MonoBaseMgr<GameManager>.Instance().GetMusicSwitch())
        {
            if (!bgSource.isPlaying)
            {
                bgSource.clip = conf.fightBgClip;
                bgSource.Play();
            }
        }
        else
        {
            bgSource.Stop();
        }
    }

    public void PlayClickBG()
    {
        PlayUIAudio(conf.clickClip);
    }

    public void PlayVoiceAudio(AudioClip clip)
    {
        voiceSource.clip = clip;
        voiceSource.Play();
    }

    public void PlayUIAudio(AudioClip clip)
    {
        uiSource.clip = clip;
        uiSource.Play();
    }

    /// <summary>
    /// "s_N" = cleanClips[N], "wave", "爆炸" = bomb, "闪电" = lightning.
    /// </summary>
    public void PlayEffectAudio(string name)
    {
        AudioClip clip = null;
        if (name.StartsWith("s_"))
        {
            clip = conf.cleanClips[int.Parse(name.Substring(2))];
        }
        else if (name == "wave")
        {
            clip = conf.waveClip;
        }
        else if (name == "爆炸")
        {
            clip = conf.bombClip;
        }
        else if (name == "闪电")
        {
            clip = conf.lightingClip;
        }
        effectSource.clip = clip;
        effectSource.Play();
    }
    #endregion

    #region 星星拖尾
    public void StarMove(Vector3 from, Vector3 to, float time)
    {
        GameObject obj = PoolMgr.Instance().GetObj("Other/StarMove");
        obj.transform.SetParent(transform, false);
        // The stars start 0.1 s apart, so the last one lands that much later.
        float landTime = time + obj.transform.childCount * 0.1f + 0.1f;
        obj.GetComponent<StarMoveContral>().Show(from, to, time);
        StartCoroutine(PushStar(obj, landTime));
    }

    private IEnumerator PushStar(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        PoolMgr.Instance().PushObj("Other/StarMove", obj);
    }
    #endregion
}
