// Stand-in for DOTween's settings chain (DG.Tweening.TweenSettingsExtensions): SetX/OnX on tweens, and building sequences.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings take effect when given before the tween starts (the next frame); each returns the tween for chaining.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Chains settings onto tweens and builds sequences: every call checks that the tween or
        /// sequence is non-null and still active, writes fields on Tween, Sequence or TweenerCore
        /// (or hands off to the sequence's own Do* methods), and returns the same object. SetLoops
        /// and SetDelay are ignored once the tween has played, and SetRelative, SetSpeedBased and
        /// the fromValue overload of From are ignored after Startup has read the start values.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null && t.active)
            {
                t.id = objectId;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
            {
                t.target = target;
            }
            return t;
        }

        /// <summary>Kills the tween when the given GameObject is destroyed.</summary>
        public static T SetLink<T>(this T t, GameObject gameObject, LinkBehaviour behaviour = LinkBehaviour.KillOnDestroy) where T : Tween
        {
            // The behaviour argument is ignored in this stub, so a link only ever kills the tween
            // when the GameObject is destroyed; DOTween also honours the other LinkBehaviour
            // values, such as pausing or restarting on disable and enable.
            if (t != null && t.active && !ReferenceEquals(gameObject, null))
            {
                t.linkTarget = gameObject;
                t.hasLink = true;
            }
            return t;
        }

        /// <summary>loops -1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && t.active && !t.playedOnce)
            {
                t.loops = loops < -1 || loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeCurve = null;
            }
            return t;
        }

        /// <summary>overshoot: of Back eases; the number of flashes of Flash eases; the amplitude of Elastic ones.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.active)
            {
                t.SetEase(ease);
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null && t.active)
            {
                t.SetEase(ease);
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = Ease.INTERNAL_Custom;
                t.easeCurve = animCurve;
            }
            return t;
        }

        /// <summary>isIndependentUpdate: move by unscaled time (Time.timeScale ignored).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t.SetUpdate(UpdateType.Normal, isIndependentUpdate);

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t != null && t.active)
            {
                t.updateType = updateType;
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.playedOnce)
            {
                t.delay = delay;
                t.elapsedDelay = 0f;
                t.delayComplete = delay <= 0f;
            }
            return t;
        }

        /// <summary>The end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone && !t.isFrom)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        /// <summary>The duration given is a speed in units a second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
            {
                t.isSpeedBased = isSpeedBased;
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

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onPause = action;
            }
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onRewind = action;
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

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStepComplete = action;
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

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onKill = action;
            }
            return t;
        }

        /// <summary>For path tweens: called with the index of each waypoint reached (0 = the start).</summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onWaypointChange = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.DoAppend(t);
            }
            return s;
        }

        /// <summary>Inserts the tween where the last appended or inserted one starts.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.DoJoin(t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active)
            {
                s.DoInsert(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.DoAppendInterval(interval);
            }
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.DoPrependInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && callback != null)
            {
                s.DoInsertCallback(s.duration, callback);
            }
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active && callback != null)
            {
                s.DoInsertCallback(atPosition, callback);
            }
            return s;
        }

        /// <summary>Plays from the given end value to the current one (which is shown at once); relative adds it to the current one.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t != null && t.active && !t.isFrom)
            {
                t.SetFrom(isRelative || t.isRelative);
            }
            return t;
        }

        /// <summary>Plays from fromValue to the current end value.</summary>
        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue, bool setImmediately = true, bool isRelative = false)
            where TPlugOptions : struct, IPlugOptions
        {
            if (t == null || !t.active || t.startupDone)
            {
                return t;
            }
            if (!t.TryGet(out var current))
            {
                return t;
            }
            t.onStartup?.Invoke();
            t.onStartup = null;
            var currentValue = t.plugin.ConvertToStartValue(t, current);
            var end = t.isRelative ? t.plugin.Add(currentValue, t.endValue) : t.endValue;
            // setImmediately is never used in this stub. In DOTween it chooses whether the from
            // value is applied at once or only when the tween starts.
            t.SetFrom(isRelative ? t.plugin.Add(currentValue, fromValue) : fromValue, end);
            return t;
        }

        /// <summary>For path tweens: closePath goes back to the start; lockPosition keeps the named axes where they are.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None)
        {
            if (t != null && t.active)
            {
                t.plugOptions.isClosedPath = closePath;
                t.plugOptions.lockPositionAxis = lockPosition;
            }
            return t;
        }

        /// <summary>For path tweens: the target looks lookAhead (0..1 of the path) ahead of where it is.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            if (t != null && t.active)
            {
                t.plugOptions.lookAhead = lookAhead < 0.0001f ? 0.0001f : lookAhead;
                t.plugOptions.forward = forwardDirection ?? Vector3.forward;
                t.plugOptions.up = up ?? Vector3.up;
            }
            return t;
        }
    }
}
