// Stand-in for DOTween (DG.Tweening), which can't be had here: the shortcuts that the game calls.
// Each tween moves its value from where it stands when it starts to the end value over its
// duration, on the frame clock (scaled time) with DOTween's default ease, OutQuad; a Sequence plays
// its tweens one after another. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal UnityEngine.Object target;

        /// <summary>
        /// Moves the tween on by dt seconds; true once it has finished.
        /// </summary>
        internal abstract bool Advance(float dt);
    }

    public class Tweener : Tween
    {
        internal float duration, elapsed;
        internal Action begin;
        internal Action<float> set;
        bool begun;

        internal override bool Advance(float dt)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            set(t * (2 - t));
            return t >= 1;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.playing.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override bool Advance(float dt)
        {
            for (; index < tweens.Count; index++, dt = 0)
            {
                if (tweens[index].target == null) continue;
                if (!tweens[index].Advance(dt)) return false;
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();
        static DOTweenComponent runner;

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T tween) where T : Tween
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            playing.Add(tween);
            return tween;
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Action begin, Action<float> set) =>
            Play(new Tweener { target = target, duration = duration, begin = begin, set = set });

        internal static void Update()
        {
            foreach (var t in playing.ToArray())
            {
                if (t is Tweener && t.target == null || t.Advance(Time.deltaTime)) playing.Remove(t);
            }
        }
    }

    /// <summary>
    /// Updates the tweens each frame, as DOTween's own hidden object does.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => t >= 1 ? b : a + (b - a) * t;

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return DOTween.To(t, duration, () => from = t.localScale, k => t.localScale = Vector3.Lerp(from, end, k));
        }

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            float from = 0;
            return DOTween.To(t, duration, () => from = t.localPosition.x,
                k => t.localPosition = new Vector3(Lerp(from, end, k), t.localPosition.y, t.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            float from = 0;
            return DOTween.To(t, duration, () => from = t.localPosition.y,
                k => t.localPosition = new Vector3(t.localPosition.x, Lerp(from, end, k), t.localPosition.z));
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return DOTween.To(t, duration, () => from = t.localEulerAngles, k => t.localEulerAngles = Vector3.Lerp(from, end, k));
        }

        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration)
        {
            Quaternion from = default, to = default;
            return DOTween.To(t, duration, () => { from = t.rotation; to = Quaternion.LookRotation(towards - t.position); },
                k => t.rotation = Quaternion.Lerp(from, to, k));
        }

        public static Tweener DOFillAmount(this Image image, float end, float duration)
        {
            float from = 0;
            return DOTween.To(image, duration, () => from = image.fillAmount, k => image.fillAmount = Lerp(from, end, k));
        }

        /// <summary>
        /// Types the text out: the end text's characters replace the start text's from the left.
        /// </summary>
        public static Tweener DOText(this Text text, string end, float duration)
        {
            string from = "";
            return DOTween.To(text, duration, () => from = text.text, k =>
            {
                int n = (int)(end.Length * k);
                text.text = end.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            });
        }
    }
}
