/*
 * Attaches animation events to a boat Animator. On the two driving clips (行驶), the normal-stroke
 * callback is added at time 0.01; on the fast-driving clip, the fast-stroke callback is added at
 * 0.70000005. Clips with any other name get no event.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlBoatAnimationEventWidget : HlHolidayAnimationEventBaseWidget
    {
        protected HlBoatAnimationEventWidget(Transform transform) : base(transform)
        {
        }

        public override void InitEventData(Animator animator, System.Action normalEffectAction, System.Action fastEffectAction)
        {
            base.InitEventData(animator, normalEffectAction, fastEffectAction);
            _animator = animator;
            // Clips are matched by exact name from the controller's clip list, so a renamed clip
            // gets no event and no error.
            var clips = animator.runtimeAnimatorController.animationClips;
            for (var i = 0; i < clips.Length; i++)
            {
                switch (clips[i].name)
                {
                    case "绿龙舟_赛龙舟_行驶":
                    case "龙舟_赛龙舟_行驶":
                        _animator.AddAnimationEvent(clips[i].name, 0.01f, normalEffectAction);
                        break;
                    case "龙舟_赛龙舟_快速行驶":
                        _animator.AddAnimationEvent(clips[i].name, 0.70000005f, fastEffectAction);
                        break;
                }
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
