/*
 * Tests the Game scene's main window: which window shows for the login state, the app config fetch
 * and ad preloading, the top area's home info with its animated balance, the top buttons' popups,
 * and the return to login when homeInfo rejects the token. Logged-in cases go through
 * Harness.Play, which passes through Launching; the logged-out case loads Game directly with no
 * token and only the agreement flag set.
 */
using System.Globalization;
using AnyThinkAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainWindowTests
{
    const string Top = "Canvas/FightWindow/Top/";

    /// <summary>
    /// Strips the trailing currency sign and parses with invariant culture: "1.25元" gives 1.25.
    /// </summary>
    static float Yuan(string text) => float.Parse(text.TrimEnd('元'), CultureInfo.InvariantCulture);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GameShowsTheWindowForTheLoginStateFetchesConfigAndPreloadsAds(bool loggedIn)
    {
        if (loggedIn)
            Harness.Play();
        else
        {
            Harness.Reset();
            PlayerPrefs.SetInt("FirstToast", 1);
            // Use up what earlier tests loaded, so only this start can make the ads ready.
            ATRewardedVideo.Instance.setListener(null);
            ATRewardedVideo.Instance.showAd(LSAdManager.placementId_Reward);
            ATInterstitialAd.Instance.setListener(null);
            ATInterstitialAd.Instance.showInterstitialAd(LSAdManager.placementId_Full);
            SceneManager.LoadScene("Game");
            Engine.Run(1);
        }
        Assert.Equal(loggedIn, Harness.Find("Canvas/FightWindow") != null);
        Assert.Equal(!loggedIn, Harness.Find("Canvas/LoginWindow") != null);
        // Config is fetched in both login states; qq comes from the server's app config.
        Assert.True(Harness.Until(() => GameManager.Instance().appConfigModel != null));
        Assert.Equal("100000001", GameManager.Instance().appConfigModel.qq);
        Assert.True(ATRewardedVideo.Instance.hasAdReady(LSAdManager.placementId_Reward));
        Assert.True(ATInterstitialAd.Instance.hasInterstitialAdReady(LSAdManager.placementId_Full));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void TopAreaShowsHomeInfoAndRefreshesWithAnimation()
    {
        Harness.Play();
        var home = Harness.Get("api/user/homeInfo");
        Assert.Equal(home.GetProperty("balance").GetString() + "元", Harness.Text(Top + "RedBtn/moneyTxt"));
        Assert.Equal("关卡1", Harness.Text(Top + "levelTxt"));
        Assert.Equal(home.GetProperty("phoneBalance").GetString() + "元", Harness.Text(Top + "PhoneBtn/phoneTxt"));
        Assert.Equal(home.GetProperty("wdDesc").GetString(), Harness.Text("Canvas/FightWindow/Desk/DeskProgressBg/remainTxt"));
        // The desk progress bar's fill matches wdPercentage as a float.
        Assert.Equal((float)home.GetProperty("wdPercentage").GetDouble(), Harness.Find<UnityEngine.UI.Image>("Canvas/FightWindow/Desk/DeskProgressBg/progressImage").fillAmount);

        var before = Harness.Text(Top + "RedBtn/moneyTxt");
        // Receiving a red packet on the server raises the balance; broadcasting HomeInfo makes the
        // top area fetch it again.
        Harness.Post("api/red/receive", "{\"type\":0}", AppConfig.Instance.token);
        var balance = Yuan(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString());
        Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
        Engine.Run(2.2f);
        var midway = Yuan(Harness.Text(Top + "RedBtn/moneyTxt"));
        // After 2.2 s the text lies between zero and the new balance, so the change is animated;
        // one more second brings it to the final value.
        Assert.True(midway > 0 && midway < balance, "animating: " + midway);
        Engine.Run(1);
        Assert.Equal(balance, Yuan(Harness.Text(Top + "RedBtn/moneyTxt")));
        Assert.NotEqual(before, Harness.Text(Top + "RedBtn/moneyTxt"));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void TopButtonsOpenTheirPopups()
    {
        Harness.Play();
        // Each top button opens the popup paired with it, found under Canvas.
        foreach (var (button, popup) in new[] { ("RedBtn", "RedPacket"), ("PhoneBtn", "PhonePacket"), ("CashTig", "HowCashMoney"), ("RectBtn", "PersonalCenter") })
        {
            Harness.Tap(Top + button);
            Assert.NotNull(Harness.Find("Canvas/" + popup));
        }
        // With isMaterial set, the red button opens RedPurePacket.
        GameManager.Instance().isMaterial = true;
        Harness.Tap(Top + "RedBtn");
        Assert.NotNull(Harness.Find("Canvas/RedPurePacket"));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void HomeInfo401ResetsTheAccountAndShowsLogin()
    {
        Harness.Play();
        // An unknown token makes homeInfo fail; the game then clears the token and homeInfo and
        // swaps FightWindow for LoginWindow without leaving the Game scene.
        AppConfig.Instance.setTokenAndUid("unknown", "1");
        Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
        Assert.True(Harness.Until(() => Harness.Find("Canvas/LoginWindow") != null));
        Assert.Null(Harness.Find("Canvas/FightWindow"));
        Assert.Equal("", AppConfig.Instance.token);
        Assert.Null(GameManager.Instance().homeInfo);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Empty(Harness.Exceptions);
    }
}
