/*
 * Shows a pop-up that grows from zero to full size over 0.3 s, reports its display in Awake, and
 * hides itself when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class MakeMoney : MonoBehaviour
{


    private void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
		BaseMgr<LSReportManager>.Instance().Report("invitationhow_pop_show");
	}

    // Start is called before the first frame update
    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameRoot.Instance.Hide(gameObject);
        });
    }
}
