/*
 * Option card for a single character in the fill-in-the-blank question. It uses the same
 * character-card sprites as the TYBZ option. InitData puts the option character into its text.
 * SetAnswerState swaps the background among default, right and wrong sprites. ForceHide and the
 * photo show/hide methods fade that text together with the base class's changes. An extra callback
 * can also be stored through SetAnswerRightCallback.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerTYZCItemWidget : HlTowerQuestionOptionBaseWidget {
        private Action _answerRightCallback;
        //题目
        private TMP_Text _wordText;

        public void SetAnswerRightCallback(Action action) {
            // Replaces any callback set earlier; only the latest one is kept.
            _answerRightCallback = action;
        }
        
        
        public override void InitData(string optionWord, HlTowerQuestionType type, Action onInteractiveCallback, Action onContinueCallback) {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);
            _wordText.text = optionWord;
        }
        
        public override void SetAnswerState(HlTowerAnswerState answerState) {
            base.SetAnswerState(answerState);
            // Every state except 默认 and 答对 falls to the wrong-answer sprite.
            switch (answerState) {
                case HlTowerAnswerState.默认:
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
            // SetLink ends the fade if the text's GameObject is destroyed first.
            _wordText.DOFade(0f, _colorHideDuration).SetLink(_wordText.gameObject);
        }
        
        public override void TakePhotoShow() {
            base.TakePhotoShow();
            // Zero-duration fade makes the character fully visible at once for the photo.
            _wordText.DOFade(1f, 0f).SetLink(_wordText.gameObject);
        }
        public override void TakePhotoHide() {
            base.TakePhotoHide();
            _wordText.DOFade(0f, 0f).SetLink(_wordText.gameObject);
        }

        #region 通用
        protected HlTowerTYZCItemWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            // The character text is expected on the first child.
            _wordText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
        #endregion
        
    }
}
