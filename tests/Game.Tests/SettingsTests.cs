/*
 * Checks the PersonalCenter settings screen: the profile text, copying the uid, logging out, and
 * that the music and vibration switches survive a simulated restart through the PlayerPrefs file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings (PersonalCenter) opened from the avatar in MainTopArea.</summary>
public class SettingsTests
{
    const string Bg = "Canvas/PersonalCenter/BgImage/";

    static void Open() => Pop.Open("Canvas/FightWindow/Top/RectBtn", "PersonalCenter");

    /// <summary>
    /// A switch's state is read from its sprite name, which is person_open or person_close.
    /// </summary>
    static string Switch(string button) => Harness.Find<Image>(Bg + button).sprite.name;

    /// <summary>
    /// Reads GameRoot's bgSource field to tell whether background music is playing.
    /// </summary>
    static bool Music() => Harness.Field<AudioSource>(GameRoot.Instance, "bgSource").isPlaying;

    [Fact]
    public void ShowsTheProfileCopiesTheIdAndLogsOut()
    {
        Pop.Game();
        Open();
        var uid = AppConfig.Instance.uid;
        Assert.Equal(Harness.Get("api/user/homeInfo").GetProperty("nickname").GetString(), Harness.Text(Bg + "userNameTxt"));
        Assert.Equal("id：" + uid, Harness.Text(Bg + "userIdTxt"));
        Assert.Equal("官方qq群：100000001", Harness.Text(Bg + "QQBtn/qqTxt"));
        Harness.Tap(Bg + "CopyBtn");
        Pop.Toast("复制成功");
        Assert.Equal(uid, GUIUtility.systemCopyBuffer);

        Harness.Tap(Bg + "LogoutBtn", 3);
        // Logging out loads the Launching scene, shows the login panel and clears the token.
        Assert.Equal("Launching", SceneManager.GetActiveScene().name);
        Assert.NotNull(Harness.Find("Canvas/LoginWindow/loginObj"));
        Assert.Equal("", AppConfig.Instance.token);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void MusicAndVibrationSwitchesAreKeptAcrossARestart()
    {
        Pop.Game();
        Assert.True(Music());
        Open();
        Assert.Equal("person_open", Switch("musicBtn"));
        Harness.Tap(Bg + "musicBtn");
        Harness.Tap(Bg + "shakeBtn");
        Assert.Equal("person_close", Switch("musicBtn"));
        Assert.Equal("person_close", Switch("shakeBtn"));
        Assert.False(Music());

        // A restart: the engine's memory goes, the PlayerPrefs file on disk stays.
        var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        // The saved text is captured before Harness.Reset and written back after it, so the reload
        // starts from the switches set above.
        var saved = File.ReadAllText(file);
        Harness.Reset();
        File.WriteAllText(file, saved);
        SceneManager.LoadScene(0);
        // A board of 36 tiles shows that the game has loaded again.
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 36), "no game after the restart");
        Engine.Run(1);
        // Music must still be off after the restart, matching the switch saved before it.
        Assert.False(Music());
        Open();
        Assert.Equal("person_close", Switch("musicBtn"));
        Assert.Equal("person_close", Switch("shakeBtn"));
        Harness.Tap(Bg + "musicBtn");
        Assert.True(Music());
        Assert.Empty(Harness.Exceptions);
    }
}
