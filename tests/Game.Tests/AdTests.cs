using System;
using System.IO;
using System.Text.Json;
using AnyThinkAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Ad start-up, the reward video's network, interstitials, banner, clipboard invite code.</summary>
public class AdTests
{
    /// <summary>
    /// Prefix of the line printed when an interstitial closes; tests append a placement id to tell
    /// which placement closed.
    /// </summary>
    const string Closed = "onInterstitialAdClose :";

    [Fact]
    public void AdsPreloadAtStartAndTheRewardVideoFollowsTheAverageEcpm()
    {
        // Runs before Play so the ready flags asserted next can only come from the game's preload
        // at start, not from ads left by an earlier test.
        Unload();
        Harness.Play();
        Assert.True(ATRewardedVideo.Instance.hasAdReady(LSAdManager.placementId_Reward));
        Assert.True(ATInterstitialAd.Instance.hasInterstitialAdReady(LSAdManager.placementId_Interstitial));
        Assert.True(ATInterstitialAd.Instance.hasInterstitialAdReady(LSAdManager.placementId_Full));
        var ads = LSAdManager.Instance();
        // 0 means TopOn's eCPM is not known yet, and SecondNetwork(model, 0) shows that this keeps
        // the reward video on TopOn.
        Assert.Equal(0, ads.toponEcpm);

        bool? got = null;
        // With the eCPM still 0 the first video plays on TopOn, so no YlbShowVideo line is
        // printed.
        var first = Output(() => LSRewardAd.Instance.showVideo(false, r => got = r));
        Assert.True(got);
        Assert.DoesNotContain("YlbShowVideo", first);
        // the closed video asks the server for TopOn's average eCPM
        Assert.True(Harness.Until(() => ads.toponEcpm > 0));
        // The stored value is the same average the server returns for the same request with the
        // player's token.
        Assert.Equal(Harness.Post("api/ad/toponAvg", "{}", AppConfig.Instance.token).GetProperty("avg").GetInt32(), ads.toponEcpm);
        // Being below the model's ecpm is the condition under which the next video goes to the
        // second network.
        Assert.True(ads.toponEcpm < LSMutualManager.Ins.itemModel.ecpm);

        got = null;
        // The same call now prints the second network's show line with its slot name.
        Assert.Contains("[android] YlbShowVideo ylb_video_slot", Output(() => LSRewardAd.Instance.showVideo(false, r => got = r)));
        // That network answers after some frames, so the test waits for the callback instead of
        // reading it at once.
        Assert.True(Harness.Until(() => got == true));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void RewardVideoUsesTheSecondNetworkOnlyWhenTopOnEcpmIsKnownAndLower()
    {
        Harness.Play();
        var model = LSMutualManager.Ins.itemModel;
        // With a model ecpm of 15: no model gives false, an unknown TopOn eCPM (0) gives false, 10
        // gives true, and 15 gives false, so only a strictly lower TopOn value switches networks.
        Assert.Equal(15, model.ecpm);
        Assert.False(SecondNetwork(null, 10));
        Assert.False(SecondNetwork(model, 0));
        Assert.True(SecondNetwork(model, 10));
        Assert.False(SecondNetwork(model, 15));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void AVideoClosedEarlyOrAnAdNotReadyAnswersFalse()
    {
        Harness.Play();
        bool? got = null;
        Engine.CloseNextVideoEarly = true;
        LSRewardAd.Instance.showVideo(false, r => got = r);
        Assert.False(got);

        // With no reward ad ready, showVideo also answers false at once.
        Unload();
        got = null;
        LSRewardAd.Instance.showVideo(false, r => got = r);
        Assert.False(got);
        // Both interstitial types are tried, and Unload runs on each pass so each type meets empty
        // placements.
        foreach (int type in new[] { 0, 1 })
        {
            Unload();
            got = null;
            LSInterstitialAd.Instance.showInterstitialAd(type, r => got = r);
            Assert.False(got);
        }
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void InterstitialPlaysEveryScreenAdSecondsOnceTheGuideIsDone()
    {
        Harness.Play();
        var sub = FightSubManager.Ins;
        int screenAd = GameManager.Instance().gameConfigModel.waimaiConfig.screenAd;
        // Setting the countdown to 1 second makes the next 1.5 seconds of play show the plain
        // interstitial.
        sub.fullShowTime = 1;
        Assert.Contains(Closed + LSAdManager.placementId_Interstitial, Output(() => Engine.Run(1.5f)));
        // a plain interstitial is not the forced kind: no god badge
        Assert.Null(Harness.Find("Canvas/FightWindow/Desk/CaishenBtn/CastObj"));
        // After a show the countdown restarts at screenAd. For example, with screenAd 30, nothing
        // closes during the next 25 seconds, and by 35 seconds one has closed.
        Assert.DoesNotContain(Closed, Output(() => Engine.Run(screenAd - 5)));
        Assert.Contains(Closed, Output(() => Engine.Run(10)));

        // With FirstLaunch at 0 no ad shows, yet the countdown still expires and restarts. After
        // 1.5 s it stands near screenAd − 0.5, which is inside the asserted range.
        PlayerPrefs.SetInt("FirstLaunch", 0);
        sub.fullShowTime = 1;
        Assert.DoesNotContain(Closed, Output(() => Engine.Run(1.5f)));
        Assert.InRange(sub.fullShowTime, screenAd - 1, screenAd);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void ALevelsConfigKeepsTheAdAndGodTimersAndANewGameSceneSetsThem()
    {
        Harness.Play();
        var sub = FightSubManager.Ins;
        var game = GameManager.Instance();
        // Both timers start at 30. After the reload they must still be between 25 and 30, which
        // means they kept counting down instead of being reset; the range allows for the seconds
        // spent waiting.
        sub.fullShowTime = sub.godShowTime = 30;
        var config = game.gameConfigModel;
        Messenger.Broadcast(MessageEventDef.PassLevelReload.ToString());
        Assert.True(Harness.Until(() => game.gameConfigModel != config));
        Assert.InRange(sub.fullShowTime, 25, 30);
        Assert.InRange(sub.godShowTime, 25, 30);

        config = game.gameConfigModel;
        // A new scene creates a new FightSubManager. Its ad timer starts from screenAd of the
        // config read before the load, minus up to 2 s spent waiting.
        SceneManager.LoadScene(1);
        Assert.True(Harness.Until(() => game.gameConfigModel != config));
        Assert.NotEqual(sub, FightSubManager.Ins);
        Assert.InRange(FightSubManager.Ins.fullShowTime, config.waimaiConfig.screenAd - 2, config.waimaiConfig.screenAd);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void ForcedFullScreenToastsPlaysAndShowsTheGodBadge()
    {
        Harness.Play();
        bool? got = null;
        // Type 1 shows a toast first, then plays the Full placement, answers true, and brings up
        // the god badge.
        var output = Output(() => LSInterstitialAd.Instance.showInterstitialAd(1, r => got = r));
        Assert.Contains("[android] Toast 视频5秒后可关闭", output);
        Assert.Contains(Closed + LSAdManager.placementId_Full, output);
        Assert.True(got);
        Harness.WaitFor("Canvas/FightWindow/Desk/CaishenBtn/CastObj");
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void BannerShowsWithAPopUpAndIsRemovedAndReloadedWhenItCloses()
    {
        Unload();
        Harness.Play();
        // Opening this pop-up shows the native banner.
        GameRoot.Instance.ShowUI("PureRedToast");
        Engine.Run(0.5f);
        Assert.True(ATBannerAd.Instance.isBannerShown(LSAdManager.placementId_Native));
        // Closing the pop-up removes the banner. The second open can show it again only if the
        // banner was loaded anew after removal, because Unload left none.
        Harness.Tap("Canvas/PureRedToast/contentBg/CloseBtn");
        Assert.False(ATBannerAd.Instance.isBannerShown(LSAdManager.placementId_Native));
        GameRoot.Instance.ShowUI("PureRedToast");
        Engine.Run(0.5f);
        Assert.True(ATBannerAd.Instance.isBannerShown(LSAdManager.placementId_Native));
        Assert.Empty(Harness.Exceptions);
    }

    [Theory]
    [InlineData("LS0000001", true)]
    [InlineData("LS000001", false)]
    public void ClipboardInviteCodeOfNineCharactersIsPostedAtStart(string copied, bool posted)
    {
        Harness.Play();
        GUIUtility.systemCopyBuffer = copied;
        // Reloading scene 1 makes the game read the clipboard at start; the 36-tile board signals
        // that start-up is done.
        SceneManager.LoadScene(1);
        Engine.Step(1 / 30f);
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 36));
        Engine.Run(1);
        // once a code is bound the server refuses another
        var again = Harness.Post("api/invite/bindCode", "{\"code\":\"LS0000002\"}", AppConfig.Instance.token);
        // A refused bind answers JSON null, so null proves the nine-character code had already
        // been bound. After the eight-character code, the account stays unbound and this bind
        // succeeds.
        Assert.Equal(posted, again.ValueKind == JsonValueKind.Null);
        Assert.Empty(Harness.Exceptions);
    }

    // Shows a reward video with these settings; true when the second network played it.
    static bool SecondNetwork(LSAdItemModel model, int toponEcpm)
    {
        // A null model covers the case where no mediation settings are known.
        LSMutualManager.Ins.itemModel = model;
        LSAdManager.Instance().toponEcpm = toponEcpm;
        bool? got = null;
        var output = Output(() => LSRewardAd.Instance.showVideo(false, r => got = r));
        // Waiting for the reward also makes sure the video is closed before the next case shows
        // another.
        Assert.True(Harness.Until(() => got == true));
        return output.Contains("[android] YlbShowVideo");
    }

    // Empties the ad SDK stand-in's ready placements, so only the game's preload can fill them.
    static void Unload()
    {
        // Listeners are removed first so the shows used to drain each placement reach none of the
        // game's callbacks.
        ATRewardedVideo.Instance.setListener(null);
        ATRewardedVideo.Instance.showAd(LSAdManager.placementId_Reward);
        ATInterstitialAd.Instance.setListener(null);
        ATInterstitialAd.Instance.showInterstitialAd(LSAdManager.placementId_Interstitial);
        ATInterstitialAd.Instance.showInterstitialAd(LSAdManager.placementId_Full);
        ATBannerAd.Instance.cleanBannerAd(LSAdManager.placementId_Native);
    }

    // What the game and the device print while act runs.
    static string Output(Action act)
    {
        // The old writer is restored in finally, so an exception in act cannot leave Console
        // redirected for later tests.
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
