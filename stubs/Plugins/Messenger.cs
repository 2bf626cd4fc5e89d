// Stand-in for the community "Messenger" script: named events with no argument or one typed argument;
// a scene load drops every listener.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();
    static bool hooked;

    public static void AddListener(string eventType, Action handler)
    {
        if (!hooked)
        {
            hooked = true;
            Engine.Resetting += Clear;
            Engine.SceneLoading += Clear;
        }
        Action d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Action d;
        if (table.TryGetValue(eventType, out d))
        {
            table[eventType] = d - handler;
        }
    }

    // Nobody listening: nothing happens.
    public static void Broadcast(string eventType)
    {
        Action d;
        if (table.TryGetValue(eventType, out d) && d != null)
        {
            d();
        }
    }

    static void Clear()
    {
        table.Clear();
        Engine.Resetting -= Clear;
        Engine.SceneLoading -= Clear;
        hooked = false;
    }
}

public static class Messenger<T>
{
    /// <summary>
    /// Each T keeps its own table here, so one event name can hold listeners of different argument
    /// types. The community Messenger keeps one table for every signature and throws when the types
    /// do not match.
    /// </summary>
    static readonly Dictionary<string, Action<T>> table = new Dictionary<string, Action<T>>();
    static bool hooked;

    public static void AddListener(string eventType, Action<T> handler)
    {
        if (!hooked)
        {
            hooked = true;
            Engine.Resetting += Clear;
            Engine.SceneLoading += Clear;
        }
        Action<T> d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        Action<T> d;
        if (table.TryGetValue(eventType, out d))
        {
            table[eventType] = d - handler;
        }
    }

    public static void Broadcast(string eventType, T arg)
    {
        Action<T> d;
        if (table.TryGetValue(eventType, out d) && d != null)
        {
            d(arg);
        }
    }

    static void Clear()
    {
        table.Clear();
        Engine.Resetting -= Clear;
        Engine.SceneLoading -= Clear;
        hooked = false;
    }
}
