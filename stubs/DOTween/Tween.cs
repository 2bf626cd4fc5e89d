// Stand-in for DOTween's Tween, Tweener and Sequence: linear tweens with delay, loops and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal Sequence sequence;
        internal bool killed;

        protected float elapsed;
        protected int completedLoops;

        // Plays dt more seconds. Returns the time left over once the tween is complete, else -1.
        internal abstract float Advance(float dt);

        // Back to the start of the first loop, as a restarting sequence needs.
        internal virtual void Rewind()
        {
            elapsed = 0;
            completedLoops = 0;
        }

        // Loops counted as done; true when the last one is.
        protected bool LoopDone()
        {
            completedLoops++;
            DOTween.Call(onStepComplete);
            if (loops >= 0 && completedLoops >= loops)
            {
                DOTween.Call(onComplete);
                return true;
            }
            return false;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        bool started;

        // begin reads the start value; apply(p) sets start + (end - start) * p.
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal float FullDuration
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        internal override float Advance(float dt)
        {
            // A destroyed target (Unity's fake null) drops the tween without a word.
            if ((object)target != null && target == null)
            {
                killed = true;
                return -1;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return -1;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            while (true)
            {
                float t = elapsed - delay - completedLoops * duration;
                if (t < duration)
                {
                    // Progress is passed to apply unchanged, so every tween here runs linearly;
                    // DOTween passes it through the tween's ease first, which is OutQuad unless
                    // set otherwise.
                    Apply(t / duration);
                    return -1;
                }
                Apply(1);
                if (LoopDone())
                {
                    return t - duration;
                }
                if (duration <= 0)
                {
                    return -1;
                }
            }
        }

        void Apply(float p)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                p = 1 - p;
            }
            apply(p);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        int index;
        bool started;

        internal override float Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return -1;
            }
            float left = started ? dt : elapsed - delay;
            started = true;
            while (true)
            {
                while (index < items.Count)
                {
                    Tween t = items[index];
                    left = t.Advance(left);
                    if (t.killed)
                    {
                        killed = true;
                        return -1;
                    }
                    if (left < 0)
                    {
                        return -1;
                    }
                    index++;
                }
                if (LoopDone())
                {
                    return left;
                }
                if (Duration() <= 0)
                {
                    return -1;
                }
                // Each new loop restarts the sequence from its first item, whatever loopType says;
                // DOTween plays a Yoyo sequence backward on alternate loops.
                index = 0;
                foreach (Tween t in items)
                {
                    t.Rewind();
                }
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            started = false;
            index = 0;
            foreach (Tween t in items)
            {
                t.Rewind();
            }
        }

        float Duration()
        {
            float d = 0;
            foreach (Tween t in items)
            {
                d += t is Tweener tweener ? tweener.FullDuration : ((Sequence)t).Duration() * Math.Max(t.loops, 1) + t.delay;
            }
            return d;
        }
    }
}
