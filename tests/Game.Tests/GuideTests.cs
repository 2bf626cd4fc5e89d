/*
 * Plays the first-run guide through its steps, checks that it is skipped when the server already
 * records it as done, and follows the flying heart. The guide test starts with FirstLaunch 0 and
 * advances with Next. After each step it checks that the mask's material holds one hole over the
 * highlighted area. Finishing the guide stores the flag, reports it to the server, pays a
 * red-packet award and then shows the heart.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The guide's four steps with holes, its end, and the flying heart.</summary>
public class GuideTests
{
    const string Bg = "Canvas/FightWindow/GuideCanvas/GuideBg";
    const string Heart = "Canvas/FightWindow/FlyRoot/flyHeart";

    [Fact]
    public void GuideWalksFourStepsWithHolesThenReportsAndSendsTheHeart()
    {
        Harness.Play(guideDone: false);
        var sub = FightSubManager.Ins;
        Assert.Equal("1/4", Harness.Text(Bg + "/NumTxt"));
        // The first step cuts no hole: the mask's hole count is 0.
        Assert.Equal(0, Harness.Find<Image>(Bg + "/HoleMask").material.GetInt("_HoleCount"));
        Assert.Null(Harness.Find(Heart));
        var areas = new[] { sub.TopBg, sub.ItemsBg, sub.DeskProgressBg };
        // Steps 2 to 4 highlight these three areas in order.
        for (int i = 0; i < areas.Length; i++)
        {
            Next();
            // a tap while the text is still typing does nothing
            Harness.Tap(Bg + "/HoleMask", 0.2f);
            // i + 2 because the counter starts at 1/4 and each Next moves it on by one: i = 0
            // reads 2/4.
            Assert.Equal((i + 2) + "/4", Harness.Text(Bg + "/NumTxt"));
            AssertHoleOver(areas[i]);
        }
        Assert.Equal("开始游戏", Harness.Text(Bg + "/NextBtn/BtnTxt"));
        var before = Balance();

        // The fourth Next closes the guide.
        Next();
        Assert.Null(Harness.Find(Bg));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLaunch"));
        var toast = Harness.WaitFor("Canvas/PureRedToast/contentBg/moneyTxt").GetComponent<Text>();
        Assert.StartsWith("红包+", toast.text);
        // Substring(3) drops the three-character prefix checked above, leaving the amount, which
        // is parsed with invariant culture.
        var award = decimal.Parse(toast.text.Substring(3), CultureInfo.InvariantCulture);
        // The balance rises by exactly the amount shown in the toast.
        Assert.Equal(before + award, Balance());
        Assert.Equal(1, Harness.Get("api/user/homeInfo").GetProperty("guide").GetInt32());
        Harness.WaitFor(Heart);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void GuideDoneOnTheServerIsSkippedAndStored()
    {
        Harness.Play();
        // Reporting the guide key marks the guide done on the server, even though FirstLaunch 0 is
        // stored locally; reloading Game must skip the guide and store FirstLaunch 1.
        Harness.Post("api/report/game", "{\"key\":\"guide\"}", AppConfig.Instance.token);
        PlayerPrefs.SetInt("FirstLaunch", 0);
        SceneManager.LoadScene(1);
        Engine.Step(1 / 30f);
        // 36 tiles means the board has filled.
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 36 && PlayerPrefs.GetInt("FirstLaunch") == 1));
        Assert.Null(Harness.Find(Bg));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void HeartFliesOffAlongItsLoopOnceTheGuideIsDone()
    {
        Harness.Play();
        var fly = Object.FindObjectOfType<FlyRoot>();
        var heart = Harness.WaitFor(Heart).transform;
        // The heart starts at points[5], and its loop heads first to points[0].
        Vector3 start = fly.points[5].position, first = fly.points[0].position;
        Assert.Equal(start, heart.position);
        // the loop starts after a random 60-120 s pause
        Assert.True(Harness.Until(() => Vector3.Distance(heart.position, start) > 50, 60));
        // Being closer to points[0] than the start point was shows the heart moved toward the
        // loop's first point.
        Assert.True(Vector3.Distance(heart.position, first) < Vector3.Distance(start, first));
        Assert.Empty(Harness.Exceptions);
    }

    // Waits until the step's text is typed, then taps the mask as a person would.
    static void Next()
    {
        // isNext is read by reflection through Harness.Field.
        Assert.True(Harness.Until(() => Harness.Field<bool>(GuideCanvas.Ins, "isNext")));
        Harness.Tap(Bg + "/HoleMask", 0.2f);
    }

    // The mask's material holds one hole: the area's rectangle in the mask's space.
    static void AssertHoleOver(Image area)
    {
        var mask = Harness.Find<Image>(Bg + "/HoleMask");
        Assert.Equal(1, mask.material.GetInt("_HoleCount"));
        // Each hole is a Vector4 of min x, min y, max x, max y in the mask's local space, so the
        // centre is the midpoint and the size is the difference; each is compared to one decimal
        // place.
        var h = mask.material.GetVectorArray("_Holes")[0];
        var centre = mask.transform.InverseTransformPoint(area.transform.position);
        var size = area.rectTransform.rect.size;
        Assert.Equal(centre.x, (h.x + h.z) / 2, 1);
        Assert.Equal(centre.y, (h.y + h.w) / 2, 1);
        Assert.Equal(size.x, h.z - h.x, 1);
        Assert.Equal(size.y, h.w - h.y, 1);
    }

    static decimal Balance()
    {
        // The server returns balance as a string, and invariant culture parses its decimal point
        // whatever the machine's locale.
        return decimal.Parse(Harness.Get("api/user/homeInfo").GetProperty("balance").GetString(), CultureInfo.InvariantCulture);
    }
}
