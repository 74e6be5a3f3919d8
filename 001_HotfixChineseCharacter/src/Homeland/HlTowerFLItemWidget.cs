/*
 * Shows one option word as text on a card and swaps the card's background sprite to match the
 * answer state. Every fade the base class applies to the background is mirrored on the text, so
 * word and card appear and vanish together. InitFinder must run before InitData, because InitData
 * writes to the text component that InitFinder looks up.
 */
using Coro = ILRuntime.Redstone.Coro;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerFLItemWidget : HlTowerQuestionOptionBaseWidget
    {
        private TMP_Text _showText;

        public override void InitData(string optionWord, HlTowerQuestionType type, Action onInteractiveCallback, Action onContinueCallback)
        {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);
            // _showText is set in InitFinder, so calling InitData before InitFinder throws here.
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
                // Any state other than 默认 and 答对, including unknown values, falls through to the
                // 答错 sprite.
                case HlTowerAnswerState.答错:
                default:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-错.png").Result;
                    break;
            }
        }

        public override void ForceHide()
        {
            base.ForceHide();
            // The text uses the same _colorHideDuration as the background fade in base.ForceHide,
            // so both reach zero alpha at the same time.
            _showText.DOFade(0, _colorHideDuration).SetLink(_showText.gameObject);
        }
        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            // A zero duration makes the fade instant, so the text is fully visible as soon as the
            // call returns.
            _showText.DOFade(1, 0f).SetLink(_showText.gameObject);
        }

        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            _showText.DOFade(0, 0f).SetLink(_showText.gameObject);
        }

        protected HlTowerFLItemWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Expects a TMP_Text on the first child. Without one, _showText is null and later text
            // writes fail.
            _showText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
    }
}
