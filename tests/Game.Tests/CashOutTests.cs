using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The cash-out pop-up (RedPacket, CashRecord) and the prize wheel.</summary>
public class CashOutTests
{
    const string Bg = "Canvas/RedPacket/BgImage/";

    static List<RedPacket_item> Options()
    {
        Assert.True(Harness.Until(() => Pop.Rows<RedPacket_item>(Bg + "List").Count == 5), "no options");
        return Pop.Rows<RedPacket_item>(Bg + "List");
    }

    static decimal Balance() => decimal.Parse(Harness.Get("api/wd/list").GetProperty("balance").GetString(), CultureInfo.InvariantCulture);

    [Fact]
    public void WithdrawsTheChosenOptionAndListsTheRecord()
    {
        Pop.Game();
        var before = Balance();
        Pop.Open("Canvas/FightWindow/Top/RedBtn", "RedPacket");
        var rows = Options();
        Assert.Equal(before.ToString("0.00", CultureInfo.InvariantCulture) + "元", Harness.Text(Bg + "balanceTxt"));
        Assert.Equal("新人专享", rows[1].iconTxt.text);
        Assert.Equal("0.30元", rows[1].contentTxt.text);
        // a refresh rebuilds the rows instead of adding a second set
        Messenger.Broadcast(MessageEventDef.RedPacket.ToString());
        Engine.Run(1);
        rows = Options();

        Engine.Tap(rows[1].gameObject);
        Engine.Run(0.2f);
        Assert.Equal(new[] { false, true, false, false, false }, rows.Select(r => r.borderImg.gameObject.activeSelf));
        Harness.Tap(Bg + "CheckCashBtn");
        Pop.Toast("0.30元已提现到微信");
        Assert.Equal(before - 0.30m, Balance());

        Harness.Tap(Bg + "CashRecordBtn");
        Assert.True(Harness.Until(() => Pop.Rows<CashRecord_item>("Canvas/CashRecord/BgImage/List").Count == 1), "no record");
        var record = Pop.Rows<CashRecord_item>("Canvas/CashRecord/BgImage/List")[0];
        Assert.Equal("余额提现", record.nameTxt.text);
        Assert.Equal("+0.30元", record.moneyTxt.text);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void RefusesOrRedirectsBeforeWithdrawing()
    {
        Pop.Game();
        // a tap before the lottery progress has come does nothing
        Engine.Tap(Harness.Find("Canvas/FightWindow/Top/RedBtn"));
        Engine.Step(1 / 30f);
        Harness.Tap(Bg + "CanCashBtn");
        Assert.Null(Harness.Find("Canvas/RotaryTable"));
        var rows = Options();
        Harness.Tap(Bg + "CheckCashBtn");
        Pop.Toast("请选择提现金额");

        // Lottery progress below 1: its text, no wheel.
        Harness.Tap(Bg + "CanCashBtn");
        Pop.Toast("再过3关即可抽奖提现");
        Assert.Null(Harness.Find("Canvas/RotaryTable"));

        // 20 yuan above the balance: the server's message, nothing withdrawn.
        var before = Balance();
        Engine.Tap(rows[2].gameObject);
        Harness.Tap(Bg + "CheckCashBtn");
        Pop.Toast("余额不足，还差" + (20 - before).ToString("0.00", CultureInfo.InvariantCulture) + "元");
        Assert.Equal(before, Balance());

        // Type 1 (财神送钱) opens GodCash.
        Engine.Tap(rows[0].gameObject);
        Harness.Tap(Bg + "CheckCashBtn");
        Assert.True(Harness.Find(Bg + "GodCashObj") != null);
        Harness.WaitFor("Canvas/GodCash");
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void WheelLandsOnTheServersPrizeAndLeadsBackToCashOut()
    {
        Pop.Game();
        for (int i = 0; i < 3; i++)
            Harness.Post("api/report/game", "{\"key\":\"gameNum\"}", AppConfig.Instance.token);
        Pop.Open("Canvas/FightWindow/Top/RedBtn", "RedPacket");
        Options();
        Harness.Tap(Bg + "CanCashBtn");
        var wheel = Harness.WaitFor("Canvas/RotaryTable").GetComponent<RotaryTable>();
        Assert.Null(Harness.Find("Canvas/RedPacket"));
        Assert.True(Harness.Until(() => Harness.Field<List<RedLotteryListModel>>(wheel, "dataArray")?.Count == 8), "no prizes");

        Assert.Empty(Harness.Exceptions);
        var main = wheel.mainImg.transform;
        Harness.Tap("Canvas/RotaryTable/BgImage/rotaryBtn");
        // a second tap while it turns asks for no second prize
        Harness.Tap("Canvas/RotaryTable/BgImage/rotaryBtn", 0.5f);
        Assert.Null(Harness.Find("Canvas/TipsWindow/Text"));
        Harness.WaitFor("Canvas/TxtToast", 15);
        Engine.Run(0.5f);
        Assert.Null(Harness.Find("Canvas/RotaryTable"));
        int id = (int)System.Math.Round(main.localEulerAngles.z / 45) % 8;
        var prize = Harness.Get("api/lottery/list")[id];
        Assert.Equal("恭喜获得" + prize.GetProperty("cashStr").GetString() + prize.GetProperty("unit").GetString(),
            Harness.Text("Canvas/TxtToast/BgImage/ContentTxt"));
        Assert.Equal("再过3关即可抽奖提现", Harness.Get("api/lottery/mine")[0].GetProperty("desc").GetString());

        Harness.Tap("Canvas/TxtToast/BgImage/SureBtn");
        Assert.True(Harness.WaitFor("Canvas/RedPacket").GetComponent<RedPacket>().isHand);
        Assert.Null(Harness.Find("Canvas/TxtToast"));
        Assert.Empty(Harness.Exceptions);
    }
}

/// <summary>Steps the pop-up tests share.</summary>
static class Pop
{
    /// <summary>
    /// Harness.Play, then the GodCash that opens by itself on the first start is closed once its
    /// tiers came (a reply after the close would reach a destroyed pop-up).
    /// </summary>
    public static void Game()
    {
        Harness.Play();
        GameManager.Instance().isLaunched = true;
        Assert.True(Harness.Until(() => Harness.Find("Canvas/GodCash/BgImage/List/GodCash_Item(Clone)") != null), "no GodCash");
        Harness.Tap("Canvas/GodCash/BgImage/CloseBtn");
        Assert.Null(Harness.Find("Canvas/GodCash"));
    }

    /// <summary>Taps a button that opens the pop-up name; returns the pop-up.</summary>
    public static GameObject Open(string button, string name)
    {
        Harness.Tap(button);
        var go = Harness.WaitFor("Canvas/" + name);
        Engine.Run(0.5f);
        return go;
    }

    /// <summary>Waits for the TipsWindow to show text.</summary>
    public static void Toast(string text)
    {
        Harness.Until(() => Shown() == text, 5);
        Assert.Equal(text, Shown());
    }

    static string Shown() => Harness.Find("Canvas/TipsWindow/Text")?.GetComponent<Text>().text;

    /// <summary>The active rows of a list (its template stays inactive).</summary>
    public static List<T> Rows<T>(string list) where T : Component
    {
        var t = Harness.Find(list).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(c => c.gameObject.activeSelf)
            .Select(c => c.GetComponent<T>()).Where(c => c != null).ToList();
    }
}
