// Stand-in for DOTween's settings extensions (SetEase, SetLoops, SetDelay, callbacks, Append), Play, Kill and the
// Unity shortcuts (DOScale, DOMove, DOLocalMove, DOLocalMoveY, DORotate, DOLocalRotate, Text.DOText).
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is dropped, so every tween here runs linear, unlike DOTween, which shapes the
        /// progress by the chosen ease curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        // -1 loops for ever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        // The tween now plays after the sequence's last one, and only as part of the sequence; a
        // nested endless loop plays once.
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Remove(t);
            t.sequence = s;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            s.items.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play on their own; nothing is ever paused here.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        // Stops the tween where it is; it plays no further.
        public static void Kill(this Tween t)
        {
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Object target, float duration, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => start = get(), p => set(start + (end - start) * p)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// snapping is ignored in this stub, while DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        /// <summary>
        /// snapping is ignored here as well, so y never snaps to whole numbers as it does in
        /// DOTween.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return DOTween.Add(new Tweener(target, duration, () => start = target.localPosition.y, p =>
            {
                Vector3 v = target.localPosition;
                v.y = start + (endValue - start) * p;
                target.localPosition = v;
            }));
        }

        // Euler angles are interpolated as numbers, so FastBeyond360 turns the whole way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        // Types the text out; with rich text a tag is written whole, as it takes no room on screen.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            return DOTween.Add(new Tweener(target, duration, () => { }, p => target.text = Typed(endValue, p, richTextEnabled)));
        }

        static string Typed(string text, float p, bool rich)
        {
            if (p >= 1)
            {
                return text;
            }
            int visible = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (rich && text[i] == '<' && text.IndexOf('>', i) > 0)
                {
                    i = text.IndexOf('>', i);
                }
                else
                {
                    visible++;
                }
            }
            int shown = (int)(visible * p);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (rich && text[i] == '<' && text.IndexOf('>', i) > 0)
                {
                    int end = text.IndexOf('>', i);
                    sb.Append(text, i, end - i + 1);
                    i = end;
                }
                else if (shown > 0)
                {
                    sb.Append(text[i]);
                    shown--;
                }
            }
            return sb.ToString();
        }
    }
}
