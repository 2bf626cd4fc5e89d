/*
 * Plays a short moving-text animation on the desk area, one at a time. PlayProgressAnimation
 * queues a request, and Update starts the next one only when none is running. A coroutine clears
 * the busy flag one second later. The two cash actions report the click and then open their
 * panels.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class MainDeskArea : MonoBehaviour
{
    public Text progressTxt;

    public List<Transform> points = new List<Transform>();

    Queue<string> tipsQue = new Queue<string>();

    public static MainDeskArea Ins;

    /// <summary>
    /// Busy flag set when an animation starts and cleared by AniPlayDone, so queued requests never
    /// overlap.
    /// </summary>
    bool isTipsShow;

    // Awake, not Start: FightSubManager.Start hides Desk in pure mode, and customers still report here
    void Awake()
    {
        Ins = this;
        progressTxt.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (tipsQue.Count > 0 && !isTipsShow)
        {
            var _tips = tipsQue.Dequeue();
            isTipsShow = true;
            ShowAnimAction(_tips);
        }

    }

    /// <summary>
    /// 播放进度提示的动画
    /// </summary>
    public void PlayProgressAnimation()
    {
        // The queued string reaches ShowAnimAction but is not displayed; only the number of
        // entries matters.
        tipsQue.Enqueue("");
    }

    void ShowAnimAction(string tips)
    {
        progressTxt.gameObject.SetActive(true);
        // The text jumps to points[0] and tweens to points[1] over one second, so the list needs
        // at least two entries.
        progressTxt.transform.position = points[0].position;
        progressTxt.transform.DOMove(points[1].position, 1);
        // The wait matches the tween length, so the text hides as the move ends.
        StartCoroutine(AniPlayDone(1));
    }

    IEnumerator AniPlayDone(float sec)
    {
        yield return new WaitForSeconds(sec);
        progressTxt.gameObject.SetActive(false);
        isTipsShow = false;
    }

    public void CaishenCashAction()
    {
        GameRoot.Instance.PlayClickBG();
        LSReportManager.Instance().Report("moneygod_icon_click");
        GameRoot.Instance.ShowUI("GodCash");
    }

    public void LevelCashAction()
    {
        GameRoot.Instance.PlayClickBG();
        LSReportManager.Instance().Report("battlepass_icon_click");
        GameRoot.Instance.ShowUI("PassCash");
    }
}
