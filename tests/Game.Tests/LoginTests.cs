/*
 * Covers the launch scene's login window: the first-run agreement toast, the agreement box that
 * must be ticked before login, declining (which quits), and a stored token that skips the login
 * buttons and loads the game behind a progress bar. FirstRun leaves the toast unanswered, while
 * the stored-token test sets FirstToast itself so no toast appears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    const string Win = "Canvas/LoginWindow/";

    [Fact]
    public void FirstRunAcceptThenWeChatLoginOpensGame()
    {
        Harness.FirstRun();
        Harness.WaitFor(Win + "FirstToast");
        Harness.Tap(Win + "FirstToast/SureBtn");
        Assert.Null(Harness.Find(Win + "FirstToast"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstToast"));

        Harness.Tap(Win + "loginObj/WXLoginBtn");
        // Login without ticking the agreement only shows a tip: no token is set and the scene
        // stays Launching.
        Assert.Equal("请勾选用户协议和隐私政策", Harness.Text("Canvas/TipsWindow/Text"));
        Assert.Equal("", AppConfig.Instance.token);
        Assert.Equal("Launching", SceneManager.GetActiveScene().name);

        Harness.Tap(Win + "loginObj/SelectedBtn");
        // 0 seconds: the tap runs no frames, and Until then waits out the login request over HTTP
        // and the scene switch.
        Harness.Tap(Win + "loginObj/WXLoginBtn", 0);
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Game"));
        Assert.NotEqual("", AppConfig.Instance.token);
        // The stored uid matches the user the server reports for this token.
        Assert.Equal(AppConfig.Instance.uid, Harness.Get("api/user/homeInfo").GetProperty("uid").GetInt32().ToString());
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void DeclineQuitsWithoutStoringTheFlag()
    {
        Harness.FirstRun();
        bool quit = false;
        Application.quitting += () => quit = true;
        Harness.Tap(Win + "FirstToast/CancelBtn");
        Assert.True(quit);
        // Declining leaves FirstToast at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("FirstToast"));
    }

    [Fact]
    public void StoredTokenFillsTheBarAndOpensGame()
    {
        Harness.Reset();
        var login = Harness.Post("api/user/wxLogin", "{\"openid\":\"stored\",\"accessToken\":\"t\"}", null);
        // With a stored token the window skips the login buttons and starts loading at once.
        AppConfig.Instance.setTokenAndUid(login.GetProperty("token").GetString(), "1");
        PlayerPrefs.SetInt("FirstToast", 1);
        SceneManager.LoadScene(0);
        Engine.Run(0.5f);
        Assert.Null(Harness.Find(Win + "loginObj"));
        var bar = Harness.Find<Image>(Win + "loadingObj/progressImage");
        var text = Harness.Find<Text>(Win + "loadingObj/loadingText");
        // After 0.5 s the bar is part way, and the text shows the fill as a truncated percent:
        // 0.457 shows 45%.
        Assert.InRange(bar.fillAmount, 0.3f, 0.7f);
        Assert.Equal("加载中" + (int)(bar.fillAmount * 100) + "%...", text.text);

        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Game"));
        // Once Game is active the bar is full and the text switches to its finished message.
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal("加载完成", text.text);
        Assert.True(Harness.Until(() => Harness.Find("Canvas/FightWindow") != null));
        Assert.Empty(Harness.Exceptions);
    }
}
