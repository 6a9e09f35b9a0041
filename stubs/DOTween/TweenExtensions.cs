// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): the settings
// src chains on a tween (SetEase, SetDelay, SetLoops, SetUpdate, OnStart, OnUpdate, OnComplete)
// and the controls it calls (Kill, IsPlaying).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active)
            {
                t.delay = delay;
            }
            return t;
        }

        // Loops -1 plays for ever; Yoyo plays every other loop backwards.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active)
            {
                t.loops = loops == 0 ? 1 : (loops < -1 ? -1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        // True: the tween runs on unscaled time (it ignores Time.timeScale).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Kills the tween; with complete true a finite tween first jumps to its end and calls OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
