// Stand-in for DOTween (DG.Tweening): a small working tween engine, stepped once a frame by
// Engine.Frame. Not DOTween: written from the game's calls. A tween whose object was destroyed
// is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();
        readonly Transform target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        /// <summary>apply gets the tween's progress, from just above 0 to 1.</summary>
        internal Tweener(Transform target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Kill() => running.Remove(this);

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in running.ToList())
            {
                if (!running.Contains(t))
                    continue;
                if (t.target == null)
                {
                    t.Kill();
                    continue;
                }
                t.elapsed += deltaTime;
                float progress = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                Engine.Run(() => t.apply(progress));
                if (progress >= 1)
                {
                    t.Kill();
                    if (t.onComplete != null)
                        Engine.Run(() => t.onComplete());
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.z;
            return new Tweener(target, duration, progress =>
            {
                Vector3 p = target.localPosition;
                p.z = start + (endValue - start) * progress;
                target.localPosition = p;
            });
        }
    }

    /// <summary>A tween set up on an object and played on demand.</summary>
    public abstract class TweenComponent : MonoBehaviour
    {
        public float duration = 1;
        Tweener tween;

        public void DORestart(bool includeDelay)
        {
            tween?.Kill();
            tween = new Tweener(transform, duration, Apply);
        }

        public void DOPlay()
        {
            if (tween == null)
                DORestart(false);
        }

        protected abstract void Apply(float progress);
    }

    /// <summary>Moves its object through its waypoints (local positions) over duration.</summary>
    public class DOTweenPath : TweenComponent
    {
        public List<Vector3> wayPoints = new List<Vector3>();

        protected override void Apply(float progress)
        {
            float f = progress * (wayPoints.Count - 1);
            int i = Math.Min((int)f, wayPoints.Count - 2);
            transform.localPosition = wayPoints[i] + (wayPoints[i + 1] - wayPoints[i]) * (f - i);
        }
    }

    /// <summary>Scales its object up to 1 over duration.</summary>
    public class DOTweenAnimation : TweenComponent
    {
        protected override void Apply(float progress) => transform.localScale = new Vector3(progress, progress, 1);
    }
}
