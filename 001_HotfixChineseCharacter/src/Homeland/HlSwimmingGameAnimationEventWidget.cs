/*
 * Hooks a callback onto one animator clip: InitEventData scans the controller's clips and adds
 * normalEffectAction as an animation event at time 0 of the clip named 多宝_游泳比赛_自由泳_dj.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameAnimationEventWidget : HlHolidayAnimationEventBaseWidget
    {
        protected HlSwimmingGameAnimationEventWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public override void InitEventData(Animator animator, Action normalEffectAction, Action fastEffectAction)
        {
            base.InitEventData(animator, normalEffectAction, fastEffectAction);
            _animator = animator;
            // Clips are matched by name: with no match nothing is registered, and each clip with
            // that name gets its own event.
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == "多宝_游泳比赛_自由泳_dj")
                {
                    App.Main.AnimatorExtension.AddAnimationEvent(_animator, clips[i].name, 0, normalEffectAction, -1);
                }
            }
        }
    }
}
