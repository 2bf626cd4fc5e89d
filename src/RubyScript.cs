/*
 * Customer character that waits for a number of dishes. Init sets the target count, the dish
 * picture and the idle Spine loop. RefreshCount adds delivered dishes, plays a one-second happy
 * animation, updates the remaining count and starts Exit once the target is reached. Exit reports
 * the customer, sends the character off and, after 1.5 seconds, advances the surprise red packet
 * counter in HandleFightWindow. In isMaterial mode the label shows a fixed cash amount and a red
 * picture instead of the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
public class RubyScript : MonoBehaviour
{
    [HideInInspector]
    public string flag;

    public Image foodImage;
    public Text contentTxt;
    public Image iconImage;

    [HideInInspector]
    public int dishesCount;
    [HideInInspector]
    public int currentCount;
    [HideInInspector]
    public int dishIdx;
    [HideInInspector]
    public bool isFinish;

    private SkeletonGraphic skg;

    public void Init(string flag, int dishesCount, int dishIdx)
    {
        this.skg = this.GetComponent<SkeletonGraphic>();
        this.skg.AnimationState.SetAnimation(0, "normal", true);
        this.flag = flag;
        this.dishesCount = dishesCount;
        this.dishIdx = dishIdx;
        contentTxt.text = dishesCount.ToString();
        iconImage.gameObject.SetActive(false);
        // The dish sprite index is dishIdx plus GameManager.caipinIdx; for example, 2 with an
        // offset of 5 loads cube_7.
        foodImage.sprite = Resources.Load<Sprite>("Images/Cubes/cube_" + (dishIdx + GameManager.Instance().caipinIdx).ToString());

        if (GameManager.Instance().isMaterial)
        {
            contentTxt.text = "10元";
            // The object named oldlady shows a different fixed amount from the other customers.
            if (gameObject.name == "oldlady")
            {
                contentTxt.text = "66元";
            }
            foodImage.sprite = Resources.Load<Sprite>("Images/Toast/ToastRed_red");
        }

    }

    IEnumerator ChangeAnimation(string anim)
    {
        // The given animation loops for one second, and then the normal loop is restored.
        this.skg.AnimationState.SetAnimation(0, anim, true);
        yield return new WaitForSeconds(1);
        this.skg.AnimationState.SetAnimation(0, "normal", true);
    }

    public void RefreshCount(int count)
    {
        currentCount = currentCount + count;
        if (gameObject.name == "beijingoldman")
        {
            StartCoroutine(ChangeAnimation("happy11111"));
        }
        else
        {
            StartCoroutine(ChangeAnimation("happy"));
        }
       
        // An overshoot is clamped. With dishesCount 3, reaching 4 sets currentCount back to 3,
        // marks the customer finished and starts Exit.
        if (currentCount >= dishesCount)
        {
            currentCount = dishesCount;
            contentTxt.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            isFinish = true;
            StartCoroutine(Exit());
        }
        else
        {
            contentTxt.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
        }
        // The remaining count shown is never below 0.
        var _count = dishesCount - currentCount;
        if(_count < 0)
        {
            _count = 0;
        }
        contentTxt.text = _count.ToString();

        // Material mode overrides the count display and keeps the label visible, even after the
        // customer is finished.
        if (GameManager.Instance().isMaterial)
        {
            contentTxt.text = "10元";
            if (gameObject.name == "oldlady")
            {
                contentTxt.text = "66元";
            }
            foodImage.sprite = Resources.Load<Sprite>("Images/Toast/ToastRed_red");
            contentTxt.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
        }
    }

    IEnumerator Exit()
    {
        GameReport();
        GameRoot.Instance.PlayUIAudio(GameRoot.Instance.conf.customerHappyClip);
        PersonScript.Instance.ExitCustomer(this.transform.gameObject);
        yield return new WaitForSeconds(1.5f);
        HandleFightWindow.Ins.currentSurpriseRed++;
        // When the counter reaches surpriseRed, it resets to 0, redType becomes 1 and a
        // RedPacketToast message carrying 0 is broadcast.
        if (HandleFightWindow.Ins.currentSurpriseRed >= HandleFightWindow.Ins.surpriseRed)
        {
            GameRoot.Instance.redType = 1;
            HandleFightWindow.Ins.currentSurpriseRed = 0;
            Messenger<int>.Broadcast(MessageEventDef.RedPacketToast.ToString(), 0);
        }
    }

    void GameReport()
    {
        // Once the report succeeds, a HomeInfo broadcast makes listeners such as MainTopArea
        // request fresh home info.
        LSReportManager.Instance().GameReport("customer", null, 0, delegate (VideoResultModel model) {
            Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
        });
    }

}
