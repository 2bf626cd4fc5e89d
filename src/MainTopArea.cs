/*
 * Top bar of the main screen. It wires the withdrawal, phone-bill, help and repeat-withdraw
 * buttons and fills the balance, level, phone balance and progress bars from home info.
 * requestHomeInfo runs on start and whenever the HomeInfo message is broadcast. Its result goes to
 * setupSubview, which stores the model in GameManager, broadcasts a guide reload and may swap the
 * level background. The balance text is set directly the first time and animated through
 * DigitalAnimation afterwards; listeners added in Start are removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MainTopArea : BasePanel
{

    Button RedBtn;
    Button PhoneBtn;
    Button CashTig;

    public Image IconImage;
    public Text levelTxt;
    public Text moneyTxt;
    public Text phoneTxt;
    public Text remainTxt;

    public Image progressImage;

    public Image caishenProgress;

    /// <summary>
    /// 提现账户
    /// </summary>
    public Button RedDesk;

    /// <summary>
    /// Set after the first setupSubview, so the avatar is downloaded only once per instance.
    /// </summary>
    bool isLoadIcon;
    Sequence mScoreSequence;
    /// <summary>
    /// Last shown balance, used as the start value of the next count-up tween.
    /// </summary>
    float oldScore;
    public float newScore;

    public Text addTxt;

    Vector3 originV3;

    /// <summary>
    /// Counts direct balance updates; only the first setupSubview sets the text directly, and later
    /// calls animate it.
    /// </summary>
    int showMoneyCount;

    public GameObject CastObj;

    public Text giftTxt;

    // Start is called before the first frame update
    void Start()
    {
        setupSubUI();
        requestHomeInfo();
        Messenger.AddListener(MessageEventDef.HomeInfo.ToString(), requestHomeInfo);
        Messenger.AddListener(MessageEventDef.PlayedRewardAndFull.ToString(), PlayedRewardAndFullAction);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MessageEventDef.HomeInfo.ToString(), requestHomeInfo);
        Messenger.RemoveListener(MessageEventDef.PlayedRewardAndFull.ToString(), PlayedRewardAndFullAction);
    }

    void PlayedRewardAndFullAction()
    {
        StartCoroutine(ShowCaishenToast());
    }

    IEnumerator ShowCaishenToast()
    {
        CastObj.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        CastObj.gameObject.SetActive(false);
    }

    void setupSubUI()
    {
        originV3 = addTxt.transform.position;
        RedBtn = this.GetControl<Button>("RedBtn");

        RedBtn.onClick.AddListener(() =>
        {
            GameRoot.Instance.PlayClickBG();
            LSReportManager.Instance().Report("withdrawal_icon_click");
            // isMaterial chooses between the two withdrawal panels.
            if (GameManager.Instance().isMaterial)
            {
                GameRoot.Instance.ShowUI("RedPurePacket");
            }
            else
            {
                GameRoot.Instance.ShowUI("RedPacket");
            }
        });

        PhoneBtn = this.GetControl<Button>("PhoneBtn");
        PhoneBtn.onClick.AddListener(() =>
        {
            GameRoot.Instance.PlayClickBG();
            LSReportManager.Instance().Report("phonebill_icon_click");
            GameRoot.Instance.ShowUI("PhonePacket");
        });

        CashTig = this.GetControl<Button>("CashTig");
        CashTig.onClick.AddListener(() =>
        {
            GameRoot.Instance.PlayClickBG();
            LSReportManager.Instance().Report("how_icon_click");
            GameRoot.Instance.ShowUI("HowCashMoney");
        });

        RedDesk.onClick.AddListener(() =>
        {
            GameRoot.Instance.PlayClickBG();
            LSReportManager.Instance().Report("repeat_icon_click");
            if (GameManager.Instance().homeInfo != null)
            {
                // A wdPercentage of 1 or more opens the withdrawal panel; below that, wdDesc is
                // shown as a toast. Nothing happens until home info has loaded.
                if (GameManager.Instance().homeInfo.wdPercentage >= 1)
                {
                    Debug.Log("RedPacket");
                    GameRoot.Instance.ShowUI("RedPacket");
                }
                else
                {
                    GameRoot.Instance.ShowToast(GameManager.Instance().homeInfo.wdDesc);
                }

            }
        });
    }

    public void ClickHeaderAcction()
    {
        GameRoot.Instance.PlayClickBG();
        LSReportManager.Instance().Report("headimage_click");
        GameRoot.Instance.ShowUI("PersonalCenter");
    }

    /// <summary>
    /// 请求首页数据 
    /// </summary>
    void requestHomeInfo()
    {
        // An empty or null device id triggers GameRoot.Init before the request.
        if (Constant.Instance.imei == null || Constant.Instance.imei.Length == 0)
        {
            GameRoot.Instance.Init();
        }
        NetworkTool.Instance().GET<HomeInfo>(HttpManager.URL_HOME_INFO, null, delegate (string res, HomeInfo model) {
            setupSubview(model);
        }, delegate (string error) {
            Debug.Log("首页信息报错 = "+ error);
            // A 401 code in the error body resets the account; other codes and bodies that fail to
            // parse are ignored.
            try
            {
                Response<BaseModel> _model = JsonMapper.ToObject<Response<BaseModel>>(error);
                if (_model != null)
                {
                    //账号重置
                    if (_model.code == 401)
                    {
                        GameManager.Instance().TryCatchResetAcount();
                    }
                }
            }
            catch (System.Exception)
            {

            }
           
        });
    }

    private void setupSubview(HomeInfo model)
    {
        GameManager.Instance().SetHomeInfoModel(model);

        Messenger.Broadcast(MessageEventDef.GuideReload.ToString());

        // The fight screen's level label is only updated while it is active.
        if (FightSubManager.Ins.levelTxt.IsActive())
        {
            FightSubManager.Ins.levelTxt.text = "第" + model.gameNum.ToString() + "关";
        }

        // The background changes on levels 10, 20, 30 and so on, but only while changeTopBg is
        // false, and it is set true right after the swap.
        if (model.gameNum >= 10 && model.gameNum % 10 == 0 && !GameRoot.Instance.changeTopBg)
        {
            Debug.Log("切换关卡背景图");
            string[] bgNames = new string[] { "level_bg_0", "level_bg_1", "level_bg_2", "level_bg_3" };
            string curName = FightSubManager.Ins.TopBg.GetComponent<Image>().sprite.name;
            var _bgName = bgNames[Random.Range(0, bgNames.Length)];
            // The pick is redrawn until it differs from the current sprite name. With four names,
            // each draw has at least a three-in-four chance of ending the loop.
            while (_bgName == curName)
            {
                _bgName = bgNames[Random.Range(0, bgNames.Length)];
            }
            FightSubManager.Ins.TopBg.sprite = Resources.Load<Sprite>("Images/Other/" + _bgName);
            GameRoot.Instance.changeTopBg = true;
        }

        //做个动画
        if (showMoneyCount == 0)
        {
            moneyTxt.text = model.balance + "元";
            showMoneyCount++;
        }
        else
        {
            // The balance is converted to float for the tween. For example, an old value of 1.2
            // and a new value of 1.5 count from 1.2 to 1.5 over 0.5 seconds after a two-second
            // wait.
            newScore = System.Convert.ToSingle(model.balance);
            StartCoroutine(DigitalAnimation(0, 0.5f));
        }

        levelTxt.text = "关卡" + model.gameNum.ToString();

        phoneTxt.text = model.phoneBalance + "元";

        remainTxt.text = model.wdDesc;

        // Unity clamps fillAmount to the range 0 to 1, so wdPercentage and caishenProcess act as
        // fractions.
        progressImage.fillAmount = (float)model.wdPercentage;

        caishenProgress.fillAmount = (float)model.caishenProcess;

        //加载头像
        if (!isLoadIcon)
        {
            AsyncImageDownload.Instance.SetAsyncImage(model.headimgurl, IconImage);
        }
        isLoadIcon = true;
    }

    /// <summary>
    /// 自定义的数字增幅动画
    /// </summary>
    /// <param name="money"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public IEnumerator DigitalAnimation(int money, float time)
    {
        // Two-second delay before the count-up. money is added to newScore, and the call in this
        // class passes 0.
        yield return new WaitForSeconds(2);
        newScore = newScore + money;
        mScoreSequence = DOTween.Sequence();
        mScoreSequence.Append(DOTween.To((value) =>
        {
            moneyTxt.text = value.ToString() + "元";

        }, oldScore, newScore, time));
        // oldScore moves to the target at once, not when the tween ends, so a later call starts
        // from the last target.
        oldScore = newScore;
    }

}
