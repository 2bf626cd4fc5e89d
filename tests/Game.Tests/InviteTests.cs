/*
 * Drives the invite-friends popup from the bottom bar through its friend list, ticker, share,
 * cash-out and ranking, and checks each step against the server's endpoints. Rows and texts are
 * read from the scene, and the popup's list field is watched by reflection to see the ticker move
 * on to a new list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Invite friends (HelpGetMoney, HelpGetMoney_item, RankingHelp) opened from MainBottomArea.</summary>
public class InviteTests
{
    const string Bg = "Canvas/HelpGetMoney/BgImage/";

    [Fact]
    public void ListsFriendsSharesAndCashesOut()
    {
        Pop.Game();
        Pop.Open("Canvas/FightWindow/Bottom/HelpBtn", "HelpGetMoney");
        // The server returns two friends, and the list is padded with rows up to five; padded rows
        // hide their valid image.
        Assert.True(Harness.Until(() => Pop.Rows<HelpGetMoney_item>(Bg + "List").Count == 5), "rows not padded to five");
        var rows = Pop.Rows<HelpGetMoney_item>(Bg + "List");
        Assert.Equal(new[] { "小明", "小红" }, rows.Take(2).Select(r => r.titleTxt.text));
        Assert.Equal("0.5", rows[0].VaildTxt.text);
        Assert.False(rows[4].vaildImg.gameObject.activeSelf);
        Assert.Equal("0.80元", Harness.Text(Bg + "moneyTxt"));
        Assert.True(Harness.Until(() => Harness.Text(Bg + "Horse/horseTxt").Contains("邀请好友获得")), "no ticker");
        // once the list has run out a new one is fetched, and the ticker goes on through it
        var help = Harness.Find<HelpGetMoney>("Canvas/HelpGetMoney");
        var first = Harness.Field<List<string>>(help, "list");
        // Reference inequality shows the field now holds a newly fetched list rather than the
        // first one.
        Assert.True(Engine.RunUntil(() => Harness.Field<List<string>>(help, "list") != first, 20), "no new list");
        var next = Harness.Field<List<string>>(help, "list");
        // Within 2.5 s the ticker must move past the new list's first entry to its second.
        Assert.True(Engine.RunUntil(() => Harness.Text(Bg + "Horse/horseTxt") == next[1], 2.5f), "ticker stuck on the new list's first entry");

        Harness.Tap(Bg + "inviteBtn");
        // A counted share sets HelpGetMoneyTag to 1, and the server's share description reports
        // one share today.
        Assert.True(Harness.Until(() => PlayerPrefs.GetInt("HelpGetMoneyTag") == 1), "share not counted");
        Assert.EndsWith("今天已分享1次", Harness.Get("api/invite/share").GetProperty("desc").GetString());

        Harness.Tap(Bg + "CashBtn");
        Harness.WaitFor("Canvas/TxtToast");
        Assert.Equal("0.80元已提现到微信", Harness.Text("Canvas/TxtToast/BgImage/ContentTxt"));
        // Cashing out the 0.80 balance leaves the server's award at zero.
        Assert.Equal("0.00元", Harness.Get("api/invite/award").GetProperty("desc").GetString());

        Pop.Open(Bg + "RankingBtn", "RankingHelp");
        Assert.True(Harness.Until(() => Pop.Rows<RankingHelp_item>("Canvas/RankingHelp/BgImage/List").Count == 2), "no ranking");
        // Rank texts count from one: the second row shows 2.
        Assert.Equal("2", Pop.Rows<RankingHelp_item>("Canvas/RankingHelp/BgImage/List")[1].rankTxt.text);
        Assert.Empty(Harness.Exceptions);
    }
}
