/*
 * Option card that shows a single text and swaps its background sprite by answer state. InitData
 * fills the text after the base setup. SetAnswerState picks the default, right or wrong card
 * sprite. ForceHide, TakePhotoShow and TakePhotoHide fade the text alongside whatever the base
 * class does to the rest of the card.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerTYBZItemWidget : HlTowerQuestionOptionBaseWidget {
        private TMP_Text _showText;
        
        public override void InitData(string optionWord, HlTowerQuestionType type, Action onInteractiveCallback, Action onContinueCallback) {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);
            _showText.text = optionWord;
        }
        
        /// <summary>
        /// Every state other than 默认 and 答对 falls to the wrong-answer sprite.
        /// </summary>
        public override void SetAnswerState(HlTowerAnswerState answerState) {
            base.SetAnswerState(answerState);
            switch (answerState) {
                case HlTowerAnswerState.默认:
                    // The sprite is taken from the load's Result straight away rather than
                    // awaited.
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-对.png").Result;
                    break;
                default:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-错.png").Result;
                    break;
            }
        }
        
        public override void ForceHide() {
            base.ForceHide();
            // SetLink ties the tween to the text's GameObject, so DOTween kills the fade if that
            // object is destroyed mid-fade.
            _showText.DOFade(0f, _colorHideDuration).SetLink(_showText.gameObject);
        }
        
        public override void TakePhotoShow() {
            base.TakePhotoShow();
            // A duration of 0 applies full alpha at once, so the text is visible for the photo
            // without a visible fade.
            _showText.DOFade(1f, 0f).SetLink(_showText.gameObject);
        }
        public override void TakePhotoHide() {
            base.TakePhotoHide();
            _showText.DOFade(0f, 0f).SetLink(_showText.gameObject);
        }

        #region 通用
        protected HlTowerTYBZItemWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            // Assumes the first child carries the TMP_Text, and the sibling order must keep that.
            _showText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
        #endregion
    }
}
