/*
 * Runs a four-step newcomer guide over the fight scene. On each GuideReload message,
 * ShowGuideAction starts the guide at the current step. When homeInfo is missing or its guide
 * field is not 0, it only sets the launch state instead. Each step rebuilds a HoleMask overlay and
 * types its text over two seconds, and a tap is accepted only after the typing ends. ClickAction
 * then moves on and picks the next highlighted image from FightSubManager.Ins. After the fourth
 * step it removes the guide, sets the launch state and broadcasts GuideFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;
//新手引导界面
public class GuideCanvas : MonoBehaviour
{
    private HoleMgr _holeMgr;
    private GameObject HoleMask;
    public GameObject GuideBg;
    /// <summary>
    /// Index of the step on screen, from 0 to 3. ShowGuideAction does not reset it, so a later
    /// GuideReload resumes from this step.
    /// </summary>
    private int guideIdx = 0;//当前循序
    [HideInInspector]public Image maskImg;
    public static GuideCanvas Ins;
    public Text contentTxt, NumTxt, BtnTxt;
    private bool isNext = false;//是否可以下一步
    private void Awake()
    {
        Ins = this;
    }

    private void Start()
    {
        GuideBg.SetActive(false);
        Messenger.AddListener(MessageEventDef.GuideReload.ToString(), ShowGuideAction);
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    public void ShowGuideAction()
    {
        //这里需要判断接口时候下发字段显示引导
        if (MonoBaseMgr<GameManager>.Instance().homeInfo != null && MonoBaseMgr<GameManager>.Instance().homeInfo.guide == 0)
        {
            // With guide == 0 and the launch state already set, nothing happens.
            if (!MonoBaseMgr<GameManager>.Instance().GetFirstLaunchState())
            {
                //显示新手引导
                GuideBg.SetActive(true);
                List<Image> imagesList = new List<Image>();
                HoleMgrAction(guideIdx, imagesList);
            }
        }
        else
        {
            MonoBaseMgr<GameManager>.Instance().SetFirstLaunchState(1);
        }
    }

    public void HoleMgrAction(int idx, List<Image> imgs)
    {
        //销毁一次
        RemoveMask();
        // The old overlay is removed first, so a negative index only clears the mask.
        if (idx < 0)
            return;
        isNext = false;
        string txt = "";
        contentTxt.text = "";
        BtnTxt.text = "下一步";
        switch (idx)
        {
            case 0:
                txt = "老板大人，你终于来了\n我是秘书小美~\n快来 <color=#FF2323>经营你的美食店</color>吧!";
                NumTxt.text = "1/4";
                break;
            case 1:
                txt = "源源不断的顾客会来点菜\n<color=#FF2323>顾客头顶</color>会显示他们想要的<color=#FF2323>菜和数量</color>";
                NumTxt.text = "2/4";
                break;
            case 2:
                txt = "顾客想要什么菜你就点击什么菜\n数量够了就算<color=#FF2323>服务完1个顾客</color>了";
                NumTxt.text = "3/4";
                break;
            case 3:
                txt = "<color=#FF2323>反复提现</color>：注意看这里!\n<color=#08F244>每服务几个顾客都可以提一次现!</color>";
                NumTxt.text = "4/4";
                BtnTxt.text = "开始游戏";
                break;

        }
        // The third argument keeps rich-text tags whole while typing. isNext turns true when the
        // two-second typing completes, and that unlocks ClickAction.
        contentTxt.DOText(txt, 2, true).SetEase(Ease.Linear).OnStepComplete(() => {
            Debug.Log("动画执行完成");
            isNext = true;
        });

        // Placed as the first child of GuideBg so it draws behind the guide's other children. Its
        // button is the tap target that calls ClickAction.
        HoleMask = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Other/HoleMask"), GuideBg.transform);
        HoleMask.name = "HoleMask";
        _holeMgr = HoleMask.GetComponent<HoleMgr>();
        _holeMgr.gameObject.SetActive(true);
        HoleMask.transform.SetAsFirstSibling();
        HoleMask.GetComponent<Button>().onClick.RemoveAllListeners();
        HoleMask.GetComponent<Button>().onClick.AddListener(ClickAction);
        // Both callers pass an empty list. maskImg is null at step 0 and later holds the image
        // ClickAction chose, so it is the only hole.
        if (maskImg != null)
        {
            imgs.Add(maskImg);
        }
        _holeMgr.SetHoles(imgs);
        _holeMgr.RefreshHole();
    }

    public void ClickAction()
    {
        if (!isNext)
            return;
        guideIdx++;
        // Steps 1, 2 and 3 highlight TopBg, ItemsBg and DeskProgressBg. A tap on step 3 makes
        // guideIdx 4 and ends the guide.
        if (guideIdx == 1)
        {
            maskImg = FightSubManager.Ins.TopBg;
        }
        else if (guideIdx == 2)
        {
            maskImg = FightSubManager.Ins.ItemsBg;
        }
        else if(guideIdx == 3)
        {
            maskImg = FightSubManager.Ins.DeskProgressBg;
        }else
        {
            RemoveMask();
            Destroy(GuideBg);
            //强引导方式，点击过直接上传
            BaseMgr<LSReportManager>.Instance().GameReport("guide", null, 0, (model) => { });
            MonoBaseMgr<GameManager>.Instance().SetFirstLaunchState(1);
            //引导完成的消息
             Messenger.Broadcast(MessageEventDef.GuideFinished.ToString());
            return;
        }
        //动态更新
        List<Image> imagesList = new List<Image>();
        HoleMgrAction(guideIdx, imagesList);
    }

    //移除蒙层的方法
    public void RemoveMask()
    {
        if (HoleMask)
        {
            Destroy(HoleMask);
        }
    }
}
