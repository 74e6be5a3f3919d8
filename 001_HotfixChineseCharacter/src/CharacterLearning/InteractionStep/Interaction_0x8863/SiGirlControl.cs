/*
 * Controls the girl character: the object is hidden when initialized, pops in on request, switches
 * animation through Animator triggers and hides either by shrinking or by swapping to a disappear
 * effect.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class SiGirlControl : BaseWidgetWithSObject
    {
        public GameObject Girl { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        protected SiGirlControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = gameObject;
            Anim = FindObject("汉字新字教学@新公主1_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }


        protected override void Initialize()
        {
            base.Initialize();
            Girl.SetActive(false);
        }

        public void ShowGirl()
        {
            Girl.SetActive(true);
            // Grows from scale zero to its set scale over half a second with a slight overshoot.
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
            // With no effect set, the girl shrinks to zero over 0.3 seconds but stays active;
            // otherwise she is hidden at once and the effect is shown instead.
            if (null == DisappearEffect)
            {
                Girl.transform.DOScale(0, 0.3f).SetLink(gameObject);
            }
            else
            {
                Girl.SetActive(false);
                DisappearEffect.SetActive(true);
            }
        }


    }
}
