/*
 * Acts as one answer button of the question panel. It holds a word, tints its image with the
 * normal, wrong or right color given to InitOption, and passes itself to the panel's callback on
 * click. InitFinder must have found the image and text, and InitOption must run before ShowOption
 * so the colors and callback are set.
 */
using System;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayQuestionOptionWidget : HlNormalClickBaseWidget
    {
        private Color _normal;
        private Color _wrong;
        private Color _right;
        private Action<HlHolidayQuestionOptionWidget> _clickCallback;
        private Image _image;
        private TMP_Text _text;
        
        public void InitOption(Color normal,Color wrong,Color right,Action<HlHolidayQuestionOptionWidget> clickCallback)
        {
            // The button's own click sound is skipped; the panel plays its own right or wrong
            // sound.
            SetIsIgnoreSound(true);
            _normal = normal;
            _wrong = wrong;
            _right = right;
            _clickCallback = clickCallback;
            _image.color = _normal;
        }
        
        public void ShowOption(string word)
        {
            // Resets the tint and re-enables clicking for each new question.
            _image.color = _normal;
            _text.text = word;
            SetIsCanClick(true);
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

        /// <summary>
        /// Compares with the displayed text. It turns the image the right color and returns true
        /// only when the option shows exactly rightWord.
        /// </summary>
        public bool AutoSetRightState(string rightWord)
        {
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
            // The option passes itself so the panel can read its word and tint it.
            _clickCallback?.Invoke(this);
        }



        #region GenerateCode
        protected HlHolidayQuestionOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _image = transform.GetComponent<Image>();
            _text = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }
        #endregion
    }
}
