// Stand-in for the shell's animator helpers: calls back when the animator's current clip passes
// the given time (checked each frame after the animators ran); finds a controller's clip by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Main
{
    public static class AnimatorExtension
    {
        /// <summary>Calls callback each time the clip named clipName passes time seconds while it plays.</summary>
        public static void AddAnimationEvent(this Animator animator, string clipName, float time, Action callback, int layer = -1)
        {
            var hook = animator.GetComponent<AnimationEventHook>();
            if (hook == null)
            {
                hook = animator.gameObject.AddComponent<AnimationEventHook>();
                hook.Animator = animator;
            }
            hook.Events.Add((clipName, time, callback));
        }

        /// <summary>Calls onStart each time the clip named clipName starts.</summary>
        public static void AddAnimationStartEvent(this Animator animator, string clipName, Action onStart) => AddAnimationEvent(animator, clipName, 0f, onStart);

        /// <summary>Calls onEnd each time the clip named clipName reaches its end.</summary>
        public static void AddAnimationEndEvent(this Animator animator, string clipName, Action onEnd) => AddAnimationEvent(animator, clipName, AnimationEventHook.AtEnd, onEnd);

        /// <summary>The clip of that name among the animator's controller's clips, or null.</summary>
        public static AnimationClip GetClip(this Animator animator, string clipName)
        {
            var controller = animator.runtimeAnimatorController;
            if (controller == null)
            {
                return null;
            }
            foreach (var clip in controller.animationClips)
            {
                if (clip != null && clip.name == clipName)
                {
                    return clip;
                }
            }
            return null;
        }
    }

    /// <summary>Watches one animator's current state time and fires the events it passes.</summary>
    public class AnimationEventHook : MonoBehaviour
    {
        /// <summary>An event time that stands for the clip's end, whatever its length.</summary>
        internal const float AtEnd = -1f;

        internal Animator Animator;
        internal readonly List<(string clip, float time, Action callback)> Events = new List<(string, float, Action)>();
        float _previous = -1f;
        float _previousTotal;

        void LateUpdate()
        {
            if (Animator == null || !Animator.isActiveAndEnabled)
            {
                return;
            }
            var state = Animator.GetCurrentAnimatorStateInfo(0);
            var clips = Animator.GetCurrentAnimatorClipInfo(0);
            string clipName = clips.Length > 0 && clips[0].clip != null ? clips[0].clip.name : null;
            float total = state.normalizedTime * state.length;
            if (total < _previousTotal)
            {
                _previous = -1f;
            }
            _previousTotal = total;
            float now = state.length > 0f ? total % state.length : total;
            bool wrapped = now < _previous;
            foreach (var e in Events.ToArray())
            {
                if (e.clip != clipName && !state.IsName(e.clip))
                {
                    continue;
                }
                float time = e.time == AtEnd ? state.length : e.time;
                bool passed = wrapped ? time > _previous || time <= now : time > _previous && time <= now;
                if (passed)
                {
                    e.callback?.Invoke();
                }
            }
            _previous = now;
        }
    }
}
