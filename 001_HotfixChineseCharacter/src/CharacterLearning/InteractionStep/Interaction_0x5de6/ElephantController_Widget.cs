/*
 * Drives two elephant animators in step. FindOutside locates both elephants in the outer scene and
 * must run before Init, which moves only the right elephant under this widget. PlayAnimState fires
 * a trigger on both animators and returns them to idle 0.4 s later, ignoring new requests until
 * then.
 */
using ILRuntime.Redstone;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class ElephantController_Widget : BaseWidgetWithSObject
    {
        public Animator Anim_R { get; private set; }
        public Animator Anim_L { get; private set; }
        public Transform Elephant_R { get; private set; }
        public Transform Elephant_L { get; private set; }

        protected ElephantController_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        //在大场景接口
        public void FindOutside(Transform outParent)
        {
            Anim_R = BaseView.FindObject("PageItems/汉字新字教学@大象_NOani_0", outParent).GetComponent<Animator>();
            Anim_L = BaseView.FindObject("PageItems/汉字新字教学@大象_NOani_0 (1)", outParent).GetComponent<Animator>();
            Elephant_R = BaseView.FindObject("PageItems/汉字新字教学@大象_NOani_0", outParent).transform;
            Elephant_L = BaseView.FindObject("PageItems/汉字新字教学@大象_NOani_0 (1)", outParent).transform;
        }

        private bool _isReady = true;

        public void Init()
        {
            Elephant_R.SetParent(transform);
        }

        public void PlayAnimState(string stateName)
        {
            // Clearing pending triggers stops a queued hit or idle from firing late.
            Anim_R.ResetTrigger("ToHit");
            Anim_L.ResetTrigger("ToHit");
            Anim_R.ResetTrigger("ToIdle");
            Anim_L.ResetTrigger("ToIdle");
            // _isReady blocks overlapping plays. A call that is ignored still clears the triggers
            // above.
            if (_isReady)
            {
                _isReady = false;
                Anim_R.SetTrigger(stateName);
                Anim_L.SetTrigger(stateName);
                // After 0.4 s both animators go back to idle and accept the next trigger.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Anim_R.SetTrigger("ToIdle");
                    Anim_L.SetTrigger("ToIdle");
                    _isReady = true;
                }, 0.4f);
            }
        }

        public void StopAnim()
        {
            // Zero speed freezes both animators in their current pose, and nothing in this class
            // sets the speed back.
            Anim_L.speed = 0;
            Anim_R.speed = 0;
        }
    }
}
