/*
 * Withdrawal-rule popup that reports a show event, pops its background in from zero scale over 0.3
 * seconds, and hides itself when the close button is clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CashRule : MonoBehaviour
{
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
        BaseMgr<LSReportManager>.Instance().Report("withdrawal_rule_pop_show");
    }
        
    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameRoot.Instance.Hide(gameObject);
        });
    }

}
