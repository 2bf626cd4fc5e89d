/*
 * Opens reward pop-ups by broadcasting RedPacketToast with an index, the way the board does. It
 * then checks claiming, the level multiplier and the close-count rule against the server balance
 * and the GameManager counters. Open waits for the pop-up and its non-empty amount before
 * returning it, so each test reads a settled value.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class RewardTests
{
    static decimal Balance() => decimal.Parse(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString(), CultureInfo.InvariantCulture);

    /// <summary>
    /// Strips the trailing 元 before parsing, so "1.23元" gives 1.23.
    /// </summary>
    static decimal Yuan(string text) => decimal.Parse(text.TrimEnd('元'), CultureInfo.InvariantCulture);

    /// <summary>Opens a reward pop-up as the board does (2: clear RedToast, 1: LevelRedToast) and waits for its amount.</summary>
    static string Open(int idx, string name)
    {
        Messenger<int>.Broadcast(MessageEventDef.RedPacketToast.ToString(), idx);
        Harness.WaitFor("Canvas/" + name);
        Assert.True(Harness.Until(() => Harness.Text("Canvas/" + name + "/BgImage/MoneyTxt") != ""));
        return Harness.Text("Canvas/" + name + "/BgImage/MoneyTxt");
    }

    [Fact]
    public void VideoClaimPostsTheRewardAndShowsPureRedToast()
    {
        Harness.Play();
        var before = Balance();
        var award = Open(2, "RedToast");
        Assert.Equal("消除红包", Harness.Text("Canvas/RedToast/BgImage/MoneyToast"));

        // a claim the server refuses shows its message and leaves the pop-up open
        string token = AppConfig.Instance.token, uid = AppConfig.Instance.uid;
        // The bad token makes the claim fail, and the real token is restored right after so the
        // later claim and balance reads succeed.
        AppConfig.Instance.setTokenAndUid("expired", uid);
        Harness.Tap("Canvas/RedToast/BgImage/GetBtn");
        Pop.Toast("登录已失效");
        Assert.NotNull(Harness.Find("Canvas/RedToast"));
        AppConfig.Instance.setTokenAndUid(token, uid);

        Harness.Tap("Canvas/RedToast/BgImage/GetBtn", 0);
        var coins = Harness.Find("Canvas/FightWindow/LSCoinAnimation").transform;
        // A claim first spawns flying coins under LSCoinAnimation, and Engine.Run(3) then lets
        // them run before the pop-up and balance are checked.
        Assert.True(Harness.Until(() => coins.childCount > 0), "no coin flight");
        Engine.Run(3);
        Assert.Null(Harness.Find("Canvas/RedToast"));
        var after = Balance();
        Assert.Equal(before + Yuan(award), after);
        Assert.Equal("红包+" + award, Harness.Text("Canvas/PureRedToast/contentBg/moneyTxt"));
        // allMoneyTxt shows the new total to two decimals, so 12.5 becomes 12.50元.
        Assert.Equal(after.ToString("0.00", CultureInfo.InvariantCulture) + "元", Harness.Text("Canvas/PureRedToast/contentBg/allMoneyTxt"));
        Assert.Equal(after, Yuan(Harness.Text("Canvas/FightWindow/Top/RedBtn/moneyTxt")));
        Assert.Equal(0, GameManager.Instance().CloseRedCount);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void LevelRewardMultiplierFollowsTheSweepingArrow()
    {
        Harness.Play();
        var before = Balance();
        var award = Yuan(Open(1, "LevelRedToast"));
        Assert.Equal("过关红包", Harness.Text("Canvas/LevelRedToast/BgImage/MoneyToast"));
        // The base award is credited as soon as the level pop-up opens, before any multiplier is
        // chosen.
        Assert.Equal(before + award, Balance());

        var toast = Harness.Find<LevelRedToast>("Canvas/LevelRedToast");
        // Each rate the arrow sweeps through is paired with a point: 3倍 at points[1], 4倍 at
        // points[2] and 5倍 at points[3].
        foreach (var (rate, point) in new[] { (3, 1), (4, 2), (5, 3) })
        {
            Assert.True(Harness.Until(() => toast.RateTxt.text.Contains(rate + "倍")));
            Assert.Equal(toast.points[point].position, toast.RateArrow.transform.position);
        }
        Assert.True(Harness.Until(() => toast.RateTxt.text.Contains("4倍")));
        Harness.Tap("Canvas/LevelRedToast/BgImage/GetBtn", 3);
        Assert.Null(Harness.Find("Canvas/LevelRedToast"));
        // Tapping at 4倍 leaves the total at four times the award, counting the part already
        // credited. For example, an award of 0.50 gives before + 2.00.
        Assert.Equal(before + award * 4, Balance());
        Assert.Equal("红包+" + (award * 4).ToString("0.00", CultureInfo.InvariantCulture), Harness.Text("Canvas/PureRedToast/contentBg/moneyTxt"));
        Assert.Equal(0, GameManager.Instance().CloseRedLevelCount);
        Assert.Empty(Harness.Exceptions);
    }

    [Theory]
    [InlineData(2, "RedToast")]
    [InlineData(1, "LevelRedToast")]
    public void ClosingUnclaimedCountsAndTheConfiguredCountForcesAnAdClaim(int idx, string name)
    {
        Harness.Play();
        var game = GameManager.Instance();
        var config = game.gameConfigModel.waimaiConfig;
        // RedToast (idx 2) uses redFullCount and LevelRedToast (idx 1) uses passRewardCount as the
        // number of closes that forces the ad claim.
        int limit = idx == 2 ? config.redFullCount : config.passRewardCount;
        for (int i = 1; i <= limit; i++)
        {
            Open(idx, name);
            Harness.WaitFor("Canvas/" + name + "/BgImage/CloseBtn");
            var balance = Balance();
            Harness.Tap("Canvas/" + name + "/BgImage/CloseBtn", 3);
            Assert.Null(Harness.Find("Canvas/" + name));
            // With a limit of 3, closes 1 and 2 leave the counter at 1 and 2 and the balance
            // unchanged. Close 3 resets the counter to 0, and the balance changes.
            Assert.Equal(i < limit ? i : 0, idx == 2 ? game.CloseRedCount : game.CloseRedLevelCount);
            Assert.Equal(i < limit, balance == Balance());
        }
        Assert.Empty(Harness.Exceptions);
    }
}
