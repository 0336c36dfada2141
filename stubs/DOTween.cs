// Stand-in for DOTween (DG.Tweening): only the tweens that the game's scripts start. They advance
// with the player loop's frames and really move the transform; OnComplete runs at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InQuad
    }

    public class Tweener
    {
        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal Ease ease;
        internal Action onComplete;

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        /// <summary>
        /// One frame of every tween; a tween whose target is gone stops.
        /// </summary>
        internal static void Step()
        {
            foreach (Tweener tween in tweens.ToList())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (!tween.target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                // Time advances a fixed 1/framesPerSecond each frame here, whereas DOTween follows
                // Unity's frame time.
                tween.elapsed += 1f / PlayerLoop.framesPerSecond;
                float t = Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(tween.ease == Ease.InQuad ? t * t : t * (2 - t));
                if (t >= 1)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target)
        {
            return DOTween.tweens.RemoveAll(tween => tween.target == target);
        }

        /// <summary>
        /// Shakes the scale around where it stands, fading to rest at the end.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, t =>
            {
                // Unlike DOTween, whose shake offsets are random, this shake scales by a fixed
                // sine that dies away to nothing at the end, so every run shakes alike.
                float k = 1 + strength * (float)Math.Sin(t * 40) * (1 - t);
                target.localScale = new Vector3(start.x * k, start.y * k, start.z * k);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.x;
            return DOTween.Add(target, duration, t =>
            {
                target.localPosition = new Vector3(start + (endValue - start) * t, target.localPosition.y, target.localPosition.z);
            });
        }
    }
}
