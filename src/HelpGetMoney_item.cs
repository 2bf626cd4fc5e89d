/*
 * Fills one invite-helper slot. Both status badges are hidden first so a reused row drops its old
 * state, then the nickname, the avatar download and at most one badge are set from the model.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpGetMoney_item : MonoBehaviour
{
    public Image iconImg;
    public Text titleTxt;
    private InviteItemModel model;
    public Image vaildImg;
    public Text VaildTxt;
    public Image unVaildImg;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Init(InviteItemModel model)
    {
        this.model = model;
        vaildImg.gameObject.SetActive(false);
        unVaildImg.gameObject.SetActive(false);
        titleTxt.text = model.nickname;
        if (model.headimgurl != null)
        {
            AsyncImageDownload.Instance.SetAsyncImage(model.headimgurl, iconImg);
        }

        // Status 0 shows the pending badge only when a nickname is present, so empty slots show no
        // badge; any other status shows the helped badge with friendAward.
        if (model.status == 0)
        {//待助力
         //正在助力也待助力的
            if (model.nickname != null && model.nickname.Length > 0)
                unVaildImg.gameObject.SetActive(true);

        }
        else
        {//已助力
            vaildImg.gameObject.SetActive(true);
            VaildTxt.text = model.friendAward.ToString() ?? "";
        }
    }

}
