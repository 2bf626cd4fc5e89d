/*
 * Tests the season pass popup opened from the desk: its tier rows, unlocking once, claiming a
 * reached tier, and adding recipes by video within a daily count. Report posts game events
 * straight to the server, so a test can set up progress before Open taps the desk button and waits
 * for eight rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The season pass (PassCash, PassCash_item) opened from MainDeskArea.</summary>
public class PassTests
{
    const string Bg = "Canvas/PassCash/BgImage/";

    static void Report(string json)
    {
        Harness.Post("api/report/game", json, AppConfig.Instance.token);
    }

    static void Open()
    {
        Pop.Open("Canvas/FightWindow/Desk/PassCashBtn", "PassCash");
        Assert.True(Harness.Until(() => Pop.Rows<PassCash_item>(Bg + "ScrollView/Content").Count == 8), "no tiers");
    }

    [Fact]
    public void UnlocksOnceAndClaimsAReachedTier()
    {
        Pop.Game();
        // One game is reported before opening, so the last tier row can be claimed.
        Report("{\"key\":\"gameNum\"}");
        Open();
        Assert.Equal("我的菜谱：0个", Harness.Text(Bg + "caipuTxt"));
        Assert.Equal("未解锁", Harness.Text(Bg + "flagTxt"));
        Assert.Equal("差<size=20px>10</size>个菜谱", Harness.Text(Bg + "unlockBtn/flagBtnTxt"));
        var tier2 = Pop.Rows<PassCash_item>(Bg + "ScrollView/Content").Last();
        Assert.Equal("2关", tier2.levelTxt.text);
        Assert.Equal("0.10元红包", tier2.rightTxt.text);

        // Tapping the reached tier's right reward pays 0.10, and the reloaded row shows
        // pass_received.
        Engine.Tap(tier2.rightContentImg.gameObject);
        Harness.WaitFor("Canvas/PureRedToast");
        Assert.Equal("0.10元红包", Harness.Text("Canvas/PureRedToast/contentBg/moneyTxt"));
        Assert.True(Harness.Until(() => tier2.rightTagImg.sprite.name == "pass_received"), "list not reloaded");

        Harness.Tap(Bg + "unlockBtn");
        Assert.True(Harness.Until(() => Harness.Text(Bg + "flagTxt") == "已解锁"), "not unlocked");
        Assert.Equal(1, Harness.Get("api/pass/list").GetProperty("plusStatus").GetInt32());
        // A second unlock tap is refused with a toast.
        Harness.Tap(Bg + "unlockBtn");
        Pop.Toast("请勿重复解锁");
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void AddsRecipesByVideoOnlyWithinTheDaysCount()
    {
        Pop.Game();
        // Four recipe videos reported up front leave room for one more today: the fifth is added
        // and the sixth refused.
        for (int i = 0; i < 4; i++)
            Report("{\"key\":\"video\",\"source\":\"caipu\"}");
        Open();
        Assert.Equal("我的菜谱：4个", Harness.Text(Bg + "caipuTxt"));
        Harness.Tap(Bg + "addBtn");
        Assert.True(Harness.Until(() => Harness.Text(Bg + "caipuTxt") == "我的菜谱：5个"), "no recipe added");
        Harness.Tap(Bg + "addBtn");
        Pop.Toast("今日观看视频数已用完");
        // The refused tap changed nothing on the server: caipuNum stays at 5.
        Assert.Equal(5, Harness.Get("api/pass/list").GetProperty("caipuNum").GetInt32());
        Assert.Empty(Harness.Exceptions);
    }
}
