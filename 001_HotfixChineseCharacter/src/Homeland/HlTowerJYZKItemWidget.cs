/*
 * Option card showing a single character for the question widgets. InitFinder finds the text
 * child, and InitData writes the option word into it. SetAnswerState swaps the background sprite
 * to match the state. PlayRightProgress either spins the card and launches the attack effect
 * toward a target, or, with a zero target, plays success sounds and marks the card correct.
 * ForceHide sets _isTipsHide, which keeps ShowItem from re-enabling interaction.
 */
using System;
using App;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerJYZKItemWidget : HlTowerQuestionOptionBaseWidget
    {
        /// <summary>
        /// Set only by ForceHide and never cleared in this class, so a force-hidden card stays
        /// non-interactive whenever ShowItem runs later.
        /// </summary>
        private bool _isTipsHide;
        
        private TextMeshProUGUI _showText;

        protected HlTowerJYZKItemWidget(Transform transform) : base(transform)
        {
        }

        public override void InitData(string optionWord, HlTowerQuestionType type, Action onInteractiveCallback, Action onContinueCallback)
        {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);

            // _showText must already be set by InitFinder, or this assignment fails.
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
                // 答错 and any state not listed above share the wrong-answer sprite.
                case HlTowerAnswerState.答错:
                default:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/字选项卡-错.png").Result;
                    break;
            }
        }

        public override void PlayRightProgress(Vector3 targetPos)
        {
            // Moving the card to the last sibling draws it above the other cards while it spins.
            transform.SetAsLastSibling();
            
            // Vector3.zero acts as "no target": no spin or attack effect, only the success sound,
            // voice and the 答对 state.
            if (targetPos != Vector3.zero)
            {
                transform.DOBlendableLocalRotateBy(Vector3.up * 360f, 0.4f).SetLink(gameObject).OnComplete(() =>
                {
                    PlayAttackEffect(targetPos);
                });
            }
            else
            {
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg");
                Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg");

                SetAnswerState(HlTowerAnswerState.答对);
            }
        }

        public override void ShowItem()
        {
            // Scales the card back to _oriLocalScale over 0.2 s; interaction is enabled only after
            // the tween ends and only if the card was not force-hidden.
            transform.DOScale(_oriLocalScale, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                if (!_isTipsHide)
                {
                    SetIsCanInteractive(true);
                }
            });
        }
        
        public override void ForceHide()
        {
            base.ForceHide();

            _isTipsHide = true;
            // A zero-duration fade sets the text alpha to 0 at once, hiding the character along
            // with the base card.
            _showText.DOFade(0f, 0).SetLink(_showText.gameObject);
        }
        
        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            // The text alpha follows TakePhotoShow and TakePhotoHide instantly, both in the same
            // frame as the call.
            _showText.DOFade(1f, 0).SetLink(_showText.gameObject);
        }
        
        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            _showText.DOFade(0f, 0).SetLink(_showText.gameObject);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _showText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        }
    }
}
