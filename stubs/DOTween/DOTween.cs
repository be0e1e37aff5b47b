// Stand-in for DOTween (DG.Tweening, Demigiant): a tween moves a value of its target from where it is
// to an end value over a duration, stepped with the frames (every ease is linear), with loops and
// yoyo, onComplete and onKill. A tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, Flash }
    public enum LoopType { Restart, Yoyo }

    public class Tween : IFrameStep
    {
        static readonly List<Tween> Alive = new List<Tween>();
        readonly Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        int loops = 1;
        LoopType loopType;
        bool autoKill = true, playing = true, alive = true;
        public TweenCallback onComplete, onKill;

        internal Tween(Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            Alive.Add(this);
            Playback.Add(this);
        }

        /// <summary>loops -1 repeats for ever; Yoyo plays every other loop backwards.</summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            // Changes the loop count and loop type even while the tween is playing, unlike
            // DOTween, where SetLoops has no effect once the tween has started.
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
        public Tween SetEase(Ease ease, float overshootOrAmplitude = 0, float period = 0) => this;
        public Tween SetAutoKill(bool autoKill)
        {
            this.autoKill = autoKill;
            return this;
        }
        public bool IsPlaying() => alive && playing;

        public void Kill()
        {
            if (!alive) return;
            alive = false;
            Alive.Remove(this);
            Call(onKill);
        }

        bool IFrameStep.Step()
        {
            if (alive && !target) Kill();
            if (!alive || !playing) return alive;
            elapsed += Time.deltaTime;
            bool done = duration <= 0 || loops >= 0 && elapsed >= duration * loops - 1e-5f;
            int loop = done ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
            float p = done ? 1 : elapsed / duration - loop;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
            if (!done) return true;
            playing = false;
            Call(onComplete);
            if (autoKill) Kill();
            return alive;
        }

        static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static int Each(Object target, Action<Tween> action)
        {
            Alive.RemoveAll(t => !t.target);
            var found = Alive.Where(t => ReferenceEquals(t.target, target)).ToList();
            found.ForEach(action);
            return found.Count;
        }

        internal void Rewind()
        {
            elapsed = 0;
            playing = false;
            apply(0);
        }
    }

    /// <summary>The DO… shortcuts: each starts from the target's present value.</summary>
    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            // The start value is read when the tween is made, unlike DOTween, which reads it when
            // the tween first plays; a scale change made in between is picked up by DOTween but
            // not by this stub. The other DO shortcuts read their start values in the same way.
            var start = t.localScale;
            return new Tween(t, duration, p => t.localScale = Vector3.Lerp(start, end, p));
        }
        public static Tween DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);
        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            var start = t.position;
            return new Tween(t, duration, p => t.position = Vector3.Lerp(start, end, p));
        }
        public static Tween DOMoveX(this Transform t, float end, float duration)
        {
            var start = t.position.x;
            return new Tween(t, duration, p => t.position = new Vector3(Mathf.Lerp(start, end, p), t.position.y, t.position.z));
        }
        public static Tween DOLocalMoveY(this Transform t, float end, float duration)
        {
            var start = t.localPosition.y;
            return new Tween(t, duration, p => t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(start, end, p), t.localPosition.z));
        }
        public static Tween DORotate(this Transform t, Vector3 end, float duration)
        {
            var start = t.eulerAngles;
            return new Tween(t, duration, p => t.eulerAngles = Vector3.Lerp(start, end, p));
        }
        public static Tween DOSizeDelta(this RectTransform t, Vector2 end, float duration)
        {
            var start = t.sizeDelta;
            return new Tween(t, duration, p => t.sizeDelta = Vector3.Lerp(start, end, p));
        }
        /// <summary>Scale swings about its start vibrato times, dying away; randomness is not used.</summary>
        public static Tween DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
        {
            var start = t.localScale;
            return new Tween(t, duration, p => t.localScale = start + Vector3.one * (strength * (1 - p) * Mathf.Sin(2 * Mathf.PI * vibrato * p)));
        }
        public static Tween DOFade(this SpriteRenderer r, float end, float duration)
        {
            var start = r.color.a;
            return new Tween(r, duration, p =>
            {
                var c = r.color;
                c.a = Mathf.Lerp(start, end, p);
                r.color = c;
            });
        }
        public static Tween DOFade(this CanvasGroup g, float end, float duration)
        {
            var start = g.alpha;
            return new Tween(g, duration, p => g.alpha = Mathf.Lerp(start, end, p));
        }

        /// <summary>Kills the target's tweens; returns how many.</summary>
        public static int DOKill(this Component target) => Tween.Each(target, t => t.Kill());
        /// <summary>Returns the target to where its tweens started, and pauses them.</summary>
        public static int DORewind(this Component target) => Tween.Each(target, t => t.Rewind());
    }
}
