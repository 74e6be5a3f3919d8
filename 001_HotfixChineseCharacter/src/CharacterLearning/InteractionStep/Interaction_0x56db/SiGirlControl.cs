/*
 * Controls a character widget: it finds the animator by path, hides the character at
 * initialization, pops it in with a scale tween, and switches between idle and talk through
 * animator triggers. Hiding takes one of two paths, depending on whether a disappear effect object
 * is set.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db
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
            // Girl is this widget's own GameObject, so activating or deactivating it affects the
            // whole widget.
            Girl = gameObject;
            Anim = BaseView.FindObject("汉字新字教学@新男孩3_黄衣_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void ShowGirl()
        {
            Girl.SetActive(true);
            // From() tweens the scale from 0 up to the current scale in 0.5s with an overshoot.
            // SetLink ties the tween to Girl, so the tween is killed if Girl is destroyed.
            Girl.transform.DOScale(0,0.5f).From().SetEase(Ease.OutBack).SetLink(Girl);
        }

        public void PlayIdle()
        {
            // These are triggers, so each call queues one transition.
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void HideGirl()
        {
            // Without an effect, the character only shrinks to zero over 0.3s and stays active.
            // With one, it is switched off at once and the effect is shown in its place.
            if (null == DisappearEffect)
            {
                Girl.transform.DOScale(0,0.3f).SetLink(Girl);
                return;
            }
            Girl.SetActive(false);
            DisappearEffect.SetActive(true);
        }
    }
}
