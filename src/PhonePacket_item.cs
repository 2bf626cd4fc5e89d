/*
 * Fills one day cell of a daily phone-credit sign-in grid: the id becomes the day label, awardNum
 * the amount with 元, and ChangeItemImage then picks the sprite from status.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhonePacket_item : MonoBehaviour
{
    public GameObject phonePacket;
    public Image itemImage;
    public Text titleTxt;
    public Text contentTxt;

    public PhonePacketItemModel model;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(PhonePacketItemModel model)
    {
        this.model = model;
        titleTxt.text = "第" + model.id.ToString() + "天";
        contentTxt.text = model.awardNum.ToString() + "元";
        ChangeItemImage();
    }

    void ChangeItemImage()
    {
        // The amount text is turned back on first because status 1 hides it, so a reused cell
        // cannot stay hidden; statuses outside 0 to 2 keep the current sprite.
        contentTxt.gameObject.SetActive(true);
        switch (model.status)
        {
            case 0:
                itemImage.sprite = Resources.Load<Sprite>("Images/Toast/phone_btn_little");
                break;
            case 1:
                itemImage.sprite = Resources.Load<Sprite>("Images/Toast/phone_signed");
                contentTxt.gameObject.SetActive(false);
                break;
            case 2:
                itemImage.sprite = Resources.Load<Sprite>("Images/Toast/phone_receive");
                break;
            default:
                break;
        }
    }
}
