// Stand-in for DOTween's Tween and Tweener (DG.Tweening): the timeline every tween and sequence runs on.
using System;
using DG.Tweening.Core.Enums;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// A tween or a sequence. Its time is split into loops of <c>duration</c> seconds; the manager moves it
    /// on the engine's frame loop (after its delay), and a sequence moves the tweens nested in it.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public object target;

        internal bool isBackwards;
        internal TweenCallback onStart;
        internal TweenCallback onPause;
        internal TweenCallback onRewind;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal TweenCallback<int> onWaypointChange;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal Action onStartup;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool autoKill = true;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;
        internal float delay;
        internal float elapsedDelay;
        internal bool delayComplete = true;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool isRelative;
        internal bool isFrom;
        internal bool isSpeedBased;
        internal bool startupDone;
        internal bool playedOnce;
        internal Sequence sequenceParent;
        internal GameObject linkTarget;
        internal bool hasLink;

        // Where the tween is: the loop it is in (0 .. loops-1) and the time inside that loop (0 .. duration).
        internal int loopIndex;
        internal int completedLoops;
        internal int lastWaypoint = -1;

        /// <summary>False once the tween has been killed.</summary>
        public bool active { get; internal set; } = true;

        /// <summary>The time inside the current loop (0 .. duration).</summary>
        public float position { get; internal set; }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal float FullPosition => loopIndex * duration + position;

        internal bool TargetGone =>
            (hasLink && linkTarget == null) || (target is UnityEngine.Object o && o == null);

        /// <summary>Reads the start values; false when the target is gone.</summary>
        internal virtual bool Startup()
        {
            startupDone = true;
            onStartup?.Invoke();
            return true;
        }

        /// <summary>Shows the tween at the given loop and time; from* is where it was before.</summary>
        internal abstract void ApplyTime(int fromLoop, float fromPosition, int toLoop, float toPosition, UpdateMode mode, bool silent);

        internal float EasedPercentage(float time)
        {
            if (duration <= 0f)
            {
                return easeType == Ease.INTERNAL_Custom && easeCurve != null ? Core.Easing.EaseManager.Evaluate(easeCurve, 1f, 1f) : 1f;
            }
            if (easeType == Ease.INTERNAL_Custom && easeCurve != null)
            {
                return Core.Easing.EaseManager.Evaluate(easeCurve, time, duration);
            }
            return Core.Easing.EaseManager.Evaluate(easeType, time, duration, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>One frame of the manager: dt seconds of this tween's time (already scaled).</summary>
        internal void Tick(float dt)
        {
            if (!isPlaying)
            {
                return;
            }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            if (duration <= 0f && loops < 0)
            {
                // A zero-length endless loop: one step every frame.
                GotoFull(0f, UpdateMode.Update, false);
                ApplyTime(0, 0f, 0, 0f, UpdateMode.Update, false);
                Fire(onStepComplete);
                return;
            }
            GotoFull(isBackwards ? FullPosition - dt : FullPosition + dt, UpdateMode.Update, false);
        }

        /// <summary>Moves the tween to the given time (loops included), applying its value and firing its callbacks.</summary>
        internal void GotoFull(float to, UpdateMode mode, bool silent)
        {
            if (!active)
            {
                return;
            }
            if (TargetGone)
            {
                Kill();
                return;
            }
            var first = !startupDone;
            if (first && !Startup())
            {
                Kill();
                return;
            }
            if (mode == UpdateMode.Update && !silent)
            {
                if (!playedOnce)
                {
                    playedOnce = true;
                    Fire(onStart);
                    if (!active)
                    {
                        return;
                    }
                }
            }
            var from = FullPosition;
            if (to < 0f)
            {
                to = 0f;
            }
            if (loops > 0 && to > FullDuration)
            {
                to = FullDuration;
            }
            if (!first && to == from && !(to == 0f && !isComplete && FullDuration == 0f))
            {
                return;
            }
            var forward = to >= from;
            var fromLoop = loopIndex;
            var fromPosition = position;
            if (loops > 0 && to >= FullDuration)
            {
                loopIndex = loops - 1;
                position = duration;
            }
            else if (duration > 0f)
            {
                loopIndex = (int)(to / duration);
                position = to - loopIndex * duration;
                if (loops > 0 && loopIndex >= loops)
                {
                    loopIndex = loops - 1;
                    position = duration;
                }
            }
            else
            {
                loopIndex = 0;
                position = 0f;
            }
            var wasComplete = isComplete;
            isComplete = false;
            ApplyTime(fromLoop, fromPosition, loopIndex, position, mode, silent);
            if (!active)
            {
                return;
            }
            var reachedEnd = forward && loops > 0 && loopIndex == loops - 1 && position >= duration;
            var reachedStart = !forward && sequenceParent == null && isBackwards && to <= 0f;
            completedLoops = reachedEnd ? loops : loopIndex;
            if (silent)
            {
                isComplete = reachedEnd || reachedStart;
                return;
            }
            Fire(onUpdate);
            if (forward)
            {
                var steps = loopIndex - fromLoop + (reachedEnd && !wasComplete ? 1 : 0);
                for (var i = 0; i < steps && active; i++)
                {
                    Fire(onStepComplete);
                }
            }
            if (!active)
            {
                return;
            }
            if (reachedEnd || reachedStart)
            {
                isComplete = true;
                if (sequenceParent == null)
                {
                    isPlaying = false;
                }
                if (!wasComplete)
                {
                    Fire(reachedEnd ? onComplete : onRewind);
                }
                if (autoKill && sequenceParent == null && active)
                {
                    Kill();
                }
            }
        }

        /// <summary>Sends the tween back to its start without firing anything.</summary>
        internal void ResetToStart()
        {
            if (startupDone)
            {
                GotoFull(0f, UpdateMode.Goto, true);
            }
            loopIndex = 0;
            position = 0f;
            completedLoops = 0;
            isComplete = false;
        }

        internal void Kill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
            Fire(onKill);
        }

        internal virtual void OnKilled()
        {
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback != null)
            {
                EngineLoop.Safe(callback.Invoke);
            }
        }
    }

    /// <summary>A tween of one value from a getter to a setter.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>Turns the tween into a From tween: the current value becomes the end, the end value the start, shown at once.</summary>
        internal abstract void SetFrom(bool relative);
    }
}
