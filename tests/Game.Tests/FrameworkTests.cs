/*
 * Exercises the framework's singleton managers directly: the event center, object pool, resource
 * loader, scene loader, UI panel manager and input manager. Each test starts from Harness.Reset
 * and drives frames with Engine.Step or Engine.Run, because asynchronous loads, panel shows and
 * input updates take effect only while frames run. The nested Panel counts its show and hide calls
 * so the panel test can check the lifecycle. Fresh swaps in a new singleton for managers that
 * would otherwise carry state from earlier tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host.Build;

/// <summary>The framework managers, through their own API.</summary>
public class FrameworkTests
{
    /// <summary>
    /// Counts ShowMe and HideMe calls so a test can tell whether reopening or hiding ran them;
    /// Control passes through to GetControl so tests can look up child controls by name.
    /// </summary>
    public class Panel : BasePanel
    {
        public int shown, hidden;
        public override void ShowMe() { shown++; }
        public override void HideMe() { hidden++; }
        public T Control<T>(string name) where T : UIBehaviour { return GetControl<T>(name); }
    }

    [Fact]
    public void EventsReachListenersByNameWithAndWithoutAValueUntilRemoved()
    {
        Harness.Reset();
        var ev = EventCenter.Instance();
        // The event center is a singleton, so listeners from earlier tests are cleared first;
        // otherwise they would also append to got.
        ev.Clear();
        var got = new List<string>();
        UnityAction<int> hurt = v => got.Add("hurt " + v);
        UnityAction dead = () => got.Add("dead");
        // hurt is kept in a variable so the same delegate can be removed later; the lambda added
        // next has no reference, stays registered and produces "log 7".
        ev.AddUpdateListener("hurt", hurt);
        ev.AddUpdateListener<int>("hurt", v => got.Add("log " + v));
        ev.AddUpdateListener("dead", dead);
        ev.EventTrigger("hurt", 5);
        ev.EventTrigger("dead");
        // Triggering a name with no listeners adds nothing and must not throw.
        ev.EventTrigger("nobody");
        ev.RemoveUpdateListener("hurt", hurt);
        ev.RemoveUpdateListener("dead", dead);
        ev.EventTrigger("hurt", 7);
        ev.EventTrigger("dead");
        // Traced: trigger 5 reaches both int listeners in the order they were added, then dead
        // fires; after both removals only the anonymous listener answers 7, and the second dead
        // trigger adds nothing.
        Assert.Equal(new[] { "hurt 5", "log 5", "dead", "log 7" }, got);
    }

    [Fact]
    public void PoolGivesBackAPushedObjectAndLoadsANewOneWhenEmpty()
    {
        Harness.Reset();
        var pool = PoolMgr.Instance();
        // The object comes back named after its pool key rather than with a (Clone) suffix.
        var a = pool.GetObj("Other/Coin");
        Assert.Equal("Other/Coin", a.name);
        Assert.NotNull(a.GetComponent<Image>());
        // Pushing deactivates the object and parents it under a root named Pool.
        pool.PushObj("Other/Coin", a);
        Assert.False(a.activeSelf);
        Assert.Equal("Pool", a.transform.root.name);
        // With one object pushed, GetObj returns that same instance, reactivated and detached from
        // Pool; the pool is then empty, so the following call must load a new instance.
        var b = pool.GetObj("Other/Coin");
        Assert.Same(a, b);
        Assert.True(b.activeSelf);
        Assert.Null(b.transform.parent);
        Assert.NotSame(a, pool.GetObj("Other/Coin"));
    }

    [Fact]
    public void ResourcesLoadSyncAndAsyncAndOnlyGameObjectsAreInstantiated()
    {
        Harness.Reset();
        var res = ResMgr.Instance();
        var prefab = Resources.Load<GameObject>("Prefabs/Other/Coin");
        // ResMgr.Load instantiates GameObjects, so the result is a separate scene clone named
        // Coin(Clone), while the AudioClip below is returned as the loaded asset itself.
        var coin = res.Load<GameObject>("Prefabs/Other/Coin");
        Assert.NotSame(prefab, coin);
        Assert.Same(coin, GameObject.Find("Coin(Clone)"));
        var clip = res.Load<AudioClip>("Audio/click");
        Assert.Same(Resources.Load<AudioClip>("Audio/click"), clip);

        GameObject asyncCoin = null;
        AudioClip asyncClip = null;
        // LoadAsync callbacks fire only after a frame runs, so asyncCoin is still null before
        // Engine.Step.
        res.LoadAsync<GameObject>("Prefabs/Other/Coin", g => asyncCoin = g);
        res.LoadAsync<AudioClip>("Audio/click", c => asyncClip = c);
        Assert.Null(asyncCoin);
        Engine.Step(1 / 30f);
        Assert.NotNull(asyncCoin);
        Assert.NotSame(prefab, asyncCoin);
        // The async GameObject is a new instance, distinct from both the prefab and the earlier
        // sync clone, while the clip is the same shared asset.
        Assert.NotSame(coin, asyncCoin);
        Assert.Same(clip, asyncClip);
    }

    [Fact]
    public void ScenesLoadSyncAndAsyncWithProgressThenTheCallback()
    {
        Harness.Reset();
        EventCenter.Instance().Clear();
        bool called = false;
        // LoadScene by build index calls its callback before any frame runs; the active scene is
        // checked only after one frame.
        ScenesMgr.Instance().LoadScene(0, () => called = true);
        Assert.True(called);
        Engine.Step(1 / 30f);
        Assert.Equal("Launching", SceneManager.GetActiveScene().name);

        var progress = new List<float>();
        // ScenesMgr reports async load progress through EventCenter under this event name.
        EventCenter.Instance().AddUpdateListener<float>("进度条更新", progress.Add);
        string atCallback = null;
        ScenesMgr.Instance().LoadSceneAsync(1, () => atCallback = SceneManager.GetActiveScene().name);
        // RunUntil gives up after 2 s of frames; the callback records the active scene name to
        // show that Game is already active when it runs.
        Assert.True(Engine.RunUntil(() => atCallback != null, 2));
        Assert.Equal("Game", atCallback);
        Assert.True(progress.Count > 1);
        // Every reported value lies between 0 and 0.9, and comparing with the sorted list checks
        // that progress never goes down.
        Assert.All(progress, p => Assert.InRange(p, 0f, 0.9f));
        Assert.Equal(progress.OrderBy(p => p), progress);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void PanelsOpenOnTheirLayerAreFoundHiddenAndReachTheirControls()
    {
        Harness.Reset();
        foreach (var name in new[] { "BagPanel", "ShopPanel" })
        {
            // Each panel path gets a factory that builds a GameObject with the Panel component, a
            // button OkBtn and a text Title, so the panel and its controls are built in code.
            Resources.Register("UI/Panels/" + name, () =>
            {
                var go = Go(name, null, typeof(Panel));
                Button(go.transform, "OkBtn");
                Text(go.transform, "Title", "背包");
                return go;
            });
        }
        // Fresh gives a UIMgr whose canvas and panel table do not carry over from earlier tests.
        var ui = Fresh<UIMgr>();
        Panel bag = null, shop = null;
        ui.ShowPanel<Panel>("UI/Panels/BagPanel", E_Layer.top, p => bag = p);
        // With no layer given, the panel is placed on the bot layer, as asserted below.
        ui.ShowPanel<Panel>("UI/Panels/ShopPanel", callback: p => shop = p);
        // Showing is asynchronous: nothing is assigned until a frame runs.
        Assert.Null(bag);
        Engine.Step(1 / 30f);
        Assert.Same(ui.canvas.Find("top"), bag.transform.parent);
        Assert.Same(ui.canvas.Find("bot"), shop.transform.parent);
        Assert.Equal(1, bag.shown);
        Assert.Same(bag, ui.GetPanel<Panel>("BagPanel"));
        Panel again = null;
        // Showing an already open panel returns the existing instance and does not call ShowMe a
        // second time.
        ui.ShowPanel<Panel>("UI/Panels/BagPanel", E_Layer.mid, p => again = p);
        Engine.Step(1 / 30f);
        Assert.Same(bag, again);
        Assert.Equal(1, bag.shown);
        // the copy loaded for a panel that is already open goes away
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name.StartsWith("BagPanel"));

        Assert.NotNull(bag.Control<Button>("OkBtn"));
        // GetControl finds several component types on one child: OkBtn has both a Button and an
        // Image, while Title has no Button, so that lookup gives null.
        Assert.NotNull(bag.Control<Image>("OkBtn"));
        Assert.Null(bag.Control<Button>("Title"));
        var title = bag.Control<Text>("Title");
        int clicks = 0;
        // Two listeners on the same trigger type: one tap adds 1 and 10, giving 11, and the single
        // EventTrigger shows that both were added to one component.
        ui.AddCustomEventListener(title, EventTriggerType.PointerClick, e => clicks++);
        ui.AddCustomEventListener(title, EventTriggerType.PointerClick, e => clicks += 10);
        Engine.Tap(title.gameObject);
        Assert.Equal(11, clicks);
        Assert.Single(title.GetComponents<EventTrigger>());

        // HidePanel calls HideMe, drops the panel from lookup and destroys it; bag == null uses
        // Unity's overloaded equality, which is true once the object is destroyed.
        ui.HidePanel("BagPanel");
        Engine.Step(1 / 30f);
        Assert.Equal(1, bag.hidden);
        Assert.Null(ui.GetPanel<Panel>("BagPanel"));
        Assert.True(bag == null);
        Assert.Empty(Harness.Exceptions);
    }

    [Fact]
    public void HeldKeysRunTheirBindingsEachUpdateAndFollowARebinding()
    {
        Harness.Reset();
        // The left walk is bound by action name and answers to A, as the moves show; the D and Q
        // listeners are bound by key.
        var input = Fresh<InputMgr>();
        var moves = new List<string>();
        input.AddUpdateListener("向左走", () => moves.Add("left"));
        input.AddUpdateListener(KeyCode.D, () => moves.Add("right"));
        input.AddUpdateListener(KeyCode.Q, () => moves.Add("q"));
        input.StartListen();
        Input.SetKey(KeyCode.A, true);
        Input.SetKey(KeyCode.Q, true);
        Engine.Run(0.1f);
        // Three entries for 0.1 s means three updates, each adding one left while A is held; the
        // held Q adds nothing.
        Assert.Equal(new[] { "left", "left", "left" }, moves);

        // J takes over the left walk; the right walk may not have J too
        input.ChangeKeyCode("向左走", KeyCode.J);
        // J already belongs to the left walk, so this rebinding is refused and the right walk
        // stays on D, which is why both left and right fire below.
        input.ChangeKeyCode("向右走", KeyCode.J);
        Input.SetKey(KeyCode.J, true);
        Input.SetKey(KeyCode.D, true);
        moves.Clear();
        Engine.Step(1 / 30f);
        // Sorting makes the check independent of the order in which bindings run.
        Assert.Equal(new[] { "left", "right" }, moves.OrderBy(m => m));

        // MonoMgr drops the update listener
        input.StopListen();
        moves.Clear();
        Engine.Run(0.1f);
        // Nothing is recorded after StopListen, even though J and D are still held.
        Assert.Empty(moves);
    }

    // A new instance of a BaseMgr singleton: UIMgr and InputMgr keep their scene objects and
    // bindings across Engine.Reset.
    static T Fresh<T>() where T : new()
    {
        // Clearing the static field named instance on BaseMgr<T> makes the next Instance call
        // construct a new manager.
        typeof(BaseMgr<T>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return BaseMgr<T>.Instance();
    }
}
