// Stand-in for DOTween (DG.Tweening): tweens that advance on the host's frames (Host.onFrame),
// by Time.deltaTime, or by Time.unscaledDeltaTime after SetUpdate(true). A tween starts after its
// delay (start values are read then), calls OnStart, OnUpdate each frame and OnComplete at its
// end, then is killed. SetLoops(-1) loops for ever; Kill(true) completes a finite tween first.
// As DOTween's safe mode: a tween whose target was destroyed is killed quietly, and an exception
// thrown by a callback is logged, not passed on. Host.onReset forgets every tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        InQuart,
        OutQuart
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        #region To
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Create(null, duration, () =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Create(null, duration, () =>
            {
                int from = getter();
                return p => setter((int)Math.Round(from + (endValue - from) * (double)p));
            });
        }

        // A virtual tween: calls the setter with values from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return TweenManager.Create(null, duration, () => p => setter(startValue + (endValue - startValue) * p));
        }
        #endregion
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal bool active = true;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        private float _elapsedDelay;
        private bool _started;
        private float _position;
        private int _completedLoops;

        internal Tween()
        {
        }

        // Reads the start values (called once, when the delay is over).
        internal abstract void Startup();

        // Sets the target to the value at this eased progress (0 = start, 1 = end).
        internal abstract void ApplyProgress(float progress);

        internal void Update(float deltaTime)
        {
            if (!active)
            {
                return;
            }
            if (!_started)
            {
                if (_elapsedDelay < delay)
                {
                    _elapsedDelay += deltaTime;
                    if (_elapsedDelay < delay)
                    {
                        return;
                    }
                    deltaTime = _elapsedDelay - delay;
                }
                Begin();
                if (!active)
                {
                    return;
                }
            }

            _position += deltaTime;
            if (duration <= 0f)
            {
                Finish();
                return;
            }
            if (_position >= duration)
            {
                int crossed = (int)(_position / duration);
                if (loops >= 0 && _completedLoops + crossed >= loops)
                {
                    Finish();
                    return;
                }
                _completedLoops += crossed;
                _position -= crossed * duration;
            }

            bool backwards = loopType == LoopType.Yoyo && _completedLoops % 2 == 1;
            float eased = Evaluate(ease, _position / duration);
            ApplyProgress(backwards ? 1f - eased : eased);
            Call(onUpdate);
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                if (!_started)
                {
                    Begin();
                }
                if (active)
                {
                    Finish();
                }
                return;
            }
            active = false;
        }

        private void Begin()
        {
            _started = true;
            Startup();
            Call(onStart);
        }

        private void Finish()
        {
            int lastLoop = Math.Max(loops, 1) - 1;
            bool backwards = loopType == LoopType.Yoyo && lastLoop % 2 == 1;
            ApplyProgress(backwards ? 0f : 1f);
            Call(onUpdate);
            active = false;
            Call(onComplete);
        }

        private void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("An error inside a tween callback was taken care of: " + e);
            }
        }

        private static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
                case Ease.InQuad:
                    return p * p;
                case Ease.OutQuad:
                    return -p * (p - 2f);
                case Ease.InCubic:
                    return p * p * p;
                case Ease.OutCubic:
                    p -= 1f;
                    return p * p * p + 1f;
                case Ease.InQuart:
                    return p * p * p * p;
                case Ease.OutQuart:
                    p -= 1f;
                    return -(p * p * p * p - 1f);
                default:
                    return p;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    // A tween built from a start-up function that reads the start values and gives the setter of a progress.
    internal sealed class ValueTweener : Tweener
    {
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;

        internal ValueTweener(Func<Action<float>> startup)
        {
            _startup = startup;
        }

        internal override void Startup()
        {
            _apply = _startup();
        }

        internal override void ApplyProgress(float progress)
        {
            if (_apply != null)
            {
                _apply(progress);
            }
        }
    }

    // The running tweens, advanced on Host.onFrame.
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        internal static Tweener Create(object target, float duration, Func<Action<float>> startup)
        {
            var tween = new ValueTweener(startup)
            {
                target = target,
                duration = duration
            };
            Hook();
            _tweens.Add(tween);
            return tween;
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        private static void Hook()
        {
            Host.onFrame -= OnFrame;
            Host.onFrame += OnFrame;
            Host.onReset -= OnReset;
            Host.onReset += OnReset;
        }

        private static void OnFrame()
        {
            float deltaTime = Time.deltaTime;
            float unscaledDeltaTime = Time.unscaledDeltaTime;
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                if (tween.target is UnityEngine.Object engineObject && engineObject == null)
                {
                    tween.active = false;
                    continue;
                }
                tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
            _tweens.RemoveAll(t => !t.active);
        }

        private static void OnReset()
        {
            foreach (var tween in _tweens)
            {
                tween.active = false;
            }
            _tweens.Clear();
        }
    }
}
