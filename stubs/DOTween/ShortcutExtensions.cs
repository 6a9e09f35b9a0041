// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions, DOTweenModuleUI,
// DOTweenModuleSprite): the DO... methods src calls on Transform, RectTransform, CanvasGroup,
// Image, SpriteRenderer and Material, and DOKill. The target of each tween is the object the
// method is called on, so DOKill finds it. Punch and shake tweens end where they started.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region Transform
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = Snap(Lerp(from, endValue, p), snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p =>
                {
                    Vector3 position = target.localPosition;
                    position.x = Snap(from + (endValue - from) * p, snapping);
                    target.localPosition = position;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Lerp(from, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Create(target, duration, () =>
            {
                float from = target.localScale.y;
                return p =>
                {
                    Vector3 scale = target.localScale;
                    scale.y = from + (endValue - from) * p;
                    target.localScale = scale;
                };
            });
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Tweener tween = TweenManager.Create(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                return p => target.localEulerAngles = from + Punch(punch, p, vibrato, elasticity);
            });
            tween.ease = Ease.Linear;
            return tween;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Tweener tween = TweenManager.Create(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = Snap(from + Shake(strength, p, duration, vibrato, fadeOut), snapping);
            });
            tween.ease = Ease.Linear;
            return tween;
        }
        #endregion

        #region Material
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }
        #endregion

        #region Kill
        // Kills the tweens whose target is this component; gives how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }
        #endregion

        #region Helpers
        // A tween of the alpha of a colour that the getter and setter reach.
        internal static Tweener FadeAlpha(object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return TweenManager.Create(target, duration, () =>
            {
                float from = get().a;
                return p =>
                {
                    Color color = get();
                    color.a = from + (endValue - from) * p;
                    set(color);
                };
            });
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float p)
        {
            return new Vector3(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p, from.z + (to.z - from.z) * p);
        }

        internal static Vector2 Lerp(Vector2 from, Vector2 to, float p)
        {
            return new Vector2(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p);
        }

        internal static Color Lerp(Color from, Color to, float p)
        {
            return new Color(from.r + (to.r - from.r) * p, from.g + (to.g - from.g) * p, from.b + (to.b - from.b) * p, from.a + (to.a - from.a) * p);
        }

        internal static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        internal static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3(Snap(value.x, true), Snap(value.y, true), Snap(value.z, true)) : value;
        }

        internal static Vector2 Snap(Vector2 value, bool snapping)
        {
            return snapping ? new Vector2(Snap(value.x, true), Snap(value.y, true)) : value;
        }

        // A decaying swing around the start: zero at the start and at the end.
        internal static Vector3 Punch(Vector3 punch, float p, int vibrato, float elasticity)
        {
            if (p <= 0f || p >= 1f)
            {
                return new Vector3(0f, 0f, 0f);
            }
            float swing = (float)Math.Sin(p * Math.Max(vibrato, 1) * Math.PI);
            if (swing < 0f)
            {
                swing *= Mathf.Clamp01(elasticity);
            }
            float factor = swing * (1f - p);
            return new Vector3(punch.x * factor, punch.y * factor, punch.z * factor);
        }

        // A shake around the start: zero at the end.
        internal static Vector3 Shake(Vector3 strength, float p, float duration, int vibrato, bool fadeOut)
        {
            if (p >= 1f)
            {
                return new Vector3(0f, 0f, 0f);
            }
            float amplitude = fadeOut ? 1f - p : 1f;
            double phase = p * Math.Max(duration, 0.01f) * Math.Max(vibrato, 1) * 2.0 * Math.PI;
            return new Vector3(
                strength.x * amplitude * (float)Math.Sin(phase),
                strength.y * amplitude * (float)Math.Sin(phase * 1.3 + 1.0),
                strength.z * amplitude * (float)Math.Sin(phase * 0.7 + 2.0));
        }
        #endregion
    }

    public static class DOTweenModuleUI
    {
        #region CanvasGroup
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Create(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }
        #endregion

        #region Image
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }
        #endregion

        #region RectTransform
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return p => target.anchoredPosition = ShortcutExtensions.Snap(ShortcutExtensions.Lerp(from, endValue, p), snapping);
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return p =>
                {
                    Vector2 position = target.anchoredPosition;
                    position.y = ShortcutExtensions.Snap(from + (endValue - from) * p, snapping);
                    target.anchoredPosition = position;
                };
            });
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Tweener tween = TweenManager.Create(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                Vector3 strength3 = new Vector3(strength, strength, 0f);
                return p =>
                {
                    Vector3 offset = ShortcutExtensions.Shake(strength3, p, duration, vibrato, fadeOut);
                    target.anchoredPosition = ShortcutExtensions.Snap(new Vector2(from.x + offset.x, from.y + offset.y), snapping);
                };
            });
            tween.ease = Ease.Linear;
            return tween;
        }
        #endregion
    }

    public static class DOTweenModuleSprite
    {
        #region SpriteRenderer
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenManager.Create(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = ShortcutExtensions.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }
        #endregion
    }
}
