// Stand-in for the DOTween library (DG.Tweening): tweens move a transform's value from where it is
// when they start to the end value, evenly over the duration, advanced each frame by Engine;
// sequences play their tweens one after another and can loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens are registered through DOTween.Play and moved on by DOTween.Update with each frame's
    /// delta time. A Tweener reads its start value on its first advance, then lerps towards the end
    /// value on the chosen axes only. A Sequence drives its appended tweens itself, which is why
    /// Update drops them from its own list.
    /// </summary>
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal bool started;
        internal bool finished;
        internal bool nested;
        float elapsed;
        int loopsDone;

        internal abstract bool TargetGone { get; }

        /// <summary>
        /// Takes the start values.
        /// </summary>
        internal abstract void Begin();

        internal abstract void Apply(float t);

        /// <summary>
        /// Returns false once the tween is over: completed (onComplete runs once) or its object gone.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (TargetGone)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            while (duration > 0 && elapsed >= duration - 1E-05f)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    Apply(Forward(loopsDone - 1) ? 1 : 0);
                    finished = true;
                    onComplete?.Invoke();
                    return !autoKill;
                }
                elapsed = Math.Max(0, elapsed - duration);
            }
            float t = duration > 0 ? elapsed / duration : 1;
            // Progress here is linear, with no easing, whereas DOTween by default eases tweens
            // with OutQuad.
            Apply(Forward(loopsDone) ? t : 1 - t);
            return true;
        }

        bool Forward(int loop)
        {
            return loopType != LoopType.Yoyo || loop % 2 == 0;
        }
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly bool[] axes;
        Vector3 start;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, params bool[] axes)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.axes = axes;
        }

        internal override bool TargetGone { get { return target == null; } }

        internal override void Begin()
        {
            start = getter();
        }

        /// <summary>
        /// Sets only the tweened axes, so a move along x leaves y and z as they are.
        /// </summary>
        internal override void Apply(float t)
        {
            Vector3 value = Vector3.Lerp(start, end, t);
            Vector3 current = getter();
            setter(new Vector3(axes[0] ? value.x : current.x, axes[1] ? value.y : current.y, axes[2] ? value.z : current.z));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal void Add(Tween tween)
        {
            tween.nested = true;
            items.Add(tween);
            duration += tween.duration;
        }

        internal override bool TargetGone { get { return items.Any(item => item.TargetGone); } }

        internal override void Begin() { }

        /// <summary>
        /// Each tween reached takes its start values when first reached, so it starts where the
        /// one before it ended.
        /// </summary>
        internal override void Apply(float t)
        {
            float position = t * duration;
            float from = 0;
            foreach (Tween item in items)
            {
                if (position < from)
                {
                    break;
                }
                if (!item.started)
                {
                    item.started = true;
                    item.Begin();
                }
                item.Apply(Mathf.Clamp01((position - from) / item.duration));
                from += item.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.nested || (!tween.finished && !tween.Advance(deltaTime)))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, new Vector3(endValue, 0, 0), duration, true, false, false);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, new Vector3(0, endValue, 0), duration, false, true, false);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, new Vector3(0, 0, endValue), duration, false, false, true);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return LocalMove(target, endValue, duration, true, true, true);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, true, true, true));
        }

        static Tweener LocalMove(Transform target, Vector3 endValue, float duration, params bool[] axes)
        {
            return DOTween.Play(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, axes));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T tween, bool autoKillOnCompletion) where T : Tween
        {
            tween.autoKill = autoKillOnCompletion;
            return tween;
        }

        /// <summary>
        /// loops -1 repeats for ever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static Sequence Append(this Sequence sequence, Tween tween)
        {
            sequence.Add(tween);
            return sequence;
        }
    }
}
