/*
 * Option card that shows a word split across two text fields, one character each. SetShowWord
 * splits the word. SetAnswerState swaps between the word-card sprites for default, right and
 * wrong. ForceHide, TakePhotoShow and TakePhotoHide fade both texts together on top of the base
 * behaviour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerTYXCItemWidget : HlTowerQuestionOptionBaseWidget {
        private TMP_Text _wordText1;
        private TMP_Text _wordText2;
        
        /// <summary>
        /// showWord must have at least two characters, or indexing throws. For example, "AB" puts
        /// "A" in the first field and "B" in the second. Characters after the second are not shown.
        /// </summary>
        public override void SetShowWord(string showWord) {
            base.SetShowWord(showWord);
            _wordText1.text = showWord[0].ToString();
            _wordText2.text = showWord[1].ToString();
        }
        
        /// <summary>
        /// Any state other than 默认 and 答对 shows the wrong-answer card.
        /// </summary>
        public override void SetAnswerState(HlTowerAnswerState answerState) {
            base.SetAnswerState(answerState);
            switch (answerState) {
                case HlTowerAnswerState.默认:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/词选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/词选项卡-正确.png").Result;
                    break;
                default:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/词选项卡-错误.png").Result;
                    break;
            }
        }
        
        public override void ForceHide() {
            base.ForceHide();
            // Both characters fade over the same _colorHideDuration, so the pair disappears
            // together.
            _wordText1.DOFade(0f, _colorHideDuration).SetLink(_wordText1.gameObject);
            _wordText2.DOFade(0f, _colorHideDuration).SetLink(_wordText2.gameObject);
        }
        
        public override void TakePhotoShow() {
            base.TakePhotoShow();
            // Zero duration sets alpha immediately for the photo view.
            _wordText1.DOFade(1f, 0f).SetLink(_wordText1.gameObject);
            _wordText2.DOFade(1f, 0f).SetLink(_wordText2.gameObject);
        }
        public override void TakePhotoHide() {
            base.TakePhotoHide();
            _wordText1.DOFade(0f, 0f).SetLink(_wordText1.gameObject);
            _wordText2.DOFade(0f, 0f).SetLink(_wordText2.gameObject);
        }

        #region 通用
        protected HlTowerTYXCItemWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            // The two texts are found by sibling order: child 0 holds the first character and
            // child 1 the second.
            _wordText1 = transform.GetChild(0).GetComponent<TMP_Text>();
            _wordText2 = transform.GetChild(1).GetComponent<TMP_Text>();
        }
        #endregion

    }
}
