/*
 * Wraps the dancer's Animator. Every animation goes through PlayAnimState as a trigger. "Pose" is
 * throttled by a 1.5 s busy flag, and the caller learns through the callback whether that pose was
 * allowed. Finish triggers the happy state with a sound, Hide shrinks the dancer away, and
 * OnDispose cancels any pending timer that would clear the flag.
 */
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class DaughterController_035 : BaseWidgetWithSObject
    {
        public Animator Anim
        {
            get;
            private set;
        }

        private ITimeHandler _invoke;

        /// <summary>
        /// Starts true so that the first Pose request is accepted.
        /// </summary>
        private bool _isAnimOver = true;

        public void Init()
        {
            PlayAnimState("Run",null);
        }

        //播放动画
        public void PlayAnimState(string animState,System.Action<bool> callBack)
        {
            // The callback receives the flag before this call changes it. For "Pose", true means
            // the trigger below will fire; false means one is still within its 1.5 s and this
            // request is dropped.
            callBack?.Invoke(_isAnimOver);
            if (string.Equals(animState, "Pose"))
            {
                if(!_isAnimOver)return;
                Anim.SetTrigger(animState);
                _isAnimOver = false;
                // The flag is cleared again after 1.5 s, so Pose requests within that window do
                // nothing.
                _invoke = ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
                {
                    _isAnimOver = true;
                });
            }
            else
            {
                Anim.SetTrigger(animState);
            }
        }

        public void Finish()
        {
            PlayAnimState("Happy",null);
            Audio.Sound.Play("z_0x5973.seg/audio/sound/sfxcgxznv12801.ogg");
        }

        public void Hide()
        {
            // Scales to zero over 0.15 s. SetLink ties the tween to this object so it stops if the
            // object is destroyed.
            transform.DOScale(0f, 0.15f).SetEase(Ease.Linear).SetLink(this.gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // A pending timer is cancelled so it cannot run after disposal.
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
        }

        protected DaughterController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.Anim = BaseView.FindObject("汉字新字教学@新公主2_NOani_0",this.transform).GetComponent<Animator>();
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
