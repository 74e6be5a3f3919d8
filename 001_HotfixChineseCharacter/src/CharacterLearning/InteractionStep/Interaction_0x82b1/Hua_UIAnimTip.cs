/*
 * Shows a looping swipe hint. While enabled, an arrow slides down from y 140 to y -20 over 2 s,
 * revealing the dots it passes one by one, and then restarts. Disabling stops the tween and resets
 * the arrow and dots. The enable and disable events are hooked in Initialize, so the loop runs
 * only while the object is active.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class Hua_UIAnimTip : BaseWidgetWithSObject
    {
        public RectTransform ArrowUITF { get; private set; }
        public Transform DotsParentTF { get; private set; }
        private List<Image> _dotImages = new List<Image>();
        protected override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < DotsParentTF.childCount; i++)
            {
                _dotImages.Add(DotsParentTF.GetChild(i).GetComponent<Image>());
            }
            ArrowUITF.GetChild(0).gameObject.SetActive(false);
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
            // A running tween is killed first so a restart never leaves two tweens moving the
            // arrow.
            ArrowUITF.DOKill();
            ArrowUITF.anchoredPosition = new Vector2(0, 140);
            for (int i = 0; i < _dotImages.Count; i++)
            {
                _dotImages[i].enabled = false;
            }
            ArrowUITF.DOAnchorPosY(-20, 2).SetLink(ArrowUITF.gameObject).OnUpdate(() =>
            {
                // Dots light in list order, at most one per update, when the arrow's y drops below
                // the current dot's y. With dots at 100, 60 and 20 they light as the arrow passes
                // each, so child order must run top to bottom.
                if (index < _dotImages.Count)
                {
                    if (ArrowUITF.anchoredPosition.y < _dotImages[index].GetComponent<RectTransform>().anchoredPosition.y)
                    {
                        _dotImages[index].enabled = true;
                        index++;
                    }
                }
            }).OnComplete(() =>
            {
                // Restarting from OnComplete makes the hint loop until it is disabled.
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

        #region 创建
        protected Hua_UIAnimTip(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ArrowUITF = BaseView.FindObject("Image (3)/箭头", transform).GetComponent<RectTransform>();
            DotsParentTF = BaseView.FindObject("Image (3)/Dots", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
