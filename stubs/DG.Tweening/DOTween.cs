// Stand-in for the DOTween library (DG.Tweening): a small working tween engine, ticked once a frame
// by EngineHost.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutSine, OutCubic }

    public enum LoopType { Yoyo }

    /// <summary>
    /// A value moving over time; start values are read when it starts playing.
    /// </summary>
    public class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool paused, killed, started;

        public void Pause() { paused = true; }
        public void Play() { paused = false; }
        public void Kill() { killed = true; }

        /// <summary>
        /// True once a target was destroyed: the tween is dropped without touching it.
        /// </summary>
        internal virtual bool Lost { get { return false; } }
        internal virtual void Begin() { }
        internal virtual void Apply(float progress) { }

        /// <summary>
        /// Yoyo loops run back on every second leg; -1 loops forever and never completes.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            bool done = loops >= 0 && elapsed >= duration * loops;
            int leg = done ? loops - 1 : duration > 0 ? (int)(elapsed / duration) : 0;
            float progress = done || duration <= 0 ? 1 : elapsed / duration - leg;
            Apply(leg % 2 == 1 ? 1 - progress : progress);
            if (done)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }
    }

    /// <summary>
    /// Moves one property of a Transform.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Transform target;
        private readonly Func<Vector3> get;
        private readonly Action<Vector3> set;
        private readonly Func<Vector3, float, Vector3> at;
        private Vector3 start;

        internal Tweener(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, float, Vector3> at)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.at = at;
            DOTween.running.Add(this);
        }

        internal override bool Lost { get { return target == null; } }
        internal override void Begin() { start = get(); }
        internal override void Apply(float progress) { set(at(start, DOTween.Evaluate(ease, progress))); }
    }

    /// <summary>
    /// Tweens placed on one time line.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.running.Add(this);
        }

        public Sequence Append(Tween tween) { return Insert(duration, tween); }

        public Sequence Insert(float atTime, Tween tween)
        {
            DOTween.running.Remove(tween);
            items.Add((atTime, tween));
            // A nested tween counts for one leg here, and its loops and OnComplete are never run
            // by the sequence; in DOTween a nested tween's loops add to the sequence's length and
            // its callbacks still fire.
            duration = Math.Max(duration, atTime + tween.duration);
            return this;
        }

        internal override bool Lost { get { return items.Exists(i => i.tween.Lost); } }

        internal override void Apply(float progress)
        {
            float now = DOTween.Evaluate(ease, progress) * duration;
            foreach (var (atTime, tween) in items)
            {
                if (now >= atTime)
                {
                    if (!tween.started)
                    {
                        tween.started = true;
                        tween.Begin();
                    }
                    tween.Apply(tween.duration > 0 ? Math.Min(1, (now - atTime) / tween.duration) : 1);
                }
            }
        }
    }

    /// <summary>
    /// The running tweens.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.killed && !tween.Lost && !tween.paused)
                {
                    tween.Tick(deltaTime);
                }
            }
            running.RemoveAll(t => t.killed || t.Lost);
        }

        internal static void Clear() { running.Clear(); }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * p) - 1) / 2;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - p, 3);
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }

    /// <summary>
    /// The Transform shortcuts.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return new Tweener(t, duration, () => t.position, v => t.position = v, (s, p) => s + (end - s) * p);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return new Tweener(t, duration, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), (s, p) => new Vector3(0, s.y + (end - s.y) * p));
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            return new Tweener(t, duration, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), (s, p) => new Vector3(0, s.y + (end - s.y) * p));
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return new Tweener(t, duration, () => t.localScale, v => t.localScale = v, (s, p) => s + (end - s) * p);
        }

        /// <summary>
        /// Turns the shortest way to the end angle.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
        {
            // Only the z angle turns here, since LocalAngle writes x and y as 0; DOTween's
            // DOLocalRotate turns all three axes.
            return new Tweener(t, duration, () => t.localRotation.eulerAngles, LocalAngle(t), (s, p) => new Vector3(0, 0, s.z + (((end.z - s.z) % 360 + 540) % 360 - 180) * p));
        }

        /// <summary>
        /// Swings about the start angle, fading to it at the end.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato, float randomness)
        {
            // The swing here is a fixed, fading sine along strength, randomness is ignored and
            // only z is written back; DOTween's shake picks random directions scaled by
            // randomness.
            return new Tweener(t, duration, () => t.localRotation.eulerAngles, LocalAngle(t), (s, p) => s + strength * ((1 - p) * MathF.Sin(p * vibrato * 2 * MathF.PI)));
        }

        /// <summary>
        /// Springs the scale by punch and back to the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // Elasticity is ignored here; in DOTween it sets how far the value goes beyond its
            // start when bouncing back.
            return new Tweener(t, duration, () => t.localScale, v => t.localScale = v, (s, p) => s + punch * ((1 - p) * MathF.Sin(p * (vibrato * 2 + 1) * MathF.PI)));
        }

        private static Action<Vector3> LocalAngle(Transform t)
        {
            return v => t.localRotation = Quaternion.Euler(0, 0, v.z);
        }
    }

    /// <summary>
    /// Settings chained on a tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Every loop here runs as Yoyo whatever loopType says, and LoopType has only Yoyo; DOTween
        /// honours the loop type, and its Restart type replays each loop from the start.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
