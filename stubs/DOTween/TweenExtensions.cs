// Stand-in for DOTween's control and query methods (DG.Tweening.TweenExtensions); a null or killed tween is ignored.
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        static bool Valid(Tween t) => t != null && t.active;

        // Nested tweens are moved by their sequence only.
        static bool Controllable(Tween t) => Valid(t) && t.sequenceParent == null;

        /// <summary>Sends the tween to its end (firing its callbacks) and kills it when it auto-kills.</summary>
        public static void Complete(this Tween t) => t.Complete(true);

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (!Controllable(t) || t.loops < 0)
            {
                return;
            }
            t.delayComplete = true;
            t.GotoFull(t.FullDuration, UpdateMode.Goto, !withCallbacks);
            if (!withCallbacks && t.active)
            {
                t.isPlaying = false;
                if (t.autoKill)
                {
                    t.Kill();
                }
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Valid(t))
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.Kill();
        }

        /// <summary>Reads the start values now instead of on the first frame.</summary>
        public static void ForceInit(this Tween t)
        {
            if (Valid(t) && !t.startupDone && !t.Startup())
            {
                t.Kill();
            }
        }

        /// <summary>Sends the tween to a time (loops included; delays skipped), then plays or pauses it.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Controllable(t))
            {
                return;
            }
            t.delayComplete = true;
            t.GotoFull(to, UpdateMode.Goto, false);
            if (t.active && !t.isComplete)
            {
                SetPlaying(t, andPlay);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t) && t.isPlaying)
            {
                t.isPlaying = false;
                Tween.Fire(t.onPause);
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t))
            {
                SetPlaying(t, true);
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (Controllable(t))
            {
                t.isBackwards = false;
                SetPlaying(t, true);
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (Controllable(t))
            {
                t.isBackwards = true;
                SetPlaying(t, true);
            }
        }

        /// <summary>
        /// TogglePause is internal in this stub, so code outside this assembly can't call it, while
        /// DOTween exposes TogglePause as a public extension method on Tween.
        /// </summary>
        internal static void TogglePause(this Tween t)
        {
            if (!Controllable(t))
            {
                return;
            }
            if (t.isPlaying)
            {
                t.Pause();
            }
            else
            {
                SetPlaying(t, true);
            }
        }

        /// <summary>Goes back to the start and plays again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!Controllable(t))
            {
                return;
            }
            t.ResetToStart();
            if (changeDelayTo >= 0f)
            {
                t.delay = changeDelayTo;
            }
            t.elapsedDelay = 0f;
            t.delayComplete = !includeDelay || t.delay <= 0f;
            t.isBackwards = false;
            t.isPlaying = true;
        }

        static void SetPlaying(Tween t, bool play)
        {
            if (!play)
            {
                t.isPlaying = false;
                return;
            }
            var atEnd = !t.isBackwards && t.loops > 0 && t.FullPosition >= t.FullDuration && t.startupDone;
            var atStart = t.isBackwards && t.FullPosition <= 0f;
            if (t.isPlaying || atEnd || atStart)
            {
                return;
            }
            t.isComplete = false;
            t.isPlaying = true;
        }

        public static bool IsActive(this Tween t) => Valid(t);

        public static bool IsPlaying(this Tween t) => Valid(t) && t.isPlaying;

        /// <summary>The duration of one loop, or of all loops (Infinity when endless).</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (!Valid(t))
            {
                return 0f;
            }
            return includeLoops ? t.FullDuration : t.duration;
        }

        /// <summary>The elapsed time as a 0..1 share of the duration (of the current loop, or of all loops).</summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (!Valid(t))
            {
                return 0f;
            }
            if (includeLoops)
            {
                return t.loops < 0 ? t.position / (t.duration > 0f ? t.duration : 1f) : t.FullDuration > 0f ? t.FullPosition / t.FullDuration : (t.isComplete ? 1f : 0f);
            }
            return t.duration > 0f ? t.position / t.duration : (t.isComplete ? 1f : 0f);
        }

        static Path GetPath(Tween t)
        {
            if (!Valid(t) || !(t is TweenerCore<Vector3, Path, PathOptions> p))
            {
                return null;
            }
            if (!p.startupDone)
            {
                t.ForceInit();
            }
            return p.active ? p.endValue : null;
        }

        /// <summary>For path tweens: the point at pathPercentage (0..1) of the path's length.</summary>
        public static Vector3 PathGetPoint(this Tween t, float pathPercentage)
        {
            var path = GetPath(t);
            if (path == null)
            {
                return Vector3.zero;
            }
            var point = path.GetPoint(pathPercentage, true);
            var p = (TweenerCore<Vector3, Path, PathOptions>)t;
            if (p.plugOptions.useLocalPosition && p.target is Transform transform && transform.parent != null)
            {
                point = transform.parent.TransformPoint(point);
            }
            return point;
        }

        /// <summary>For path tweens: points along the path, subdivisionsXSegment for each segment.</summary>
        public static Vector3[] PathGetDrawPoints(this Tween t, int subdivisionsXSegment = 10)
        {
            var path = GetPath(t);
            return path == null ? null : path.GetDrawPoints(subdivisionsXSegment);
        }

        public static float PathLength(this Tween t)
        {
            var path = GetPath(t);
            return path == null ? -1f : path.length;
        }

        /// <summary>For path tweens: sends the tween to the given waypoint (0 = the start).</summary>
        public static void GotoWaypoint(this Tween t, int waypointIndex, bool andPlay = false)
        {
            var path = GetPath(t);
            if (path == null)
            {
                return;
            }
            t.Goto(path.PercentageOfWaypoint(waypointIndex) * t.duration, andPlay);
        }
    }
}
