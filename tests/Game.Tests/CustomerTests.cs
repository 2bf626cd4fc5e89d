/*
 * Tests the customers who take the tiles cleared from the board. Serve finds the first unfinished
 * RubyScript customer and paints a row of its dish on an otherwise non-matching board. It then
 * taps that row, so each call feeds one customer. The tests follow the waiting-count text,
 * customers leaving and arriving, and the level end after customerCount exits. They also cover the
 * dish-set change on a set's fourth level, pure mode, and the surprise red. Server state is read
 * back with Harness.Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomerTests
{
    static List<RubyScript> Customers() => PersonScript.Instance.GetComponentsInChildren<RubyScript>().ToList();

    /// <summary>Clears a row of n tiles of the first waiting customer's dish; that customer gets them.</summary>
    static RubyScript Serve(int n = 0)
    {
        var r = Customers().First(c => !c.isFinish);
        // Board icons run 0 to 3; the two dishes other than the customer's make the checkerboard,
        // so only the painted row can clear.
        var other = Enumerable.Range(0, 4).Where(i => i != r.dishIdx).ToList();
        var arr = TestBoard.Set(other[0], other[1]);
        // By default n is what the customer still needs, but at least 2 because a lone tile does
        // not clear. For example, 5 ordered and 4 received gives 1, which is raised to 2.
        n = n > 0 ? n : Math.Max(2, r.dishesCount - r.currentCount);
        // The row runs along y = 0 from x = 0, and dishesCount of 3 to 5 keeps it inside the six
        // columns.
        for (int x = 0; x < n; x++) TestBoard.Icons(r.dishIdx, x, 0);
        TestBoard.Tap(arr[0, 0]);
        return r;
    }

    [Fact]
    public void ServedCustomerLeavesAndTheNextComes()
    {
        Harness.Play();
        var person = PersonScript.Instance;
        // customerCount is private; the waiting text shows it followed by 人.
        int count = Harness.Field<int>(person, "customerCount");
        Assert.Equal(count + "人", person.waterTxt.text);
        var seated = Customers();
        Assert.Equal(2, seated.Count);
        foreach (var c in seated)
        {
            Assert.InRange(c.dishesCount, 3, 5);
            Assert.Equal(c.dishesCount.ToString(), c.contentTxt.text);
            Assert.Equal("cube_" + c.dishIdx, c.foodImage.sprite.name);
        }

        var r = Serve(2);
        // The counter text shows the dishes still owed.
        Assert.Equal((r.dishesCount - 2).ToString(), r.contentTxt.text);
        Serve();
        Assert.True(r.isFinish && r.iconImage.gameObject.activeSelf);
        // After 2 s the finished customer is destroyed and a new one is seated. The other customer
        // stays, and the waiting count drops by one.
        Engine.Run(2);
        Assert.True(r == null);
        Assert.Equal(2, Customers().Count);
        Assert.Contains(seated[1], Customers());
        Assert.Equal(count - 1 + "人", person.waterTxt.text);
        Assert.Empty(Harness.Exceptions);
    }

    /// <summary>Serves customers until the level reward shows; returns how many were served.</summary>
    static int PlayLevel()
    {
        int served = 0;
        // The cap of 10 stops the loop if the level never ends, so the test fails instead of
        // hanging.
        while (Harness.Find("Canvas/LevelRedToast") == null && served < 10)
        {
            Serve();
            served++;
            // Three seconds per customer covers the leaving and the next arrival.
            Engine.Run(3);
        }
        return served;
    }

    const string Close = "Canvas/LevelRedToast/BgImage/CloseBtn";

    [Fact]
    public void LevelEndsAfterCustomerCountExitsAndTheDishSetChangesByTheFourthLevel()
    {
        Harness.Play();
        var person = PersonScript.Instance;
        int count = Harness.Field<int>(person, "customerCount"), caipin = GameManager.Instance().caipinIdx;
        // The level ends after exactly customerCount customers have been served.
        Assert.Equal(count, PlayLevel());
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 0));
        Assert.Equal(2, Harness.Get("api/user/homeInfo").GetProperty("gameNum").GetInt32());
        // After one level the dish set stays, whatever the roll.
        Assert.Equal(caipin, GameManager.Instance().caipinIdx);
        Harness.WaitFor(Close);
        Harness.Tap(Close);
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 36));
        Assert.Equal(2, Customers().Count);

        // The fourth level of a set always changes it; this level needs only two more exits.
        person.addLevel = 3;
        // The private finishCount is set two short of customerCount, so two more exits end this
        // level.
        TestBoard.SetField(person, "finishCount", Harness.Field<int>(person, "customerCount") - 2);
        Assert.Equal(2, PlayLevel());
        // The set advances by 4 modulo 12; for example, 8 becomes 0.
        Assert.Equal((caipin + 4) % 12, GameManager.Instance().caipinIdx);
        Assert.Equal(0, person.addLevel);
        Harness.WaitFor(Close);
        Harness.Tap(Close);
        Assert.True(Harness.Until(() => Harness.Tiles().Count == 36));
        // Each tile's sprite is cube_ plus its icon offset by the set index, so icon 2 in set 4
        // shows cube_6.
        Assert.All(Harness.Tiles(), t => Assert.Equal("cube_" + (t.iconIndex + GameManager.Instance().caipinIdx), t.GetComponent<UnityEngine.UI.Image>().sprite.name));
        Assert.Equal(3, Harness.Get("api/user/homeInfo").GetProperty("gameNum").GetInt32());
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void PureModeLevelEndBuildsTheNextBoardWithNoRewardPopUp()
    {
        Harness.Play();
        GameManager.Instance().isPure = true;
        int count = Harness.Field<int>(PersonScript.Instance, "customerCount");
        // All but the last customer are served with pauses, and the last Serve ends the level.
        for (int i = 1; i < count; i++) { Serve(); Engine.Run(3); }
        Serve();
        var old = Harness.Tiles();
        // In pure mode the old tiles are destroyed and a full new board appears without the reward
        // pop-up being closed.
        Assert.True(Harness.Until(() => old.All(t => t == null) && Harness.Tiles().Count == 36), "no next board");
        Assert.Equal(2, Harness.Get("api/user/homeInfo").GetProperty("gameNum").GetInt32());
        Engine.Run(2);
        Assert.Null(Harness.Find("Canvas/LevelRedToast"));
        Assert.Null(Harness.Find("Canvas/RedToast"));
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void EverySurpriseRedServedOpensASurpriseRedToast()
    {
        Harness.Play();
        var win = HandleFightWindow.Ins;
        // Two short of the threshold: the first serve brings no toast, the second opens it and
        // resets the counter to 0.
        win.currentSurpriseRed = win.surpriseRed - 2;
        Serve();
        Engine.Run(3);
        Assert.Null(Harness.Find("Canvas/RedToast"));
        Serve();
        Harness.WaitFor("Canvas/RedToast");
        Assert.Equal(1, GameRoot.Instance.redType);
        Assert.Equal(0, win.currentSurpriseRed);
        Assert.True(Harness.Until(() => Harness.Text("Canvas/RedToast/BgImage/MoneyTxt") != ""));
        Assert.Equal("惊喜红包", Harness.Text("Canvas/RedToast/BgImage/MoneyToast"));
        Assert.Empty(Harness.Exceptions);
    }
}
