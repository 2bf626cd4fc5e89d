/*
 * Help popup that reports a page-show event, pops its background in over 0.3 seconds, closes on
 * its close button and moves its scrollbar to value 1.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HowCashMoney : MonoBehaviour
{
    public Scrollbar scrollbar;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
        BaseMgr<LSReportManager>.Instance().Report("how_page_show");
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameRoot.Instance.Hide(gameObject);
        });

        StartCoroutine(ScrollBarAction());
    }

    /// <summary>
    /// Sets the value after a 0.1 second delay rather than directly in Start, which gives the
    /// content time to lay out first.
    /// </summary>
    IEnumerator ScrollBarAction()
    {
        yield return new WaitForSeconds(0.1f);
        scrollbar.value = 1;
    }
}
