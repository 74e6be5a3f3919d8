/*
 * Controls a character widget whose own gameObject is Girl. Girl starts hidden, pops in to scale
 * 1.5 with an overshoot over 0.5 s, and switches between Talk and Idle triggers. It hides either
 * by a 0.3 s scale-down or by swapping in DisappearEffect.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    public class SiGirlControl : BaseWidgetWithSObject
    {
        public GameObject Girl { get; private set;}
        public Animator Anim { get; private set; }
        public GameObject DisappearEffect { get; private set; }

        /// <summary>
        /// Uses Girl, so InitFinder must have assigned it before this runs.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Girl.SetActive(false);
        }

        public void ShowGirl()
        {
            Girl.SetActive(true); 
            Girl.transform.DOScale(1.5f, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void HideGirl()
        {
            // Without DisappearEffect the girl shrinks to 0 but stays active; with it, she is
            // deactivated at once and the effect is shown.
            if (null == DisappearEffect)
            {
                Girl.transform.DOScale(0,0.3f).SetLink(gameObject);
                return;
            }
            Girl.SetActive(false);
            DisappearEffect.SetActive(true);
        }

        protected SiGirlControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = gameObject;
            Anim = FindObject("汉字新字教学@新公主6_NOani_0",transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
