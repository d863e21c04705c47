// Stand-in for the DOTween tweening library (DG.Tweening): a scale shake that the engine stand-in
// advances each frame and that puts the scale back when it ends or is completed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal Transform target;
        internal Vector3 startScale, strength;
        internal float duration, elapsed;
        internal bool fadeOut;
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        private static readonly List<Tween> running = new();

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            var tween = new Tweener { target = target, startScale = target.localScale, strength = strength, duration = duration, fadeOut = fadeOut };
            running.Add(tween);
            return tween;
        }

        /// <summary>Ends the target's tweens at once, at their end values; returns how many.</summary>
        public static int DOComplete(this Component target)
        {
            var done = running.Where(t => t.target == target).ToArray();
            foreach (var tween in done) Complete(tween);
            return done.Length;
        }

        private static void Complete(Tween tween)
        {
            running.Remove(tween);
            if (tween.target != null) tween.target.localScale = tween.startScale;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                tween.elapsed += deltaTime;
                if (tween.elapsed >= tween.duration || tween.target == null)
                {
                    Complete(tween);
                    continue;
                }
                var left = tween.fadeOut ? 1 - tween.elapsed / tween.duration : 1;
                var s = tween.strength * left;
                tween.target.localScale = tween.startScale + new Vector3(Random.Range(-s.x, s.x), Random.Range(-s.y, s.y), Random.Range(-s.z, s.z));
            }
        }

        internal static void Clear() => running.Clear();
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Independent or not, a tween here runs on the frame time.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween => tween;
    }
}
