/*
 * Keeps a trampoline's Animator frozen on its first frame and plays it once on request. Initialize
 * pauses it at time 0 with speed 0. AnimPlay runs it at normal speed for 1.133 s through a
 * coroutine, then freezes it at time 0 again.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class TrampolineController_025 : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        private ILRSCoroutine.CoroutineID _animCor;
        protected TrampolineController_025(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // AnimPause runs before the Animator is enabled, so it is already at speed 0 when it
            // starts updating.
            AnimPause();
            Anim.enabled = true;
        }

        public void AnimPlay()
        {
            _animCor = ChineseCharacterUtility.StartCor(RefSObject, AnimPlayCoroutine());
            ChineseCharacterUtility.Invoke(RefSObject, 0.50f, () =>
            {
            });
        }
        private IEnumerator AnimPlayCoroutine()
        {
            Anim.Play("",0,0f);
            Anim.speed = 1f;
            yield return Coro.Wait(1.133f); 
            AnimPause();
        }
       
        /// <summary>
        /// Jumping to normalized time 0 and then setting speed to 0 holds the first frame without
        /// disabling the Animator, so AnimPlay only has to restore the speed.
        /// </summary>
        public void AnimPause()
        {
            Anim.Play("",0,0f);
            Anim.speed = 0f;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = gameObject.GetComponent<Animator>();
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
