// Stand-in for DOTween: each tween sets its end value at once (a punch ends where it began), so settings, sequences and kills have nothing left to drive.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InOutSine,
        InBack,
        OutBack,
        Flash
    }

    public enum LoopType
    {
        Restart
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public class Tween
    {
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        /// <summary>
        /// Nothing is kept, because each tween set its end value when it was created. Where two
        /// tweens touch the same property, the result follows the order of creation, not the order
        /// in the sequence as in DOTween.
        /// </summary>
        public Sequence Append(Tween t)
        {
            return this;
        }

        public Sequence AppendInterval(float fInterval)
        {
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease, float fOvershoot = 1.70158f) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float fDelay) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// Loops are ignored, where DOTween would replay the tween nLoops times, or forever for -1.
        /// </summary>
        public static T SetLoops<T>(this T t, int nLoops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Empty, where DOTween's Kill(false) stops a tween at its current value. Here the end
        /// value is already in place.
        /// </summary>
        public static void Kill(this Tween t, bool bComplete = false)
        {
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target, bool bComplete = false)
        {
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float fDuration, bool bSnapping = false)
        {
            target.localPosition = endValue;
            return new Tweener();
        }

        public static Tweener DOLocalMoveX(this Transform target, float fEndValue, float fDuration, bool bSnapping = false)
        {
            Vector3 v = target.localPosition;
            v.x = fEndValue;
            return target.DOLocalMove(v, fDuration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float fEndValue, float fDuration, bool bSnapping = false)
        {
            Vector3 v = target.localPosition;
            v.y = fEndValue;
            return target.DOLocalMove(v, fDuration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float fDuration)
        {
            target.localScale = endValue;
            return new Tweener();
        }

        public static Tweener DOScale(this Transform target, float fEndValue, float fDuration)
        {
            return target.DOScale(new Vector3(fEndValue, fEndValue, fEndValue), fDuration);
        }

        public static Tweener DOScaleX(this Transform target, float fEndValue, float fDuration)
        {
            Vector3 v = target.localScale;
            v.x = fEndValue;
            return target.DOScale(v, fDuration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float fDuration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                target.localRotation = target.localRotation * Quaternion.Euler(endValue);
            }
            else
            {
                target.rotation = Quaternion.Euler(endValue);
            }
            return new Tweener();
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float fDuration)
        {
            target.localRotation = Quaternion.Euler(endValue);
            return new Tweener();
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float fDuration, int nVibrato = 10, float fElasticity = 1f)
        {
            return new Tweener();
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float fDuration, int nVibrato = 10, float fElasticity = 1f)
        {
            return new Tweener();
        }

        public static Tweener DOFade(this Graphic target, float fEndValue, float fDuration)
        {
            Color c = target.color;
            c.a = fEndValue;
            target.color = c;
            return new Tweener();
        }

        public static Tweener DOFade(this CanvasGroup target, float fEndValue, float fDuration)
        {
            target.alpha = fEndValue;
            return new Tweener();
        }

        public static Tweener DOFade(this AudioSource target, float fEndValue, float fDuration)
        {
            target.volume = fEndValue;
            return new Tweener();
        }
    }
}
