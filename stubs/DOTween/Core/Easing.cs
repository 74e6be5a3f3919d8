// Stand-in for DOTween's easing (DG.Tweening.Core.Easing): the standard ease equations, custom functions and curves.
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
    /// <summary>
    /// Maps a tween's elapsed time to an eased value: Evaluate divides time by duration and picks a
    /// formula by ease type, with the Elastic, Bounce and Flash helpers shared by their In, Out and
    /// InOut forms, while the curve overload stretches that fraction over the span from the curve's
    /// first key time to its last.
    /// </summary>
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        /// <summary>The eased value (0 at the start, 1 at the end, beyond for overshooting eases) at time out of duration.</summary>
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f)
            {
                return 1f;
            }
            var t = time / duration;
            switch (easeType)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.Unset:
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    t -= 1f;
                    return 1f - t * t * t * t;
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    t -= 1f;
                    return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)))
                        : 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - (2f * t - 2f) * (2f * t - 2f))) + 1f);
                case Ease.InElastic:
                    return 1f - Elastic(1f - t, overshootOrAmplitude, period, duration);
                case Ease.OutElastic:
                    return Elastic(t, overshootOrAmplitude, period, duration);
                case Ease.InOutElastic:
                    return t < 0.5f
                        ? 0.5f * (1f - Elastic(1f - 2f * t, overshootOrAmplitude, period, duration))
                        : 0.5f * (1f + Elastic(2f * t - 1f, overshootOrAmplitude, period, duration));
                case Ease.InBack:
                    return t * t * ((overshootOrAmplitude + 1f) * t - overshootOrAmplitude);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshootOrAmplitude + 1f) * t + overshootOrAmplitude) + 1f;
                case Ease.InOutBack:
                {
                    var s = overshootOrAmplitude * 1.525f;
                    if (t < 0.5f)
                    {
                        var u = 2f * t;
                        return 0.5f * u * u * ((s + 1f) * u - s);
                    }
                    var v = 2f * t - 2f;
                    return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - Bounce(1f - t);
                case Ease.OutBounce:
                    return Bounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
                // Period is ignored by every Flash ease in this stub, unlike DOTween, where period
                // sets the power of the ease across the flashes; here overshootOrAmplitude only
                // gives the rounded flash count, so each flash is a plain linear ramp.
                case Ease.Flash:
                    return Flash(t, overshootOrAmplitude);
                case Ease.InFlash:
                    return Flash(t * t, overshootOrAmplitude);
                case Ease.OutFlash:
                    return Flash(1f - (1f - t) * (1f - t), overshootOrAmplitude);
                case Ease.InOutFlash:
                    return Flash(t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t), overshootOrAmplitude);
                case Ease.INTERNAL_Zero:
                    return 1f;
                default:
                    return -t * (t - 2f);
            }
        }

        /// <summary>The eased value of an AnimationCurve, read across the curve's own time range.</summary>
        public static float Evaluate(AnimationCurve curve, float time, float duration)
        {
            if (curve == null)
            {
                return duration <= 0f ? 1f : time / duration;
            }
            var keys = curve.keys;
            var t = duration <= 0f ? 1f : time / duration;
            if (keys == null || keys.Length == 0)
            {
                return t;
            }
            var start = keys[0].time;
            var end = keys[keys.Length - 1].time;
            return curve.Evaluate(start + (end - start) * t);
        }

        // Amplitude below 1 is taken as 1; a period of 0 means 0.3 of the time.
        static float Elastic(float t, float amplitude, float period, float duration)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            var p = period > 0f ? period / Math.Max(duration, 0.0001f) : 0.3f;
            var a = amplitude < 1f ? 1f : amplitude;
            var s = p / TwoPi * (float)Math.Asin(1f / a);
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1f;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        // A triangle wave of 'flashes' half-cycles: an odd count ends on the end value, an even one on the start value.
        static float Flash(float t, float flashes)
        {
            var n = Math.Max(1, (int)Math.Round(flashes));
            if (t >= 1f)
            {
                return n % 2 == 1 ? 1f : 0f;
            }
            var step = t * n;
            var index = (int)step;
            var u = step - index;
            return index % 2 == 0 ? u : 1f - u;
        }
    }
}
