/*
 * Base answer button: a background Image on the option's own transform plus a TMP text child, with
 * clicks forwarded to the owning bar. InitFinder must find both components before InitOptionData
 * uses them. InitOptionData sets the colours, hides the option, disables clicks and stores the
 * callback. ShowOption sets the word and fades in, and HideOption disables clicks and fades out,
 * clearing the word when its fade completes.
 */
using App.Main;
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackQuestionOptionBaseWidget : HlNormalClickBaseWidget
    {
        protected Color _normalColor;
        protected Color _normalHideColor;
        protected Color _rightColor;
        protected Color _wrongColor;
        protected string _showWord;
        /// <summary>
        /// The bar's AnswerCallback, called with this option on click.
        /// </summary>
        protected Action<HlAttackQuestionOptionBaseWidget> _clickCallback;

        protected TMP_Text _text;
        protected Image _itemBgImage;
        public virtual void InitOptionData(Action<HlAttackQuestionOptionBaseWidget> clickCallback)
        {
            // The normal and hidden colours share the same RGB values and differ only in alpha, so
            // ShowOption's alpha fade from 0 to 1 ends on the normal colour.
            _normalColor = new Color(100f / 255f, 151f / 255f, 1f, 1f);
            _normalHideColor = new Color(100f / 255f, 151f / 255f, 1f, 0f);
            _rightColor = new Color(132f / 255f, 210f / 255f, 93f / 255f, 1f);
            _wrongColor = new Color(252f / 255f, 134f / 255f, 134f / 255f, 1f);
            _text.alpha = 0;
            _itemBgImage.color = _normalHideColor;
            _clickCallback = clickCallback;
            // Clicks stay off after init; nothing in this class turns them back on.
            SetIsCanClick(false);
            gameObject.SetActive(true);
        }
        public virtual void ShowOption(float fadeTime, string showWord)
        {
            // Resets any earlier right or wrong tint to the hidden normal colour before fading in.
            _itemBgImage.color = _normalHideColor;
            _showWord = showWord;
            _text.text = _showWord;
            _itemBgImage.DOFade(1f, fadeTime).SetLink(_itemBgImage.gameObject);
            _text.DOFade(1f, fadeTime).SetLink(_text.gameObject);
        }
        public virtual void HideOption(float fadeTime)
        {
            SetIsCanClick(false);
            _itemBgImage.DOFade(0f, fadeTime).SetLink(_itemBgImage.gameObject);
            _text.DOFade(0f, fadeTime).SetLink(_text.gameObject).OnComplete(()=> {
                _showWord = "";
                _text.text = "";
            });
        }
        /// <summary>
        /// Unlike SetWrongState, this leaves the click state unchanged.
        /// </summary>
        public virtual void SetRightState()
        {
            _itemBgImage.color = _rightColor;
        }
        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // Passes itself so the bar can read GetShowWord.
            _clickCallback?.Invoke(this);
        }
        public virtual void SetWrongState()
        {
            SetIsCanClick(false);
            _itemBgImage.color = _wrongColor;
        }
        public string GetShowWord()
        {
            // Null before the first ShowOption, and empty once a hide fade has completed.
            return _showWord;
        }

        protected HlAttackQuestionOptionBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _text = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
            // The background is the Image on the option root itself, not on a child.
            _itemBgImage = transform.GetComponent<Image>();
        }
    }
}
