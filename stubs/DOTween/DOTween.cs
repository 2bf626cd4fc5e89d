// Stand-in for DOTween (DG.Tweening): the tween manager, stepped once a frame by the stand-in engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void DOSetter<in T>(T pNewValue);

    // Every ease plays linear here.
    public enum Ease { Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(null, duration, () => { }, p => setter(startValue + (endValue - startValue) * p)));
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.Tick += Update;
                Engine.Resetting += Clear;
            }
            tweens.Add(t);
            return t;
        }

        // A tween appended to a sequence is played by the sequence only.
        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.sequence != null || !tweens.Contains(t))
                {
                    continue;
                }
                if (t.Advance(dt) >= 0 || t.killed)
                {
                    tweens.Remove(t);
                }
            }
        }

        static void Clear()
        {
            tweens.Clear();
            Engine.Tick -= Update;
            Engine.Resetting -= Clear;
            hooked = false;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: a failing callback is reported and the tweens go on.
                Debug.LogWarning("DOTween callback error: " + e);
            }
        }
    }
}
