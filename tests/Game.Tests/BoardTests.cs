/*
 * Drives the 6×6 tile board. TestBoard reads HandleFightWindow.Ins's private itemArr by
 * reflection, paints icons onto its cells and taps tiles. Set first lays a checkerboard so no
 * neighbours match, then Icons adds a test's own groups. A Clone of the array taken before a tap
 * keeps the old tile references: destroyed tiles then compare equal to null, and survivors can be
 * found at their new cells. Dice replaces the window's private rd so new tiles get chosen values.
 * Most tests wait a fixed number of seconds after a tap for clearing, falling and refill to end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Sets the board of HandleFightWindow.Ins through its private itemArr and taps its tiles.</summary>
static class TestBoard
{
    /// <summary>
    /// Read again on each access, so it shows the cells as the game has rearranged them since.
    /// </summary>
    public static CubeItem[,] Arr => Harness.Field<CubeItem[,]>(HandleFightWindow.Ins, "itemArr");

    /// <summary>A checkerboard of icons a and b (no move, same icons on the diagonals); returns a copy of the cells.</summary>
    public static CubeItem[,] Set(int a = 0, int b = 1)
    {
        var arr = Arr;
        // Neighbours differ in x + y parity, so for example (0,0) gets a, (1,0) gets b and (1,1)
        // gets a again; with a ≠ b no two orthogonal neighbours match.
        foreach (var t in arr) t.SetIconData((t.xIndex + t.yIndex) % 2 == 0 ? a : b);
        // The copy holds the same tile references but keeps their old positions while the game
        // moves tiles in its own array.
        return (CubeItem[,])arr.Clone();
    }

    /// <summary>Gives icon to the cells x0, y0, x1, y1, ...</summary>
    public static void Icons(int icon, params int[] xy)
    {
        // Reads the arguments in pairs: Icons(2, 0, 4, 0, 5) paints cells (0,4) and (0,5).
        for (int i = 0; i < xy.Length; i += 2) Arr[xy[i], xy[i + 1]].SetIconData(icon);
    }

    public static void Tap(CubeItem t, float seconds = 1)
    {
        Engine.Tap(t.gameObject);
        Engine.Run(seconds);
    }

    public static bool HasMove()
    {
        var a = Arr;
        // Checks only each cell's right and upper neighbour, which covers every adjacent pair
        // once. The x < 5 and y < 5 guards keep indices inside 0..5, and && binds before ||.
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
                if (x < 5 && a[x, y].iconIndex == a[x + 1, y].iconIndex || y < 5 && a[x, y].iconIndex == a[x, y + 1].iconIndex) return true;
        return false;
    }

    public static void SetField(object o, string name, object value)
    {
        // Looks up public and private instance fields; if no field has that name, GetField returns
        // null and SetValue throws.
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }
}

public class BoardTests
{
    // Plays the given rolls first, then random ones.
    class Dice : System.Random
    {
        readonly Queue<int> rolls;
        public Dice(params int[] r) { rolls = new Queue<int>(r); }
        /// <summary>
        /// Queued values are returned as they are, whatever min and max ask for.
        /// </summary>
        public override int Next(int min, int max) => rolls.Count > 0 ? rolls.Dequeue() : base.Next(min, max);
    }

    [Fact]
    public void TapClearsAGroupAndRefillsButNotALoneTile()
    {
        Harness.Play();
        Assert.True(TestBoard.HasMove());
        var old = TestBoard.Set();
        // An icon-2 pair at (0,4) and (0,5) is kept for the end of the test, and an L of three
        // icon-3 tiles is placed at (2,0), (2,1) and (3,1).
        TestBoard.Icons(2, 0, 4, 0, 5);
        TestBoard.Icons(3, 2, 0, 2, 1, 3, 1);
        var tiles = old.Cast<CubeItem>().ToList();

        // (4,4) has no matching neighbour, so tapping it changes nothing.
        TestBoard.Tap(old[4, 4]);
        Assert.Equal(tiles, TestBoard.Arr.Cast<CubeItem>());
        Assert.All(tiles, t => Assert.True(t != null));

        TestBoard.Tap(old[2, 1]);
        var now = TestBoard.Arr;
        Assert.Equal(36, Harness.Tiles().Count);
        Assert.True(old[2, 0] == null && old[2, 1] == null && old[3, 1] == null);
        // Column 2 lost two cells below (2,2), so that tile drops from row 2 to row 0; column 3
        // lost one, so (3,2) drops to row 1.
        Assert.Same(old[2, 2], now[2, 0]);
        Assert.Same(old[3, 2], now[3, 1]);
        // The emptied top cells are filled with new tiles.
        Assert.DoesNotContain(now[2, 5], tiles);
        Assert.DoesNotContain(now[3, 5], tiles);

        // The pair has fallen nowhere because nothing below it was cleared; a group of two is
        // enough to clear.
        CubeItem a = now[0, 5], b = now[0, 4];
        TestBoard.Tap(a);
        Assert.True(a == null && b == null);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void GroupFollowsNeighboursAndSurvivorsFallByTheClearedBelow()
    {
        Harness.Play();
        var old = TestBoard.Set();
        // Icon-2 pairs in two corners, away from the clear, keep a move on the board so the
        // no-move reshuffle does not scramble the cells checked below.
        TestBoard.Icons(2, 0, 4, 0, 5, 5, 4, 5, 5);
        // A U of five (column 1 keeps (1,1) between two cleared cells); (0,1) and (3,3) touch it only diagonally.
        TestBoard.Icons(3, 1, 0, 2, 0, 2, 1, 2, 2, 1, 2, 0, 1, 3, 3);
        TestBoard.Tap(old[1, 0]);

        var now = TestBoard.Arr;
        Assert.True(old[1, 0] == null && old[2, 0] == null && old[2, 1] == null && old[2, 2] == null && old[1, 2] == null);
        Assert.Same(old[0, 1], now[0, 1]);
        Assert.Same(old[3, 3], now[3, 3]);
        // Each entry is (x, old y, new y). Column 1 lost rows 0 and 2, so (1,1) falls one row and
        // (1,3) and (1,5) fall two. Column 2 lost rows 0 to 2, so its survivors fall three.
        var fell = new[] { (1, 1, 0), (1, 3, 1), (1, 5, 3), (2, 3, 0), (2, 5, 2) };
        foreach (var (x, y, to) in fell)
        {
            Assert.Same(old[x, y], now[x, to]);
            Assert.Equal(to, now[x, to].yIndex);
            // Cells sit 115 units apart in x and 109 in y.
            Assert.Equal(new Vector3(x * 115, to * 109, 0), now[x, to].transform.localPosition);
        }
        // The top two cells of column 1 and the top three of column 2 hold new tiles at their own
        // positions.
        foreach (var (x, y) in new[] { (1, 4), (1, 5), (2, 3), (2, 4), (2, 5) })
        {
            Assert.DoesNotContain(now[x, y], old.Cast<CubeItem>());
            Assert.Equal(y, now[x, y].yIndex);
            Assert.Equal(new Vector3(x * 115, y * 109, 0), now[x, y].transform.localPosition);
        }
        // A group of five makes one bomb or lightning.
        Assert.Single(now.Cast<CubeItem>(), t => t.iconIndex >= 5);
        Assert.Equal(36, Harness.Tiles().Count);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void BombClearsItsSquareAndLightningItsRowAndColumnButNotOtherSpecials()
    {
        Harness.Play();
        var old = TestBoard.Set();
        // Icon 5 at (2,2) and icon 6 at (3,3) are the two specials, one next to the other
        // diagonally.
        TestBoard.Icons(5, 2, 2);
        TestBoard.Icons(6, 3, 3);
        TestBoard.Tap(old[2, 2]);
        // The tapped special clears the 3×3 square around (2,2), but leaves the other special at
        // (3,3).
        Cleared(old, (x, y) => Math.Abs(x - 2) <= 1 && Math.Abs(y - 2) <= 1 && !(x == 3 && y == 3));

        // Waits for refill and falling to end before the board is painted again.
        Engine.Run(1.5f);
        old = TestBoard.Set();
        TestBoard.Icons(6, 1, 4);
        TestBoard.Icons(5, 1, 0, 4, 4);
        TestBoard.Tap(old[1, 4]);
        // The special at (1,4) clears all of column 1 and row 4, except the specials at (1,0) and
        // (4,4).
        Cleared(old, (x, y) => (x == 1 || y == 4) && !(x == 1 && y == 0) && !(x == 4 && y == 4));
        Assert.Equal(36, Harness.Tiles().Count);
        Assert.Empty(Harness.Exceptions);
    }

    static void Cleared(CubeItem[,] old, Func<int, int, bool> area)
    {
        // Fails if any cell inside the area survived or any cell outside it was destroyed.
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
                Assert.True(area(x, y) == (old[x, y] == null), "cell " + x + "," + y);
    }

    [Fact]
    public void NoMoveLeftReshufflesTheBoard()
    {
        Harness.Play();
        var old = TestBoard.Set();
        // A top-row pair, so clearing it leaves nothing above to fall.
        TestBoard.Icons(2, 4, 5, 5, 5);
        // The two new tiles roll 2 and 3, never copying the tile below: no move is left.
        TestBoard.SetField(HandleFightWindow.Ins, "rd", new Dice(0, 99, 2, 0, 99, 3));
        // The short run checks the board after the refill but before the reshuffle has time to
        // happen.
        TestBoard.Tap(old[4, 5], 0.1f);
        Assert.Equal(2, TestBoard.Arr[4, 5].iconIndex);
        Assert.False(TestBoard.HasMove());

        // Given time, the game reshuffles the stuck board until a move exists.
        Engine.Run(1.5f);
        Assert.True(TestBoard.HasMove());
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void EveryClearRedClearsOpenAClearRedToast()
    {
        Harness.Play();
        // Dishes nobody orders, so no customer is served on the way.
        var icons = Enumerable.Range(0, 4).Except(Customers().Select(r => r.dishIdx)).ToList();
        // The remaining three icons; the checkerboard uses two of them so only the icons[0] pair
        // can be cleared.
        var other = Enumerable.Range(0, 4).Where(i => i != icons[0]).ToList();
        for (int i = 0; i < HandleFightWindow.Ins.clearRed; i++)
        {
            Assert.Null(Harness.Find("Canvas/RedToast"));
            var arr = TestBoard.Set(other[0], other[1]);
            TestBoard.Icons(icons[0], 0, 4, 0, 5);
            TestBoard.Tap(arr[3, 3]);
            // 1.6 s lets the cleared column refill before the next pass paints the board again.
            TestBoard.Tap(arr[0, 5], 1.6f);
        }
        Harness.WaitFor("Canvas/RedToast");
        // 0 marks the clear-red kind; a served surprise red sets 1.
        Assert.Equal(0, GameRoot.Instance.redType);
        Assert.True(Harness.Until(() => Harness.Text("Canvas/RedToast/BgImage/MoneyTxt") != ""));
        Assert.Equal("消除红包", Harness.Text("Canvas/RedToast/BgImage/MoneyToast"));
        Assert.Empty(Harness.Exceptions);
    }

    static List<RubyScript> Customers() => PersonScript.Instance.GetComponentsInChildren<RubyScript>().ToList();
}
