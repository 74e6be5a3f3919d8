/*
 * Base widget that hooks effect callbacks onto the race-driving clips of an Animator.
 * InitEventData scans every clip of the runtime controller by name. The two normal driving clips
 * get normalEffectAction at 0.01, the fast driving clip gets fastEffectAction at 0.70000005, and
 * other clips get no event. _animator keeps the Animator for subclasses.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayAnimationEventBaseWidget : BaseWidget
    {
        protected Animator _animator;

        public virtual void InitEventData(Animator animator, System.Action normalEffectAction,
            System.Action fastEffectAction)
        {
            _animator = animator;
            var animationClipArray = animator.runtimeAnimatorController.animationClips;
            for (var i = 0; i < animationClipArray.Length; i++)
            {
                switch (animationClipArray[i].name)
                {
                    case "龙舟_赛龙舟_行驶":
                    case "绿龙舟_赛龙舟_行驶":
                        animator.AddAnimationEvent(animationClipArray[i].name, 0.01f, normalEffectAction);
                        break;
                    case "龙舟_赛龙舟_快速行驶":
                        animator.AddAnimationEvent(animationClipArray[i].name, 0.70000005f, fastEffectAction);
                        break;
                }
            }
        }
        
        protected HlHolidayAnimationEventBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
