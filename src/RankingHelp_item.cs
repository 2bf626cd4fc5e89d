/*
 * Fills one helper-ranking row: even ids get the plain line background and odd ids the yellow one,
 * so rows alternate, and the id is also shown as the rank next to the nickname and friendAward.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingHelp_item : MonoBehaviour
{
    public Image bgImg;
    public Text rankTxt;
    public Text nickNameTxt;
    public Text awardTxt;
    private InviteItemModel model;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Init(InviteItemModel model)
    {
        this.model = model;
        if (model.id % 2 == 0)
        {
            bgImg.sprite = Resources.Load<Sprite>("Images/Other/ranking_line");
        }
        else
        {
            bgImg.sprite = Resources.Load<Sprite>("Images/Other/ranking_line_yellow");
        }
        rankTxt.text = model.id.ToString()??"";
        nickNameTxt.text = model.nickname;
        awardTxt.text = model.friendAward.ToString()??"";
    }
}
