/*
 * Moves a boy character around the scene. He starts at zero scale, grows in on Show, walks to
 * points at a fixed speed with the Walk animation, and turns to face front on PlayIdle. InitFinder
 * finds the Animator, and Initialize uses it to attach a shadow widget. The shadow starts
 * following only after the grow-in ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class BoyPassThroughControl : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }

        public Animator Anim { get; private set; }

        public float walkSpeed = 1.5f;

        public UpdateShadowWidget shadow;

        protected BoyPassThroughControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Uses Anim, so InitFinder must have run first. The shadow follows the first child of
            // the animator's transform.
            shadow = AddWidget<UpdateShadowWidget>(FindObject("影子", Anim.transform).transform);
            shadow.SetFollowTarget(Anim.transform.GetChild(0));
            Boy.localScale = Vector3.zero;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            Anim = FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform).GetComponent<Animator>();
        }

        public void Show()
        {
            Boy.DOScale(1, 0.3f).SetLink(Boy.gameObject).OnComplete(() =>
            {
                shadow.StartFollow();
            });
            gameObject.SetActive(true);
        }

        public void WalkToPos(Vector3 pos, Action callback)
        {
            Anim.SetTrigger("Walk");
            // Faces 270° when the boy is right of the target in world x or level with it, and 90°
            // otherwise.
            Boy.DOLocalRotate(new Vector3(0, Boy.position.x >= pos.x ? 270 : 90, 0), 0.25f).SetLink(Boy.gameObject);
            // The duration is distance divided by walkSpeed, so 3 units at 1.5 takes 2 s. The
            // callback is skipped if the boy was deactivated during the move.
            Boy.DOMove(pos, Vector3.Distance(pos, Boy.position) / walkSpeed, false).SetEase(Ease.Linear).SetLink(Boy.gameObject)
                .OnComplete(() =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        callback?.Invoke();
                    }
                });
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            Boy.DOLocalRotate(new Vector3(0, 180, 0.25f), 0.25f).SetLink(Boy.gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
