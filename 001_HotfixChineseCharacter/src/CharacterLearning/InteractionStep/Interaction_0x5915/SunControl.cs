/*
 * Wraps the sun object. Sun is the widget's own transform, which Show and MoveToPos tween, and
 * SunAnim is a child animator driven by Idle and Talk triggers. Hide switches off only that child.
 * Both tweens are linked to the sun object, so DOTween kills them if the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class SunControl:BaseWidgetWithSObject
    {
        public Transform  Sun { get; private set; }
        public Animator   SunAnim { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }

        protected SunControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sun    = transform;
            SunAnim  = BaseView.FindObject("日_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }
        
        public void Hide()
        {
            SunAnim.gameObject.SetActive(false);
        }

        public void Show()
        {
            // Scales to 1 over 0.5 s with OutBack, so it overshoots slightly before settling.
            Sun.DOScale(1f,0.5f).SetLink(Sun.gameObject).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// d is the duration in seconds. Callers wait the same time, for example 0.55 s in
        /// GetStart, before relying on the new position.
        /// </summary>
        public void MoveToPos(Vector3 pos,float d)
        {
            Sun.DOMove(pos,d).SetLink(Sun.gameObject);
        }

        public void PlayIdle()
        {
            SunAnim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            SunAnim.SetTrigger("Talk");
        }
    }
}
