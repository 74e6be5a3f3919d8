/*
 * Pops a frame in and out with DOTween scaling and shows one named child of it at a time.
 * Initialize sets the target scale and collapses the frame to zero. Show grows it to that scale
 * and then starts an endless pulse, and Hide shrinks it back to zero.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    /// <summary>
    /// 浮想框=>上一级为点上相机 上面有浮想框和美景组件
    /// </summary>
    public class FantasyFrame : BaseWidgetWithSObject
    {
        private Vector3 _localScale = Vector3.one;
        public Transform FantasyFrameTrans { get; private set; }
        public Transform FantasyPoint { get; private set; }
        private GameObject _target;

        protected override void Initialize()
        {
            base.Initialize();
            // The target is 0.839 on every axis with X negated, giving (-0.839, 0.839, 0.839), so
            // the frame appears mirrored horizontally. Starting at zero scale keeps it invisible
            // until Show.
            _localScale = 0.839f * new Vector3(-1, 1f, 1);
            FantasyFrameTrans.localScale = Vector3.zero;
        }

        public void SetItem(string targetName, bool needInstantiate = false)
        {
            // Every child is hidden first so that only the named one stays visible. transform.Find
            // returns null when no child has that name, and the next line then throws.
            // needInstantiate is never read.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            var target = transform.Find(targetName).gameObject;
            target.SetActive(true);
            _target = target;
        }

        public void Show()
        {
            // DOKill(false) stops tweens without snapping them, so the growth starts from the
            // current scale, whether that is a half-finished shrink or the pulse loop.
            FantasyFrameTrans.DOKill(false);
            FantasyFrameTrans.DOScale(_localScale, 0.3f)
                .SetLink(FantasyFrameTrans.gameObject).OnComplete(() =>
                {
                    // The pulse starts only if the object still exists and is active when the
                    // growth finishes.
                    if (gameObject && gameObject.activeSelf)
                    {
                        Scale();
                    }
                });
        }

        public void Hide()
        {
            // With complete set to true, running tweens jump to their end values before the shrink
            // to zero begins.
            FantasyFrameTrans.DOKill(true);
            FantasyFrameTrans.DOScale(0f, 0.3f)
                .SetLink(FantasyFrameTrans.gameObject);
        }

        public void Scale()
        {
            // A loop count of -1 with Yoyo swings forever between the current scale and 5% larger,
            // for example -0.839 to -0.881 on X. Only DOKill in Show or Hide, or destruction of
            // the linked object, stops it.
            FantasyFrameTrans.DOScale(_localScale * 1.05f, 0.8f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo)
                .SetLink(FantasyFrameTrans.gameObject);
        }

        protected FantasyFrame(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FantasyFrameTrans = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
