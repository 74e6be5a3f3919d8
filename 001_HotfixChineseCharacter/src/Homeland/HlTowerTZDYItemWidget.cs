/*
 * Shows a text answer option for a question and swaps its card background by answer state. Each
 * override calls the base behaviour first, then updates only the option text or the background.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerTZDYItemWidget : HlTowerQuestionOptionBaseWidget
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
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-对.png").Result;
                    break;
                case HlTowerAnswerState.答错:
                // Any state other than 默认 and 答对, 答错 included, falls through to the wrong-answer
                // card.
                default:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-错.png").Result;
                    break;
            }
        }

        public override void ForceHide()
        {
            base.ForceHide();
            // SetLink ties the fade to the text's GameObject, so DOTween kills the tween if that
            // object is destroyed first.
            _showText.DOFade(0f, _colorHideDuration).SetLink(_showText.gameObject);
        }

        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            // A zero duration sets the alpha at once; TakePhotoHide below does the same with alpha
            // 0.
            _showText.DOFade(1f, 0f).SetLink(_showText.gameObject);
        }

        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            _showText.DOFade(0f, 0f).SetLink(_showText.gameObject);
        }

        protected HlTowerTZDYItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The text must sit on the first child of this widget's transform.
            _showText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
    }
}
