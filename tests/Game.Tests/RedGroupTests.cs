/*
 * Opens the red-packet group from the bottom bar and checks the message list. It then claims the
 * first red packet through RedGroupToast and a video, comparing the server balance and task list
 * before and after.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The red-packet group (RedGroupCenter, RedGroup_item, RedGroupToast) opened from MainBottomArea.</summary>
public class RedGroupTests
{
    const string Content = "Canvas/RedGroupCenter/BgImage/ScrollView/Content";

    static decimal Balance() => decimal.Parse(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString(), CultureInfo.InvariantCulture);

    [Fact]
    public void ShowsMessagesAddsMoreAndClaimsARedPacket()
    {
        Pop.Game();
        Pop.Open("Canvas/FightWindow/Bottom/GroupBtn", "RedGroupCenter");
        Assert.True(Harness.Until(() => Pop.Rows<RedGroup_item>(Content).Count == 8), "no messages");
        // Red-packet messages are the rows whose names start with imgItem, and two of the eight
        // rows are.
        var reds = Pop.Rows<RedGroup_item>(Content).Where(r => r.name.StartsWith("imgItem")).ToList();
        Assert.Equal(2, reds.Count);
        Assert.Equal("恭喜发财，大吉大利", reds[0].contentImgTxt.text);
        // The list grows to nine rows with no input, as a new message is added over time.
        Assert.True(Harness.Until(() => Pop.Rows<RedGroup_item>(Content).Count == 9), "no message added");

        var before = Balance();
        Engine.Tap(reds[0].transform.Find("RedBtn").gameObject);
        Harness.WaitFor("Canvas/RedGroupToast");
        Engine.Run(0.5f);
        // a video closed before its end claims nothing, and open can be tapped again
        Engine.CloseNextVideoEarly = true;
        Harness.Tap("Canvas/RedGroupToast/BgImage/openBtn", 3);
        Assert.Null(Harness.Find("Canvas/PureRedToast"));
        Assert.Equal(before, Balance());

        // This second tap, after the early-closed video, is the one that claims the packet and
        // replaces RedGroupToast with PureRedToast.
        Harness.Tap("Canvas/RedGroupToast/BgImage/openBtn", 3);
        Harness.WaitFor("Canvas/PureRedToast");
        Assert.Null(Harness.Find("Canvas/RedGroupToast"));
        var award = Harness.Text("Canvas/PureRedToast/contentBg/moneyTxt");
        Assert.StartsWith("红包+", award);
        Engine.Run(1);
        // Substring(3) drops the three-character prefix, so 红包+0.35 gives 0.35, and that amount
        // must equal the balance gain.
        Assert.Equal(before + decimal.Parse(award.Substring(3), CultureInfo.InvariantCulture), Balance());
        // Entry 3 of the task list must reach status 2 after the claim.
        Assert.Equal(2, Harness.Get("api/task/list")[3].GetProperty("status").GetInt32());
        Assert.Empty(Harness.Exceptions);
    }
}
