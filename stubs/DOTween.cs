// Stand-in for DOTween (DG.Tweening), the tween library, which can't be had here: each tween goes from
// the value at its start to its end over its duration as frames pass, ticked by a MonoBehaviour of
// its own, and calls its OnComplete once at the end. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Action complete;

        public Tween OnComplete(Action callback)
        {
            complete = callback;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static MonoBehaviour runner;

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(null, progress => setter(start + (endValue - start) * progress), duration);
        }

        public static void Pause(object target) => tweens.RemoveAll(t => t.target == target);

        internal static Tween Add(object target, Action<float> apply, float duration)
        {
            if (!runner)
            {
                runner = new GameObject("DOTween").AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            var tween = new Tween { target = target, apply = apply, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var tween in tweens.ToArray())
                {
                    // A tween whose transform is destroyed is dropped.
                    if (tween.target is UnityEngine.Object owner && !owner)
                    {
                        tweens.Remove(tween);
                        continue;
                    }
                    tween.elapsed += Time.deltaTime;
                    tween.apply(Math.Min(tween.elapsed / tween.duration, 1));
                    if (tween.elapsed < tween.duration) continue;
                    tweens.Remove(tween);
                    tween.complete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            var start = transform.position;
            return DOTween.Add(transform, progress => transform.position = start + (endValue - start) * progress, duration);
        }

        public static Tween DORotate(this Transform transform, Vector3 endValue, float duration)
        {
            var start = transform.eulerAngles;
            return DOTween.Add(transform, progress => transform.eulerAngles = start + (endValue - start) * progress, duration);
        }
    }
}
