/*
 * Feeds a red-packet group list gradually. The first list response is drawn at once and scrolled
 * to 0, and 3 s later a second request starts filling the lists buffer; every later response only
 * adds to that buffer. A timer in Update then moves one buffered message onto the screen every 3
 * or 4 seconds, and it requests more whenever the buffer holds four or fewer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RedGroupCenter : MonoBehaviour
{
    public RedGroup_item txtItem;
    public RedGroup_item imgItem;
    public Scrollbar scrollBar;

    private int requestCount = 0;
    private int countDownSecond;
    private float timer = 0;

    public System.Action callback;
    void Awake()
    {
        // Random.Range with ints excludes the upper bound, so the delay is 3 or 4 seconds.
        countDownSecond = Random.Range(3,5);

        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.redGroupCLip);
    }
    
    void Update()
    {
        timer += Time.deltaTime;
        // Whole seconds are counted by resetting timer to 0, so any fraction past 1 s is dropped.
        if (timer >= 1) {
            timer = 0;
            countDownSecond--;
            if (countDownSecond <= 0) {
                countDownSecond = Random.Range(3,5);
                AddListAction();
            }
        }
    }

    void Start()
    {
        txtItem.gameObject.SetActive(false);
        imgItem.gameObject.SetActive(false);

        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>  {
            ExitAction();
        });
        RequestListData();
    }

    public void CallBackAction(System.Action callback)
    {
        this.callback = callback;
    }

    void ExitAction()
    {
        if (callback != null) {
            callback();
        }
        GameRoot.Instance.Hide(this.gameObject);
    }

    List<RedGroupModel> lists = new List<RedGroupModel>();
    List<RedGroupModel> tempList = new List<RedGroupModel>();
    public void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<List<RedGroupModel>>(HttpManager.URL_RED_GROUP, null, (string res, List<RedGroupModel> list)=>{
            requestCount++;
            if (requestCount > 1) {
                lists.AddRange(list);
                return;
            }
            SetupSubUI(list);
            StartCoroutine(AgainRequestData(3));
        }, (string error)=>{
        });
    }

    public void AddListAction()
    {
        // With 4 or fewer buffered items no row is added on this tick; the request refills lists
        // for a later tick.
        if (lists.Count <= 4) {
            RequestListData();
            return;
        }
        // The last buffered item is shown through tempList, which is emptied again at once, so
        // tempList holds nothing between calls.
        RedGroupModel model = lists[lists.Count - 1];
        tempList.Add(model);
        lists.Remove(model);
        SetupSubUI(tempList);
        tempList.RemoveAt(0);
        StartCoroutine(SetupScrollBar(0f));
    }

    IEnumerator AgainRequestData(float val){
        yield return new WaitForSeconds(val);
        RequestListData();
    }

    void SetupSubUI(List<RedGroupModel> list)
    {
        foreach (var model in list)
        {
            if (model.type == 1) {
                RedGroup_item item = GameObject.Instantiate(txtItem, txtItem.transform.parent).GetComponent<RedGroup_item>();
                item.Init(model);
                item.gameObject.SetActive(true);
            }else if(model.type == 2){
                RedGroup_item item = GameObject.Instantiate(imgItem, imgItem.transform.parent).GetComponent<RedGroup_item>();
                item.Init(model);
                item.gameObject.SetActive(true);
            }
        }
        // After the first reply, SetupSubUI leaves scrolling to AddListAction.
        if (requestCount <= 1) {
            StartCoroutine(SetupScrollBar(0f));
        }
    }

    IEnumerator SetupScrollBar(float val)
    {
        // The 0.5 s wait lets the rows created this frame be in place before the scrollbar is set.
        yield return new WaitForSeconds(0.5f);
        scrollBar.value = val;
    }

    public void ToastAction()
    {
        GameRoot.Instance.ShowToast("再领取16个红包，即可参与发言\n赶快去参与吧");
    }
}
