/*
 * Drives a looping hint animation on a UI arrow. Each pass resets the arrow to y 140 and hides
 * every dot, then tweens the arrow down to y -20 over two seconds, revealing dots in child order
 * as the arrow drops below each one. Initialize collects the dot images and hooks the GameObject's
 * enable and disable events, so the loop starts when the object is shown and is stopped and reset
 * when it is hidden.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class Hua_UIAnimTip : BaseWidgetWithSObject
    {
        public RectTransform ArrowUITF { get; private set; }
        public Transform DotsParentTF { get; private set; }

        /// <summary>
        /// Filled once in Initialize from DotsParentTF's children, in child order; the dots are
        /// revealed in this same order.
        /// </summary>
        List<Image> _dotImages = new List<Image>();

        protected Hua_UIAnimTip(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ArrowUITF = BaseView.FindObject("Image (3)/箭头", transform).GetComponent<RectTransform>();
            DotsParentTF = BaseView.FindObject("Image (3)/Dots", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < DotsParentTF.childCount; i++)
            {
                _dotImages.Add(DotsParentTF.GetChild(i).GetComponent<Image>());
            }

            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        public void OnEnable()
        {
            MoveAnim();
        }

        public void MoveAnim()
        {
            int index = 0;
            // Killing first keeps a restart from stacking a second tween on the arrow.
            ArrowUITF.DOKill();
            ArrowUITF.anchoredPosition = new Vector2(0, 140);

            var lastY = -20;

            for (int i = 0; i < _dotImages.Count; i++)
            {
                _dotImages[i].enabled = false;
            }

            // SetLink ties the tween to the arrow's GameObject. OnComplete calls MoveAnim again,
            // so passes repeat until OnDisable kills the tween.
            ArrowUITF.DOAnchorPosY(lastY, 2.0f).SetLink(ArrowUITF.gameObject).OnUpdate(() =>
            {
                if (index < _dotImages.Count)
                {
                    // Only the dot at index is tested, and at most one dot is revealed per frame,
                    // so the dots are expected to sit in descending y in child order. A dot at y
                    // 60 appears once the arrow's y falls below 60.
                    if (ArrowUITF.anchoredPosition.y < _dotImages[index].GetComponent<RectTransform>().anchoredPosition.y)
                    {
                        _dotImages[index].enabled = true;
                        index++;
                    }
                }
            }).OnComplete(() =>
            {
                MoveAnim();
            });
        }

        public void OnDisable()
        {
            ArrowUITF.DOKill();
            ArrowUITF.anchoredPosition = new Vector2(0, 140);

            for (int i = 0; i < _dotImages.Count; i++)
            {
                _dotImages[i].enabled = false;
            }
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
