/*
 * Shows a text answer option and picks its card background from the answer state. Each override
 * runs the base behaviour first, then adjusts only _showText or _itemBgImage.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerZCItemWidget : HlTowerQuestionOptionBaseWidget
    {
        private TMP_Text _showText;

        public override void InitData(string optionWord, HlTowerQuestionType type, System.Action onInteractiveCallback,
            System.Action onContinueCallback)
        {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);
            _showText.text = optionWord;
        }

        public override void SetAnswerState(HlTowerAnswerState answerState)
        {
            base.SetAnswerState(answerState);
            switch (answerState)
            {
                case HlTowerAnswerState.默认:
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-对.png").Result;
                    break;
                case HlTowerAnswerState.答错:
                // 答错 and any unlisted state both get the wrong-answer card.
                default:
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-错.png").Result;
                    break;
            }
        }

        public override void ForceHide()
        {
            base.ForceHide();
            // Fades the text over _colorHideDuration. SetLink lets DOTween kill the tween when the
            // text's GameObject is destroyed.
            _showText.DOFade(0f, _colorHideDuration).SetLink(_showText.gameObject);
        }

        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            // A zero duration makes the text fully visible at once for the photo.
            _showText.DOFade(1f, 0f).SetLink(_showText.gameObject);
        }

        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            // A zero duration hides the text at once.
            _showText.DOFade(0f, 0f).SetLink(_showText.gameObject);
        }

        protected HlTowerZCItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Needs a TMP_Text on the first child of this transform, or _showText is null.
            _showText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
    }
}
