/*
 * Checks the visual helpers. In a played game it tests the star trail's arc, its flash and its
 * return to the pool, the coin flights to the red point, and the clean effect's self-removal. From
 * Harness.Reset and objects built with Host.Build, it tests the underline, the video texture and
 * the point's scaling. In a freshly loaded scene it tests which post-effect components enable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Host.Build;

/// <summary>Star trail, coin flight, effect clean-up, underline, points, video texture, post effects.</summary>
public class EffectsTests
{
    [Fact]
    public void StarsArcToTheirEndAndFlashAndCoinsReachTheRedPoint()
    {
        Harness.Play();
        var root = GameRoot.Instance.transform;
        Vector3 from = Vector3.zero, to = new Vector3(300, 400, 0);
        GameRoot.Instance.StarMove(from, to, 0.5f);
        // StarMove adds its trail as GameRoot's last child, and the star is the trail's first
        // child.
        var trail = root.GetChild(root.childCount - 1);
        var star = trail.GetChild(0);
        Engine.Run(0.25f);
        // half-way the star is well above the straight line: it flies a curve
        Assert.True(star.position.y > star.position.x * to.y / to.x + 50, "no arc: " + star.position);
        Transform flash = null;
        // Waits up to 1 s for an active child named light.
        Assert.True(Engine.RunUntil(() => (flash = trail.Cast<Transform>().FirstOrDefault(t => t.name == "light" && t.gameObject.activeSelf)) != null, 1));
        Assert.Equal(to, flash.position);
        Assert.False(star.gameObject.activeSelf);
        Engine.Step(1 / 30f);
        Assert.False(flash.gameObject.activeSelf);
        // after the last star lands the trail goes back to the pool and is used again
        Assert.True(Engine.RunUntil(() => !trail.gameObject.activeSelf, 2));
        Assert.Equal("Pool", trail.root.name);
        GameRoot.Instance.StarMove(from, to, 0.5f);
        // The second call takes the same trail back out of the pool.
        Assert.Same(trail, root.GetChild(root.childCount - 1));

        var coins = LSCoinAnimation.Ins.transform;
        var red = HandleFightWindow.Ins.redPoint.position;
        var last = new Dictionary<Transform, Vector3>();
        LSCoinAnimation.Ins.PlayAnimation();
        // Coins are removed when they arrive, so each coin's position is recorded every frame and
        // the last entry is where it landed.
        Assert.True(Engine.RunUntil(() =>
        {
            foreach (Transform c in coins) last[c] = c.position;
            return last.Count > 0 && coins.childCount == 0;
        }, 5));
        // One play launches 35 coins, all landing within 60 units of the red point.
        Assert.Equal(35, last.Count);
        Assert.All(last.Values, p => Assert.True(Vector3.Distance(p, red) < 60, "coin ended at " + p));
        // a flight onto its own start takes no time, so its coin lands in the next frame
        LSCoinAnimation.Play(0, red, red, 1);
        Assert.Equal(1, coins.childCount);
        Engine.Step(1 / 30f);
        Assert.Equal(0, coins.childCount);

        var effects = GameObject.Find("Canvas/FightWindow/ItemRoot/EffectRoot").transform;
        // The clean effect removes itself within 0.6 s.
        var clean = Object.Instantiate(GameManager.Instance().gameConf.Clean, effects);
        Engine.Run(0.6f);
        Assert.True(clean == null);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void UnderlinePointsAndVideoFollowTheirSources()
    {
        Harness.Reset();
        var label = Text(null, "ruleTxt", "提现规则");
        Add<TextUnderLine>(Go("underline")).targetText = label;
        var video = Go("video", null, typeof(RawImage), typeof(VideoPlayer));
        video.GetComponent<VideoPlayer>().targetTexture = new RenderTexture(720, 1280, 0);
        Add<URLVideoPlayer>(video);
        // With a screen width of 540 the point's anchored position is halved, from (100,50) to
        // (50,25).
        Screen.width = 540;
        var point = Go("point");
        point.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 50);
        Add<GamePoint>(point);
        Engine.Step(1 / 30f);

        var line = label.transform.GetChild(0).GetComponent<Text>();
        Assert.Matches("^_+$", line.text);
        // The underline is only underscores and is at least as wide as the label, but less than
        // one font size wider.
        Assert.InRange(line.preferredWidth, label.preferredWidth, label.preferredWidth + line.fontSize);
        // The raw image shows the player's texture, which is its target RenderTexture.
        Assert.Same(video.GetComponent<VideoPlayer>().texture, video.GetComponent<RawImage>().texture);
        Assert.Equal(new Vector2(50, 25), point.GetComponent<RectTransform>().anchoredPosition);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void PostEffectsUseTheirMaterialOnlyWhenItMatchesTheShader()
    {
        Harness.Reset();
        SceneManager.LoadScene(1);
        Engine.Step(1 / 30f);
        var other = new GameObject("Other Camera").AddComponent<ScreenEffectScript>();
        // This material's shader differs from the component's shader, so the effect stays off.
        other.shader = Shader.Find("Custom/ScreenEffect");
        other.material = new Material(Shader.Find("Custom/Blur"));
        // This component gets no material and also stays off, while the main camera's own
        // components turn on.
        var none = new GameObject("Plain Camera").AddComponent<PostEffects>();
        none.shader = other.shader;
        Engine.Run(0.5f);
        var cam = Camera.main;
        Assert.True(Harness.Field<bool>(cam.GetComponent<PostEffects>(), "effect_enable"));
        Assert.True(Harness.Field<bool>(cam.GetComponent<ScreenEffectScript>(), "effect_enable"));
        Assert.False(Harness.Field<bool>(other, "effect_enable"));
        Assert.False(Harness.Field<bool>(none, "effect_enable"));
        Assert.Empty(Harness.Exceptions);
    }
}
