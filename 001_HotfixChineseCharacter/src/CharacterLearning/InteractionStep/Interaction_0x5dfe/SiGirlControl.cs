/*
 * Controls a character object. It is hidden at initialisation, pops in with a scale tween,
 * switches between Idle and Talk through animator triggers, and hides either by shrinking or by
 * swapping to a disappear effect. Girl is this widget's own GameObject, and Anim comes from a
 * named child.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public class SiGirlControl : BaseWidgetWithSObject
    {
        public GameObject Girl { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject DisappearEffect { get; private set; }

        protected SiGirlControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            Girl.SetActive(false);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = gameObject;
            Anim = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform)
                .GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void ShowGirl()
        {
            Girl.SetActive(true);
            // From() makes the tween start at scale 0 and grow back to the current scale over 0.5
            // seconds, with an OutBack overshoot.
            Girl.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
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
            // With no DisappearEffect, the girl shrinks to zero over 0.3 seconds but stays active.
            // Otherwise she is deactivated at once and the effect object is shown.
            if (null == DisappearEffect)
                Girl.transform.DOScale(0, 0.3f).SetLink(gameObject);
            else
            {
                Girl.SetActive(false);
                DisappearEffect.SetActive(true);
            }
        }
    }
}
