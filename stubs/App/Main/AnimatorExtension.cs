// Stand-in for the shell's animation-event helper: calls back when the animator's current clip
// passes the given time, checked each frame after the animators ran.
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
    }

    /// <summary>Watches one animator's current state time and fires the events it passes.</summary>
    public class AnimationEventHook : MonoBehaviour
    {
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
                bool passed = wrapped ? e.time > _previous || e.time <= now : e.time > _previous && e.time <= now;
                if (passed)
                {
                    e.callback?.Invoke();
                }
            }
            _previous = now;
        }
    }
}
