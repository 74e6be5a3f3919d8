/*
 * Represents one answer button: it shows a candidate word and tints its image with the normal,
 * wrong or right color given in InitOption. A click is forwarded to the owner callback together
 * with this widget, and the owner decides the result and calls SetAnswerState or HideOption.
 * ShowOption restores the normal look and scale that a previous HideOption shrank away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefenceQuestionOptionWidget : HlNormalClickBaseWidget
    {
        private Image _image;
        private TMPro.TMP_Text _text;
        private Color _normal;
        private Color _wrong;
        private Color _right;
        /// <summary>
        /// Receives the clicked option so the owner can read its word and set its color.
        /// </summary>
        private System.Action<HlLandDefenceQuestionOptionWidget> _clickCallback;

        public void InitOption(Color normal, Color wrong, Color right, System.Action<HlLandDefenceQuestionOptionWidget> clickCallback)
        {
            SetIsIgnoreSound(true);
            _normal = normal;
            _wrong = wrong;
            _right = right;
            _clickCallback = clickCallback;
            _image.color = _normal;
        }

        public void ShowOption(string word)
        {
            _image.color = _normal;
            _text.text = word;
            // Stops a shrink tween left from HideOption before restoring full scale; otherwise the
            // tween would keep shrinking the reused option.
            transform.DOKill();
            transform.localScale = Vector3.one;
            SetIsCanClick(true);
        }

        public void HideOption()
        {
            // Clicks are disabled before the shrink starts, so a hiding option cannot be answered
            // again.
            SetIsCanClick(false);
            transform.DOKill();
            // Scales to zero over 0.125 seconds; SetLink ties the tween to this gameObject's
            // lifetime.
            transform.DOScale(0f, 0.125f).SetLink(gameObject);
        }

        public void SetAnswerState(bool isSuccess)
        {
            if (isSuccess)
            {
                _image.color = _right;
            }
            else
            {
                _image.color = _wrong;
            }
        }

        public bool AutoSetRightState(string rightWord)
        {
            // Compares against the displayed text, so it finds the right option wherever the
            // shuffle placed it.
            if (rightWord == _text.text)
            {
                _image.color = _right;
                return true;
            }

            return false;
        }

        public string GetCurrentWord()
        {
            return _text.text;
        }

        public Sprite GetCurrentImageSprite()
        {
            return _image.sprite;
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // The base click handling runs first, then the owner is notified.
            _clickCallback?.Invoke(this);
        }

        protected HlLandDefenceQuestionOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _image = transform.GetComponent<Image>();
            _text = FindObject("Text (TMP)", transform).GetComponent<TMPro.TMP_Text>();
        }
    }
}
