using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins the game as the host does: the server stand-in in-process on a free port, the host's
/// scenes and prefabs, frames run with Engine. Exceptions that the frame loop logs are collected.
/// </summary>
static class Harness
{
    public static readonly string Server;
    public static readonly List<string> Exceptions = new List<string>();
    static int users;

    static Harness()
    {
        var app = StandInServer.Start("http://127.0.0.1:0");
        Server = StandInServer.Address(app);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server + "/");
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", "api.weixin.qq.com=" + Server);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) Exceptions.Add(text); };
    }

    /// <summary>An empty engine with the host's scenes and prefabs registered.</summary>
    public static void Reset()
    {
        Engine.Reset();
        PoolMgr.Instance().Clear();
        Exceptions.Clear();
        Host.Game.Register();
    }

    /// <summary>Scene Launching as on a first run: no agreement, no login.</summary>
    public static void FirstRun()
    {
        Reset();
        SceneManager.LoadScene(0);
        Engine.Run(0.5f);
    }

    /// <summary>
    /// A new user logged in through the server, agreement accepted and guide done unless asked,
    /// started from scene Launching into Game; returns when the board is full.
    /// </summary>
    public static void Play(bool guideDone = true)
    {
        Reset();
        var login = Post("api/user/wxLogin", "{\"openid\":\"test" + (++users) + "-" + Guid.NewGuid() + "\",\"accessToken\":\"t\"}", null);
        AppConfig.Instance.setTokenAndUid(login.GetProperty("token").GetString(), login.GetProperty("uid").GetInt32().ToString());
        PlayerPrefs.SetInt("FirstToast", 1);
        PlayerPrefs.SetInt("FirstLaunch", guideDone ? 1 : 0);
        SceneManager.LoadScene(0);
        Assert.True(Until(() => Tiles().Count == 36), "the board did not fill");
        Engine.Run(2);
    }

    /// <summary>
    /// Runs frames until cond holds, for at most 20 s of real time: the game's requests go over real
    /// HTTP, so a slow first answer costs frames.
    /// </summary>
    public static bool Until(Func<bool> cond, float realSeconds = 20)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!Engine.RunUntil(cond, 0.5f))
            if (watch.Elapsed.TotalSeconds > realSeconds) return false;
        return true;
    }

    /// <summary>Calls the server stand-in directly, as the game's own account; returns data.</summary>
    public static JsonElement Post(string path, string json, string token)
    {
        var req = new HttpRequestMessage(HttpMethod.Post, Server + "/" + path) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        if (token != null) req.Headers.Add("token", token);
        return Send(req);
    }

    public static JsonElement Get(string path)
    {
        var req = new HttpRequestMessage(HttpMethod.Get, Server + "/" + path);
        req.Headers.Add("token", AppConfig.Instance.token);
        return Send(req);
    }

    static JsonElement Send(HttpRequestMessage req)
    {
        using var http = new HttpClient();
        var text = http.Send(req).Content.ReadAsStringAsync().Result;
        return JsonDocument.Parse(text).RootElement.GetProperty("data");
    }

    public static GameObject Find(string path) => GameObject.Find(path);

    public static T Find<T>(string path) where T : Component
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "not found: " + path);
        return go.GetComponent<T>();
    }

    /// <summary>Taps the object at path and runs frames.</summary>
    public static void Tap(string path, float seconds = 1)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "not found: " + path);
        Engine.Tap(go);
        Engine.Run(seconds);
    }

    /// <summary>Runs frames until an object of that path is active.</summary>
    public static GameObject WaitFor(string path, float seconds = 10)
    {
        Assert.True(Until(() => GameObject.Find(path) != null, seconds), "never shown: " + path);
        return GameObject.Find(path);
    }

    public static List<CubeItem> Tiles()
    {
        var root = GameObject.Find("FightWindow/ItemRoot/CubeRoot");
        if (root == null) return new List<CubeItem>();
        return Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).GetComponent<CubeItem>())
            .Where(c => c != null).ToList();
    }

    public static string Text(string path) => Find<Text>(path).text;

    /// <summary>Reads a private field of an object.</summary>
    public static T Field<T>(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }
}
