/*
 * Drives the phone-credit screens through the UI and checks each visible change against the
 * server's api/phone/get and api/sign/list data. The first test signs day 1 by video, and the
 * second binds a number in PhoneConvert, tries an exchange, then unbinds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Phone credit (PhonePacket, PhonePacket_item, PhoneConvert) opened from MainTopArea.</summary>
public class PhoneTests
{
    const string Bg = "Canvas/PhonePacket/BgImage/";
    const string Convert = "Canvas/PhoneConvert/BgImage/";

    /// <summary>
    /// Reads the bound phone number from the server, where an empty string means no number is
    /// bound.
    /// </summary>
    static string Phone() => Harness.Get("api/phone/get").GetProperty("phone").GetString();

    [Fact]
    public void SignsInByVideo()
    {
        Pop.Game();
        Pop.Open("Canvas/FightWindow/Top/PhoneBtn", "PhonePacket");
        // Only six day rows sit in the List, because the seventh day has its own fixed image,
        // which is checked separately.
        Assert.True(Harness.Until(() => Pop.Rows<PhonePacket_item>(Bg + "List").Count == 6), "no days");
        var days = Pop.Rows<PhonePacket_item>(Bg + "List");
        Assert.Equal(new[] { "第1天", "第2天", "第3天", "第4天", "第5天", "第6天" }, days.Select(d => d.titleTxt.text));
        Assert.Equal("1元", days[0].contentTxt.text);
        Assert.Equal("第7天", Harness.Text(Bg + "itemImageSeven/titleTxtSeven"));
        Assert.Equal("5元", Harness.Text(Bg + "itemImageSeven/contentTxtSeven"));
        Assert.Equal("0.00元", Harness.Text(Bg + "phoneTxt"));

        Harness.Tap(Bg + "signVideoBtn");
        // The video sign-in credits day 1's 1元, so the balance moves from 0.00元 to 1.00元.
        Assert.True(Harness.Until(() => Harness.Text(Bg + "phoneTxt") == "1.00元"), "not signed");
        Assert.Equal("1.00", Harness.Get("api/sign/list").GetProperty("phoneBalance").GetString());
        Assert.False(Harness.Find<Button>(Bg + "signVideoBtn").enabled);
        Assert.False(Pop.Rows<PhonePacket_item>(Bg + "List")[0].contentTxt.gameObject.activeSelf);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void BindsOnlyElevenDigitsThenUnbindsAndShowsTheExchangeMessage()
    {
        Pop.Game();
        Pop.Open("Canvas/FightWindow/Top/PhoneBtn", "PhonePacket");
        Pop.Open(Bg + "CashPhoneBtn", "PhoneConvert");
        var input = Harness.Find<InputField>(Convert + "inputTxt");

        // This number has ten digits, so it is rejected and Phone() stays empty.
        input.text = "1380013800";
        Harness.Tap(Convert + "bindBtn");
        Pop.Toast("请输入正确的手机号");
        Assert.Equal("", Phone());

        input.text = "13800138000";
        Harness.Tap(Convert + "bindBtn");
        Pop.Toast("绑定成功");
        Assert.Equal("13800138000", Phone());
        // After binding, the screen reloads and the bind button's sprite becomes the unbind image,
        // and the same button later unbinds.
        Assert.True(Harness.Until(() => Harness.Find<Image>(Convert + "bindBtn").sprite.name == "phone_unbind_btn"), "not reloaded");

        Harness.Tap(Convert + "CashBtn1");
        // With 0.00元 against a 10.00元 threshold, the exchange is refused and only a message is
        // shown.
        Pop.Toast("话费满10.00元可兑换，当前0.00元");

        Harness.Tap(Convert + "bindBtn");
        Pop.Toast("解绑成功");
        Assert.Equal("", Phone());
        Assert.Empty(Harness.Exceptions);
    }
}
