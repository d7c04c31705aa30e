// Stand-in for DOTween (DG.Tweening, an outside library that is not here): tweens that move their value
// over the simulated frames. Every Ease is linear; a hidden "[DOTween]" object advances them each Update.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuint, InOutFlash }

    public enum LoopType { Restart, Yoyo }

    public class Tweener
    {
        internal Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool reversed, killed;
        internal System.Action<float> set;
        internal TweenCallback onComplete;

        /// Sets the value at progress p (0 = start, 1 = end); From() plays it backwards.
        internal void Apply(float p)
        {
            set(reversed ? 1 - p : p);
        }
    }

    /// The hidden runner: advances every tween by Time.deltaTime, drops those whose target is destroyed.
    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tweener> Tweens = new List<Tweener>();
        static TweenRunner runner;

        internal static Tweener Add(Object target, float duration, System.Action<float> set)
        {
            if (runner == null)
            {
                Tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener { target = target, duration = duration, set = set };
            Tweens.Add(t);
            return t;
        }

        internal static void Finish(Tweener t, bool complete)
        {
            t.killed = true;
            Tweens.Remove(t);
            if (!complete)
                return;
            t.Apply(t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? 0 : 1);
            if (t.onComplete != null)
                t.onComplete();
        }

        void Update()
        {
            foreach (Tweener t in Tweens.ToArray())
            {
                if (t.killed)
                    continue;
                if (t.target == null)
                {
                    Finish(t, false);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                float n = t.duration > 0 ? t.elapsed / t.duration : float.MaxValue;
                if (t.loops >= 0 && n >= t.loops)
                {
                    Finish(t, true);
                    continue;
                }
                int i = (int)n;
                t.Apply(t.loopType == LoopType.Yoyo && i % 2 == 1 ? 1 - (n - i) : n - i);
            }
        }
    }

    public static class ShortcutExtensions
    {
        internal static float L(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tweener t in TweenRunner.Tweens.ToArray())
            {
                if (!t.killed && t.target == target)
                {
                    TweenRunner.Finish(t, complete);
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// The snapping argument is ignored here and in DOMoveX and DOLocalMoveX; DOTween rounds
        /// the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 a = target.position;
            return TweenRunner.Add(target, duration, p => target.position = a + (endValue - a) * p);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float a = target.position.x;
            return TweenRunner.Add(target, duration, p =>
            {
                Vector3 v = target.position;
                v.x = L(a, endValue, p);
                target.position = v;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float a = target.localPosition.x;
            return TweenRunner.Add(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                v.x = L(a, endValue, p);
                target.localPosition = v;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 a = target.localScale;
            return TweenRunner.Add(target, duration, p => target.localScale = a + (endValue - a) * p);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float a = target.localScale.y;
            return TweenRunner.Add(target, duration, p =>
            {
                Vector3 v = target.localScale;
                v.y = L(a, endValue, p);
                target.localScale = v;
            });
        }

        /// Shakes localPosition at random, less and less if fadeOut, and ends where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The vibrato and randomness arguments are ignored here. Each frame takes a fresh
            // random offset on x and y. DOTween instead uses vibrato to set how many shakes it
            // makes and randomness to set how far their direction may vary.
            Vector3 a = target.localPosition;
            return TweenRunner.Add(target, duration, p => target.localPosition = p <= 0 || p >= 1 ? a
                : a + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * strength * (fadeOut ? 1 - p : 1));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color a = target.color;
            return TweenRunner.Add(target, duration, p => target.color = Color.Lerp(a, endValue, p));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float a = target.color.a;
            return TweenRunner.Add(target, duration, p =>
            {
                Color c = target.color;
                c.a = ShortcutExtensions.L(a, endValue, p);
                target.color = c;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            // DOTween's default ease is OutQuad, so a tween here also moves linearly when SetEase
            // is never called.
            return t;
        }

        /// loops -1 repeats for ever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tweener
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// Plays from the given value back to the current one, jumping to the given value now.
        public static Tweener From(this Tweener t)
        {
            t.reversed = true;
            t.Apply(0);
            return t;
        }
    }
}
