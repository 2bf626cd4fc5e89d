// Stand-in for the community "Loom" script: hands work from any thread to the main thread's next frame.
using System;
using UnityEngine;

public class Loom
{
    public static void QueueOnMainThread(Action<object> action, object param)
    {
        Engine.Post(() => action(param));
    }
}
