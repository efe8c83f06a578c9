// Stand-in for DOTween (DG.Tweening): the fill-amount tween of an image, stepped with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Image target;
        internal float from, to, duration, elapsed;
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            var tween = new Tweener { target = target, from = target.fillAmount, to = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        public static void DOKill(this Image target) => tweens.RemoveAll(t => t.target == target);

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                // The fill moves linearly here, unlike DOTween, whose default ease is OutQuad.
                t.target.fillAmount = Mathf.Lerp(t.from, t.to, t.elapsed / t.duration);
                if (t.elapsed >= t.duration)
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }
}
