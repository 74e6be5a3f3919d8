/*
 * Wraps a scene character's transform so a round driver can move it, turn it, fire its Animator
 * triggers and play its sound and voice clips. The Animator is looked up in InitFinder, so DoIdle
 * and DoHappy need that to have run first.
 */
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter.OldWordReview;
using XPI;
using Babybus.Evo.InformationSave;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class JS_DiDaWidget : BaseWidget
    {
        private Animator _animator;

        public void PlayJumpSound()
        {
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg");
        }

        public void DoMoveRight()
        {
            // Moves the character over 0.3 s to local X 0.45. SetLink ties the tween to this
            // GameObject so it ends when the object is destroyed.
            transform.DOLocalMoveX(0.45f, 0.3f).SetLink(gameObject);
        }

        /// <returns> 返回说话时长</returns>
        public float DoTalk()
        {
            // Returns the played clip's Length so a caller can wait that long before its next
            // step.
            return Audio.Voice.Play("oldwordreviewjumpsandpit.seg/audio/voice/vfx10001.ogg").Length;
        }

        public void DoIdle()
        {
            _animator.SetTrigger("Idle");
        }

        public void DoHappy()
        {
            _animator.SetTrigger("Happy");
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01057.ogg");
        }

        public void LookCamera()
        {
            transform.DOLocalRotate(new Vector3(-40, 180, 0), 1f).SetLink(gameObject);
        }

        protected JS_DiDaWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            _animator = FindObject("太一_NOani_0", transform).GetComponent<Animator>();
        }
    }
}
