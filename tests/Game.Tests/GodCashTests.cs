/*
 * Tests the god-of-wealth popup opened from the desk: its tier rows, level and progress texts,
 * promotion by video, and withdrawal per tier. Open starts a game, taps the desk button and waits
 * for six tier rows. Expected texts are built from the server's own list endpoint, so the tests
 * follow its data rather than fixed numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The god of wealth (GodCash, GodCash_Item) opened from MainDeskArea.</summary>
public class GodCashTests
{
    const string Bg = "Canvas/GodCash/BgImage/";

    static GodCash_Item[] Open()
    {
        Pop.Game();
        Pop.Open("Canvas/FightWindow/Desk/CaishenBtn", "GodCash");
        Assert.True(Harness.Until(() => Pop.Rows<GodCash_Item>(Bg + "List").Count == 6), "no tiers");
        return Pop.Rows<GodCash_Item>(Bg + "List").ToArray();
    }

    /// <summary>
    /// Builds the expected progress text from caishenProcess as a fraction truncated to a whole
    /// percent: 0.257 gives 25%.
    /// </summary>
    static string Progress() => "提现进度：" + (int)(Harness.Get("api/caishen/list").GetProperty("caishenProcess").GetDouble() * 100) + "%";

    [Fact]
    public void PromotesByVideoAndShowsTheNewProgress()
    {
        var tiers = Open();
        Assert.Equal("1级", Harness.Text(Bg + "currentLevel"));
        Assert.Equal("6级", Harness.Text(Bg + "nextLevel"));
        Assert.Equal(Progress(), Harness.Text(Bg + "progressTxt"));
        Assert.Equal(new[] { "0.30元", "0.50元", "1.00元", "2.00元", "5.00元", "10.00元" }, tiers.Select(t => t.moneyTxt.text));
        Assert.Equal("达到2级可提现", tiers[1].contentTxt.text);

        var before = Harness.Get("api/caishen/list").GetProperty("caishenProcess").GetDouble();
        Harness.Tap(Bg + "receiveBtn");
        Harness.WaitFor("Canvas/TxtToast");
        Assert.Equal("提现进度提升", Harness.Text("Canvas/TxtToast/BgImage/TitleTxt"));
        // The toast shows the progress from before the tap plus 0.25, so one video raises
        // caishenProcess by 0.25: from 0.25 it reads 50%.
        Assert.Equal("提现进度提升到" + (int)((before + 0.25) * 100) + "%", Harness.Text("Canvas/TxtToast/BgImage/ContentTxt"));
        Assert.True(Harness.Until(() => Harness.Text(Bg + "progressTxt") == Progress()), "progress not reloaded");
        Assert.Equal(6, Pop.Rows<GodCash_Item>(Bg + "List").Count);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void TierWithdrawsWhenReachedElseShowsTheServersMessage()
    {
        var tiers = Open();
        // The top tier is not reached yet, so the server's refusal appears as a plain toast and no
        // TxtToast opens.
        Engine.Tap(tiers[5].CashBtn.gameObject);
        Pop.Toast("灶神达到6级才可提现");
        Assert.Null(Harness.Find("Canvas/TxtToast"));

        Engine.Tap(tiers[0].CashBtn.gameObject);
        Harness.WaitFor("Canvas/TxtToast");
        Assert.Equal("0.30元已提现到微信", Harness.Text("Canvas/TxtToast/BgImage/ContentTxt"));
        // wdStatus 1 on the first tier marks it as withdrawn; the reloaded row's button then shows
        // the god_cash sprite.
        Assert.Equal(1, Harness.Get("api/caishen/list").GetProperty("caishenList")[0].GetProperty("wdStatus").GetInt32());
        Assert.True(Harness.Until(() => Pop.Rows<GodCash_Item>(Bg + "List")[0].CashBtn.image.sprite.name == "god_cash"), "list not reloaded");
        Assert.Empty(Harness.Exceptions);
    }
}
