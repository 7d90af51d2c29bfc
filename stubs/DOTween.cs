// Replacement for the DOTween tween library: only the members this game calls. Tweens run on the
// engine stand-in's frames; values move linearly whatever the ease.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tweener
    {
        static List<Tweener> all;
        internal object target;
        float duration, elapsed;
        Func<Action<float>> begin;
        Action<float> set;
        int loops = 1;
        LoopType loopType;
        Action onStart, onComplete;
        bool killed;

        /// <summary>begin takes the start value at the first frame and gives the setter for a progress of 0 to 1.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            if (all == null)
            {
                all = new List<Tweener>();
                new GameObject("DOTween").AddComponent<Runner>();
            }
            all.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease) => this;

        public Tweener OnStart(Action action)
        {
            onStart = action;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public void Kill()
        {
            killed = true;
            all.Remove(this);
        }

        internal static void Kill(object target) => all?.FindAll(t => t.target == target).ForEach(t => t.Kill());

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in all.ToArray())
                {
                    if (!t.killed) t.Step();
                }
            }
        }

        void Step()
        {
            if (set == null)
            {
                set = begin();
                onStart?.Invoke();
                if (killed) return;
            }
            elapsed += Time.deltaTime;
            int loop = (int)(elapsed / duration + 1e-4f);
            bool back = loopType == LoopType.Yoyo;
            if (loops >= 0 && loop >= loops)
            {
                set(back && loops % 2 == 0 ? 0 : 1);
                Kill();
                onComplete?.Invoke();
                return;
            }
            float p = elapsed % duration / duration;
            set(back && loop % 2 == 1 ? 1 - p : p);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, duration, () => { var a = t.localScale; return p => t.localScale = a + (to - a) * p; });

        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);

        /// <summary>Moves the Euler angles straight to the target, beyond 360 where asked.</summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(t, duration, () => { var a = t.rotation.eulerAngles; return p => t.rotation = Quaternion.Euler(a + (to - a) * p); });

        public static Tweener DOFade(this Image image, float to, float duration) =>
            new Tweener(image, duration, () => { var c = image.color; return p => image.color = new Color(c.r, c.g, c.b, c.a + (to - c.a) * p); });

        public static Tweener DOFillAmount(this Image image, float to, float duration) =>
            new Tweener(image, duration, () => { var a = image.fillAmount; return p => image.fillAmount = a + (to - a) * p; });

        /// <summary>Stops every tween on the transform without completing it.</summary>
        public static void DOKill(this Transform t, bool complete = false) => Tweener.Kill(t);
    }
}
