/*
 * Moves a carried target on a horse. Show scales the horse up from flat, StartMove rocks, bobs and
 * slides it, and Hide squashes it before snap-hiding and recycling the carried target. The public
 * target field must be set before Hide runs, and isShowing is true only from the end of Show's
 * tween until Hide starts.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using Cysharp.Threading.Tasks;
using App.Main;
using TMPro;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class HorseCarryTargetControl : BaseWidgetWithSObject
    {
        public Transform Horse { get; private set; }
        public Transform TargetParent { get; private set; }
        public bool isShowing;
        /// <summary>
        /// Carried target, assigned from outside; Hide calls HideArrow, Hide(true) and Recycle on
        /// it.
        /// </summary>
        public ShootTargetBase target;

        protected HorseCarryTargetControl(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            Horse.gameObject.SetActive(false);
        }

        public void Show()
        {
            Horse.gameObject.SetActive(true);
            // Starts at zero height and grows to full scale over 0.3.
            Horse.localScale = new Vector3(1, 0, 1);
            Horse.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear).OnComplete(() => { isShowing = true; })
                .SetLink(Horse.gameObject);
        }

        public void StartMove(float moveDis, float duration)
        {
            // Endless rock of -5, +10, -5 about Z, 0.28 per loop, netting zero so each loop starts
            // at the same angle. SetTarget(Horse) lets StopMove's DOKill reach the sequence.
            DOTween.Sequence().SetTarget(Horse).SetLink(gameObject)
                .Append(Horse.DOBlendableLocalRotateBy(Vector3.forward * -5, 0.07f).SetEase(Ease.Linear)
                    .SetLink(Horse.gameObject)).Append(Horse.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.14f)
                    .SetEase(Ease.Linear).SetLink(Horse.gameObject)).Append(
                        Horse.DOBlendableLocalRotateBy(Vector3.forward * -5, 0.07f)
                            .SetEase(Ease.Linear).SetLink(Horse.gameObject)).SetLoops(-1);
            // Endless bob of 0.2 up and back, yoyo every 0.14. Blendable moves add to the slide
            // below rather than overwriting it.
            Horse.DOBlendableLocalMoveBy(Vector3.up * 0.2f, 0.14f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                .SetLink(Horse.gameObject);
            // The only finite tween: once moveDis is covered over duration, Hide runs if the
            // object is still active in the hierarchy.
            Horse.DOBlendableLocalMoveBy(Vector3.right * moveDis, duration).SetEase(Ease.Linear)
                .SetLink(Horse.gameObject)
                .OnComplete(() =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        Hide();
                    }
                });
        }

        public void StopMove()
        {
            // Kills every tween targeting Horse: the rock sequence, the bob and the slide.
            Horse.DOKill();
        }

        public void Hide()
        {
            // Cleared before the squash starts, so isShowing reads false for the whole 0.3.
            isShowing = false;
            target.HideArrow();
            Horse.DOScale(new Vector3(1, 0, 1), 0.3f).SetEase(Ease.Linear).SetLink(Horse.gameObject).OnComplete(() =>
            {
                // The carried target is snap-hidden and recycled only if the horse is still active
                // when the squash ends.
                if (gameObject.activeInHierarchy)
                {
                    target.Hide(true);
                    target.Recycle();
                    gameObject.SetActive(false);
                }
            });
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Horse = transform;
            // Point under the horse, found by name.
            TargetParent = BaseView.FindObject("靶子点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
