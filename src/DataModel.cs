/*
 * Serializable data holders for server payloads and list rows. The item views read them, and some
 * are the typed results of NetworkTool POST calls, such as RedCashResult and PassCashItem. They
 * hold no logic; the meaning of each integer code comes from how the views branch on it.
 */
using System.Collections.Generic;

[System.Serializable]
public class WaimaiDetailModel
{
    public string gzh;
    public string elmQR;
    public string mt;
    public string mtQR;
    public string name;
    public string wx;
}

[System.Serializable]
public class RedGroupModel
{
    public int id;
    public string headimgurl;
    /// <summary>
    /// 1 puts text in the plain text field and 2 in the text-with-image field of RedGroup_item; any
    /// other value leaves both untouched.
    /// </summary>
    public int type;
    public string text;
}

[System.Serializable]
public class CashRecordListModel
{
    public List<CashRecordModel> recordlist;
}

[System.Serializable]
public class CashRecordModel
{
    /// <summary>
    /// Row state: 0 shows the refuse icon and drops the plus sign before the amount, while 1 and 2
    /// pick the two other icons in CashRecord_item.
    /// </summary>
    public int status;
    public string cashStr;
    public string wdTime;
    public string type;
}

[System.Serializable]
public class HomeInfo
{
    public int uid; //用户id
    public string headimgurl; //头像
    public string nickname; //昵称
    public string balance; //余额
    public string phoneBalance; //话费余额
    public int gameNum; //之前的第几关
    public int wdSubNum; //距离提现的次数
    public string wdDesc; //距离提现文案
    public double wdPercentage; //进度
    public double caishenWd; //下一个字典的宝箱里的奖励
    public double caishenProcess;//离下个宝箱的进度
    public int caishenLevel; //当前灶王爷等级  1是童子  2是灶神   3是灶君   4是灶王   5是司命神君  6是至高神明
    public int nextCaishenLevel; //下一个灶王爷等级
    public int guide; //是否已看过新手教程 1:已观看  其他为未观看
    public int sign; //是否已经签到 1:已签到  其他为未签到
    /// <summary>
    /// Unlock list read by PersonScript: the entry "fupo" allows the oldlady customer and "laodaye"
    /// the beijingoldman one; a null list or null HomeInfo counts as neither unlocked.
    /// </summary>
    public List<string> character;
}

[System.Serializable]
public class RedShowModel
{
    public string awardNum;
    public string wdDesc;
    public string sid;
}

[System.Serializable]
public class RedCashModel
{
    public string award;
    public string wdText;
    public string mulSid;
}

[System.Serializable]
public class RedTimeModel
{
    public int countDownSecond;
}

[System.Serializable]
public class TxtToastModel
{
    public string title;
    public string content;
    public int type;//类型  0  正常  1 红包
    public string btnTxt;
}

[System.Serializable]
public class PhoneModel
{
    public string phone;
    public string phoneBalance;
}

[System.Serializable]
public class AppConfigModel
{
    public string agreement; //用户协议
    public string privacy; //隐私政策
    public string our; //关于我们
    public string qq;
    public string wxgzh;
}

[System.Serializable]
public class InviteDataModel
{
    public List<InviteItemModel> list;
    public string desc;
}

[System.Serializable]
public class InviteItemModel
{
    /// <summary>
    /// Also picks the row background by parity in RankingHelp_item: even ids take the plain sprite,
    /// odd ids the yellow one.
    /// </summary>
    public int id;//排名
    public double friendAward;
    public string headimgurl;
    public string nickname;
    /// <summary>
    /// HelpGetMoney_item treats 0 as pending and every other value as helped, then shows
    /// friendAward.
    /// </summary>
    public int status;//1已助力
}

[System.Serializable]
public class InviteFriendModel
{
    public string name;//微信名字
    public string headImg;//微信头像
    public string inviteCode;//邀请码
    public string inviteCodeImgBase64;
    public string title;
    public string desc;
    public string distributionUrl;
    public string QRCode;
}

[System.Serializable]
public class RedPacketModel
{
    public List<RedPacketItemModel> list;
    public string balance;//余额
}

[System.Serializable]
public class RedPacketItemModel
{
    public int id;
    public string unit;
    public int ifUse;
    public string cashStr;
    public int type;
    public int targetNum; //目标人数
    public int completeNum;//完成人数
    public bool isSelect;
}

[System.Serializable]
public class RedCashResult
{
    /// <summary>
    /// Callers test only for -1; any other value, not just 1, is handled as success.
    /// </summary>
    public int status; //-1 未提现  1 已提现
    public string msg;
}

[System.Serializable]
public class RedCashLottery
{
    public string sessionId;
    public string cashStr; //抽到的钱
    public int status; // -1答题中未完成  0 未开始  1 已完成
    public int? remainTime;
    public int? totalSecond;
    public string desc;
    public int? lotteryId; //记录id
    public double process;
}

[System.Serializable]
public class RedLotteryListModel
{
    public int id;
    public int cash;
    public string cashStr;
    public string unit;
    public int status;
    public int type;
    public string desc;
}

[System.Serializable]
public class RedLotteryResultModel
{
    public int id;
    public int cash;
    public string cashStr;
    public string unit;
    public int status;
    public int type;
    public string desc;
}

[System.Serializable]
public class HelpHorseModel
{
    public List<string> list;
}

[System.Serializable]
public class TaskDailyModel
{
    public int id;
    public string title;
    public string subTitle;
    public int targetNum;
    public int completedNum;
    public int awardType;
    public int awardNum; //奖励金额
    public int status; //1 已完成
    public string cashStr; //金额
    public int reference;
}
[System.Serializable]
public class PhonePacketModel
{
    public int receiveStatus;
    public int today;
    public string phoneBalance;
    public List<PhonePacketItemModel> signVOS;
}
[System.Serializable]
public class PhonePacketItemModel
{
    /// <summary>
    /// Shown as the day number in PhonePacket_item.
    /// </summary>
    public int id;
    public int awardNum;
    public int awardType;
    public int isToday;
    /// <summary>
    /// 0, 1 and 2 pick different sprites; 1 also hides the amount text.
    /// </summary>
    public int status;
    public int hasDouble;
}
[System.Serializable]
public class PassCashModel
{
    public int plusStatus; //0 高级 1 免费
    public int caipuNum;
    public int videoNum;
    public List<PassCashListModel> gameAwardVOS;
    public int currentNum;
    public int targetNum;
}


[System.Serializable]
public class PassCashListModel
{
    /// <summary>
    /// The left side is claimed with request type 2 and its callback text starts with 高级版; the
    /// right uses type 1 and 免费版.
    /// </summary>
    public PassCashItem left;
    public int gameNum;
    /// <summary>
    /// PassCash_item fills the progress bar fully when gameNum is at most this value and leaves it
    /// empty otherwise.
    /// </summary>
    public int currentNum; //当前关卡
    public PassCashItem right;
}

[System.Serializable]
public class PassCashItem
{
    public int gameNum;
    public int awardNum; //奖励数
    /// <summary>
    /// Type 4 is claimed through the withdrawal endpoint instead of the receive endpoint; values
    /// outside 0 to 5 keep the prefab sprite.
    /// </summary>
    public int awardType; //0:红包 1:菜谱 2:手机卡 3:老人 4:礼包 5:老母亲
    public int targetNum;
    public int status; //0:未完成 1:已完成
    /// <summary>
    /// Any non-zero value other than 1 shows the receivable tag, not only 2.
    /// </summary>
    public int receiveStatus; //0:不可领取 1:已经领取 2:可领取
    /// <summary>
    /// PassCash_item shows the lock over the left reward only when this is 0.
    /// </summary>
    public int plusStatus;//0:不可领取 1 可领取
    public string desc;
    public string awardStr;
}
