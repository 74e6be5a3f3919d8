/*
 * Animates two Duo_bao models together. InitFinder looks up both models under a shared parent path
 * and caches each one's Animator. Each Play method then fires the same Animator trigger on both
 * models, so the two stay in step. Wait and Shake also start a one-shot sound. The Play methods
 * use the cached animators, so they only work after InitFinder has run.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DuoBaoWidget : BaseWidget
    {
        public GameObject NormalDuoBao { get; private set; }
        public Animator NormalDuoBao_Animator { get; private set; }
        public GameObject NewDuoBao { get; private set; }
        public Animator NewDuoBao_Animator { get; private set; }

       

        public DuoBaoWidget(Transform transform) : base(transform)
        {
        }

        protected DuoBaoWidget(Transform transform, object parent) : base(transform, parent)
        {
        }
  
        /// <summary>
        /// Calls the base finder first, then resolves each model by its path and reads the Animator
        /// from that same object.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            NormalDuoBao = FindObject("多宝/汉字@新多宝_日常服_NOani_0");
            NormalDuoBao_Animator = NormalDuoBao.GetComponent<Animator>();
            NewDuoBao = FindObject("多宝/汉字@新多宝_NOani_0");
            NewDuoBao_Animator = NewDuoBao.GetComponent<Animator>();
        }
        /// <summary>
        /// The sound starts before the triggers, and both models get the identical trigger name.
        /// </summary>
        public void PlayWaitAnimation()
        {
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs121.ogg");
            NewDuoBao_Animator.SetTrigger("Wait");
            NormalDuoBao_Animator.SetTrigger("Wait");
        }

        public void PlayEatAnimation()
        {
            NewDuoBao_Animator.SetTrigger("Eat");
            NormalDuoBao_Animator.SetTrigger("Eat");
        }

        public void PlayShakeAnimation()
        {
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs115.ogg");
            NewDuoBao_Animator.SetTrigger("Shake");
            NormalDuoBao_Animator.SetTrigger("Shake");
        }
        public void PlayHappyAnimation()
        {
            NewDuoBao_Animator.SetTrigger("Happy");
            NormalDuoBao_Animator.SetTrigger("Happy");
        }

        public void PlaySpeakAnimation()
        {
            NewDuoBao_Animator.SetTrigger("Speak");
            NormalDuoBao_Animator.SetTrigger("Speak");
        }
    }
}
