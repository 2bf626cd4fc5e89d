/*
 * Covers the daily task list, the timed red packet and the coupon pop-up from the bottom bar.
 * Server state is set up first by posting reports or sign-ins with the current token. The tests
 * then tap rows and check the PureRedToast text, the row's button sprite and the server task list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Daily tasks (TaskDaily, TaskDaily_Item), the timed red packet and the coupon (MainBottomArea,
/// WMToast).
/// </summary>
public class TaskTests
{
    const string List = "Canvas/TaskDaily/BgImage/List";
    const string Bottom = "Canvas/FightWindow/Bottom/";

    static List<TaskDaily_Item> Tasks()
    {
        // Every read waits for all six rows, since the list is rebuilt after a claim.
        Assert.True(Harness.Until(() => Pop.Rows<TaskDaily_Item>(List).Count == 6), "no tasks");
        return Pop.Rows<TaskDaily_Item>(List);
    }

    static bool Shows(int row, string sprite) => Harness.Until(() =>
    {
        var rows = Pop.Rows<TaskDaily_Item>(List);
        // The count check comes first so that rows[row] is not read while the list is only partly
        // rebuilt.
        return rows.Count == 6 && rows[row].itemBtn.image.sprite.name == sprite;
    });

    static string Money() => Harness.Text("Canvas/PureRedToast/contentBg/moneyTxt");

    [Fact]
    public void ClaimsAVideoTaskByVideoThenSaysComeTomorrow()
    {
        Pop.Game();
        // Three video reports fill the video task to 3/3, which makes row 0 claimable.
        for (int i = 0; i < 3; i++)
            Harness.Post("api/report/game", "{\"key\":\"video\"}", AppConfig.Instance.token);
        Pop.Open(Bottom + "TaskBtn", "TaskDaily");
        var video = Tasks()[0];
        Assert.Equal("观看视频", video.title.text);
        Assert.Equal("观看3次激励视频(3/3)", video.content.text);
        Assert.Equal("+0.20元", video.redCount.text);
        Assert.True(Shows(0, "task_can_receive"));

        Engine.Tap(video.itemBtn.gameObject);
        Harness.WaitFor("Canvas/PureRedToast");
        Assert.Equal("红包+0.20元", Money());
        Assert.True(Shows(0, "task_tomorrow"), "list not reloaded");
        // The row is fetched again because the reloaded list holds new items, and a second tap
        // only gives the come-tomorrow toast.
        Engine.Tap(Tasks()[0].itemBtn.gameObject);
        Pop.Toast("明日再来");
        Assert.Equal(1, Harness.Get("api/task/list")[0].GetProperty("status").GetInt32());
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void ClaimsOtherTasksByFullScreenAdAndGoOpensTheTasksPopup()
    {
        Pop.Game();
        // Posting a sign-in first makes row 1 claimable for 0.10元.
        Harness.Post("api/sign/receive", "{}", AppConfig.Instance.token);
        Pop.Open(Bottom + "TaskBtn", "TaskDaily");
        Engine.Tap(Tasks()[1].itemBtn.gameObject);
        Harness.WaitFor("Canvas/PureRedToast");
        Assert.Equal("红包+0.10元", Money());
        Assert.True(Shows(1, "task_tomorrow"), "list not reloaded");

        // Row 3's button leads elsewhere: it opens RedGroupCenter and closes TaskDaily.
        Engine.Tap(Tasks()[3].itemBtn.gameObject);
        Harness.WaitFor("Canvas/RedGroupCenter");
        Engine.Run(0.5f);
        Assert.Null(Harness.Find("Canvas/TaskDaily"));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void TimedRedPacketClaimsOnlyAtZeroAndCouponShowsTheServersNames()
    {
        Pop.Game();
        Harness.Tap(Bottom + "RedPackage");
        // Tapping before the countdown ends only shows a toast, and no reward pop-up opens.
        Pop.Toast("倒计时未结束");
        Assert.Null(Harness.Find("Canvas/PureRedToast"));

        var before = decimal.Parse(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString(), CultureInfo.InvariantCulture);
        Assert.True(Harness.Until(() => Harness.Text(Bottom + "RedPackage/timeText") == "可领取"), "never at zero");
        Harness.Tap(Bottom + "RedPackage");
        Harness.WaitFor("Canvas/PureRedToast");
        var award = decimal.Parse(Money().Substring(3), CultureInfo.InvariantCulture);
        Assert.Equal(before + award, decimal.Parse(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString(), CultureInfo.InvariantCulture));
        // After a claim the countdown restarts, so its text begins with 02:5, just under three
        // minutes.
        Assert.True(Harness.Until(() => Harness.Text(Bottom + "RedPackage/timeText").StartsWith("02:5")), "countdown not restarted");

        Pop.Open(Bottom + "CouponBtn", "WMToast");
        Assert.True(Harness.Until(() => Harness.Text("Canvas/WMToast/BgImage/nameTxt") == "外卖红包天天领"), "no coupon");
        // wxTxt is built from the kefu_ prefix and the current uid.
        Assert.Equal("kefu_" + AppConfig.Instance.uid, Harness.Text("Canvas/WMToast/BgImage/wxTxt"));
        Assert.Empty(Harness.Exceptions);
    }
}
