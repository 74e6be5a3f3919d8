/*
 * Animates a trampoline surface with DOTween and switches its Animator. InitFinder locates the
 * animator and the root point by child path, so it must run before Down, Up or PlayIdle. Down
 * presses the root down, and Up bounces it back. PlayIdle kills any tween on the root before
 * re-enabling the animator.
 */
using Animancer;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class TrampolineControl : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        public Transform RootPoint { get; private set; }
        public float downDis = 0.2f;
        public float upDis = 0.35f;

        protected TrampolineControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = (BaseView.FindObject("汉字新字教学@蹦床_NOani_0", transform)).GetComponent<Animator>();


            RootPoint = (BaseView.FindObject("汉字新字教学@蹦床_NOani_0/benchuan_03/benchuan_00", transform)).transform;
        }


        public void Down(float d)
        {
            // The move is relative, so it stacks with other blendable moves. With downDis 0.2, the
            // root drops 0.2 units over d seconds.
            RootPoint.DOBlendableMoveBy(Vector3.up * -downDis, d).SetEase(Ease.InFlash).SetLink(this.gameObject);

        }

        public void Up(float d)
        {
            // With upDis 0.35 and d = 1, the root rises 0.35 over 1 s, falls 0.28 over 0.7 s and
            // rises 0.21 over 0.4 s. A final snap to local Y 0.229 in 0.05 s fixes the end height
            // whatever the relative moves left.
            DOTween.Sequence().SetLink(RootPoint.gameObject)
                                               .Append(RootPoint.DOBlendableMoveBy(Vector3.up * upDis, d).SetEase(Ease.InFlash))
                                               .Append(RootPoint.DOBlendableMoveBy(Vector3.up * -upDis*0.8f, d * 0.7f).SetEase(Ease.Linear))
                                               .Append(RootPoint.DOBlendableMoveBy(Vector3.up * upDis * 0.6f, d * 0.4f).SetEase(Ease.Linear))
                                               .Append(RootPoint.DOLocalMoveY(0.229f, 0.05f).SetEase(Ease.Linear));
        }

        public void PlayIdle()
        {
            RootPoint.DOKill();

            Anim.enabled = true;
            Anim.SetTrigger("Idle");

        }

        public void StopAnim()
        {
            Anim.enabled = false;
        }

        public void PlayStop()
        {
            Anim.enabled = true;
            Anim.SetTrigger("Stop");
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
