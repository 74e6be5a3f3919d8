/*
 * A clickable keyword label. ShowText sets and shows the word. CheckIsShow colours it orange when
 * the text being read contains the word and grey otherwise. A click passes the label's current
 * text to the callback set by SetClickCallback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 绘本朗读关键字
    /// </summary>
    public class ArBookKeyWordItemWidget : ArNormalClickBaseWidget
    {
        private Action<string> _clickCallback;
        private TMP_Text _text;
        /// <summary>
        /// This orange is the same #FB5C1E that the content item uses to colour keywords inside the
        /// read text.
        /// </summary>
        private Color _showColor = new Color(251 / 255f, 92 / 255f, 30 / 255f, 1);
        private Color _normalColor = new Color(126 / 255f, 126 / 255f, 126 / 255f, 1);
        public void SetClickCallback(Action<string> clickCallback)
        {
            _clickCallback = clickCallback;
        }
        public void ShowText(string word)
        {
            Log.Info("更新关键字：" + word);
            _text.text = word;
            gameObject.SetActive(true);
        }
        public void CheckIsShow(string str)//检测当前朗读的字段是否含有关键字
        {
            // Matching uses the label's displayed text, so it compares against the word ShowText
            // last set.
            if (str.Contains(_text.text))
            {
                _text.color = _showColor;
            }
            else
            {
                _text.color = _normalColor;        
            }
        }       
        public void HideText()
        {
            gameObject.SetActive(false);
        }
        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // The callback receives the displayed word, not any separately stored value.
            _clickCallback?.Invoke(_text.text);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            _text = FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }

        protected ArBookKeyWordItemWidget(Transform transform) : base(transform)
        {
           
        }
    }
}
