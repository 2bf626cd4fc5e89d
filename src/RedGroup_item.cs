/*
 * Fills one group-chat red-packet message: type 1 writes the text to the plain field, type 2 to
 * the text-with-image field, and the avatar is loaded in both cases. Clicking reports an event and
 * opens the RedGroupToast UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedGroup_item : MonoBehaviour
{
    public Image iconImg;
    public Text contentTxt;
    public Text contentImgTxt;
    private RedGroupModel model;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Init(RedGroupModel model)
    {
        this.model = model;
        if (model.type == 1)
        {
            contentTxt.text = model.text;
        }
        else if (model.type == 2)
        {
            contentImgTxt.text = model.text;
        }
        AsyncImageDownload.Instance.SetAsyncImage(model.headimgurl, iconImg);
    }

    public void ClickRedAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("vxgroup_redpacket_click");
        GameRoot.Instance.ShowUI("RedGroupToast");
    }
}
