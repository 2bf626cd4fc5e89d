/*
 * Holds the server endpoint URLs as static strings, each built once at type initialization by
 * appending an API path to BASE_URL. They are grouped by feature: login and configuration,
 * reports, ads, red packets, withdrawals, the pass, phone credit, invites and tasks.
 */
using System;

/// <summary>
/// Addresses of the game server. BASE_URL comes from the setting GAME_SERVER_URL.
/// </summary>
public static class HttpManager
{
    public static readonly string BASE_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://localhost:5080/";

    //登录、配置、首页
    public static readonly string URL_WXLOGIN = BASE_URL + "api/user/wxLogin";
    /// <summary>
    /// Static initializers run in declaration order, so these only see the final BASE_URL because
    /// it is declared above them.
    /// </summary>
    public static readonly string URL_APP_CONFIG = BASE_URL + "api/app/config";
    public static readonly string URL_HOME_INFO = BASE_URL + "api/user/homeInfo";
    public static readonly string URL_WAIMAI_CONFIG = BASE_URL + "api/game/config";
    public static readonly string URL_BIND_CODE_INVITE = BASE_URL + "api/invite/bindCode";
    //上报
    public static readonly string URL_REPORT = BASE_URL + "api/report/event";
    /// <summary>
    /// Each report path shares the api/report prefix and differs only in its last segment.
    /// </summary>
    public static readonly string URL_GAME_REPORT = BASE_URL + "api/report/game";
    public static readonly string URL_EVENT_KEY_REPORT = BASE_URL + "api/report/eventKey";
    //广告
    public static readonly string URL_AD_LIST = BASE_URL + "api/ad/list";
    public static readonly string URL_TOPON_AVG = BASE_URL + "api/ad/toponAvg";
    //红包
    public static readonly string URL_RED_PKG_DATA = BASE_URL + "api/red/data";
    public static readonly string URL_RED_PKG_RECEIVE = BASE_URL + "api/red/receive";
    public static readonly string URL_RED_PKG_MUL = BASE_URL + "api/red/multiple";
    /// <summary>
    /// Timed red packets and the red packet group have their own paths under api/red, apart from
    /// receive and multiple.
    /// </summary>
    public static readonly string URL_TIME_RED = BASE_URL + "api/red/time";
    public static readonly string URL_RED_GROUP = BASE_URL + "api/red/group";
    //提现
    public static readonly string URL_BANANCE_LIST = BASE_URL + "api/wd/list";
    public static readonly string URL_BANANCE_WD_CHECK = BASE_URL + "api/wd/check";
    public static readonly string URL_BANANCE_WD = BASE_URL + "api/wd/balance";
    public static readonly string URL_WD_RECORD = BASE_URL + "api/wd/record";
    public static readonly string URL_MY_LOTTERY = BASE_URL + "api/lottery/mine";
    public static readonly string URL_LOTTERY_WD = BASE_URL + "api/lottery/wd";
    public static readonly string URL_LOTTERY_LIST = BASE_URL + "api/lottery/list";
    /// <summary>
    /// The lottery paths cover the user's own entries, withdrawing, the list and the draw result,
    /// all under api/lottery.
    /// </summary>
    public static readonly string URL_LOTTERY_RESULT = BASE_URL + "api/lottery/result";
    //财神
    public static readonly string URL_CAISHEN_LIST = BASE_URL + "api/caishen/list";
    public static readonly string URL_CAISHEN_WD = BASE_URL + "api/caishen/wd";
    //通行证
    public static readonly string URL_GAME_WD_LIST = BASE_URL + "api/pass/list";
    /// <summary>
    /// The four pass paths share the api/pass prefix, so a change to the pass service's path
    /// touches only these.
    /// </summary>
    public static readonly string URL_UNLOCK_PLUSGAME = BASE_URL + "api/pass/unlock";
    public static readonly string URL_PASS_RECEIVE = BASE_URL + "api/pass/receive";
    public static readonly string URL_GAME_WD = BASE_URL + "api/pass/wd";
    //话费
    public static readonly string URL_SIGN_LIST = BASE_URL + "api/sign/list";
    public static readonly string URL_SIGN_RECEIVE = BASE_URL + "api/sign/receive";
    public static readonly string URL_GET_USER_PHONE = BASE_URL + "api/phone/get";
    public static readonly string URL_BIND_PHONE = BASE_URL + "api/phone/bind";
    public static readonly string URL_DE_BIND_PHONE = BASE_URL + "api/phone/unbind";
    public static readonly string URL_PHONE_EXCHANGE = BASE_URL + "api/phone/exchange";
    //邀请
    public static readonly string URL_INVITE_AWARD = BASE_URL + "api/invite/award";
    public static readonly string URL_DIS_HORSE = BASE_URL + "api/invite/horse";
    public static readonly string URL_INIT_SHARE = BASE_URL + "api/invite/share";
    public static readonly string URL_SHARE_GAME = BASE_URL + "api/invite/shareGame";
    public static readonly string URL_INVITE_WD = BASE_URL + "api/invite/wd";
    //任务、外卖劵
    public static readonly string URL_TASK_LIST = BASE_URL + "api/task/list";
    public static readonly string URL_TASK_RECEIVE = BASE_URL + "api/task/receive";
    /// <summary>
    /// The coupon path sits under api/waimai, outside the api/task prefix of the two task paths
    /// above it.
    /// </summary>
    public static readonly string URL_WAIMAI_COUPON = BASE_URL + "api/waimai/coupon";
}
