/*
 * A small working replacement for DOTween (DG.Tweening), not its code: scale and rotation tweens
 * of a transform over game time, with the OutBack and InBack curves, yoyo loops and a completion
 * callback. The engine's frame loop moves them on; a tween stops when its object is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutBack,
        InBack,
    }

    public enum LoopType
    {
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        readonly Transform target;
        readonly Vector3 from;
        readonly Vector3 to;
        readonly float duration;
        readonly Action<Vector3> apply;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        int loopsDone;
        float elapsed;
        TweenCallback onComplete;

        internal Tween(Transform target, Vector3 to, float duration, Func<Vector3> get, Action<Vector3> apply)
        {
            this.target = target;
            from = get();
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            TweenManager.tweens.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // -1 loops for ever; a yoyo loop runs back every other time.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            // loopType is ignored: odd loops always run backwards. That matches DOTween only for
            // Yoyo, the one type defined here.
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Moves on by dt seconds; false once the tween is over.
        internal bool Update(float dt)
        {
            if (target == null)
            {
                return false;
            }
            elapsed = Math.Min(elapsed + dt, duration);
            float t = elapsed / duration;
            apply(Vector3.LerpUnclamped(from, to, Eased(loopsDone % 2 == 1 ? 1 - t : t)));
            if (elapsed < duration)
            {
                return true;
            }
            elapsed = 0;
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                return true;
            }
            onComplete?.Invoke();
            return false;
        }

        float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                default:
                    return t * (2 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            new Tween(target, new Vector3(endValue, endValue, endValue), duration, () => target.localScale, v => target.localScale = v);

        /// <summary>
        /// mode is ignored: the Euler angles are interpolated axis by axis, not by DOTween's
        /// shortest way round.
        /// </summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tween(target, endValue, duration, () => target.localEulerAngles, v => target.localEulerAngles = v);
    }
}

namespace DG.Tweening.Core
{
    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToList())
            {
                bool alive = false;
                Player.Guard(() => alive = tween.Update(dt));
                if (!alive)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
