/*
 * One dialogue cell holding a character with its pinyin above it, filled and wiped by the dialogue
 * box's typing coroutine.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class TalkingWordItemWidget : BaseWidget
    {


        private TextMeshProUGUI _wordText;
        private TextMeshProUGUI _pinyinText;
        #region Initialization & Dispose

        protected override void Initialize()
        {
            // Relies on child order: the first child holds the character text, the second the
            // pinyin text.
            _wordText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            _pinyinText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }

        public void Clean()
        {
            _wordText.text = "";
            _pinyinText.text = "";
        }
        public void SetWord(string word, string pinyin)
        {
            _wordText.text = word;
            // Readings of five or more letters, such as zhuāng, use size 23 to fit the cell;
            // shorter ones and the empty string used for punctuation use 28.
            _pinyinText.fontSize = pinyin.Length >=5 ? 23 : 28;
            _pinyinText.text = pinyin;
        }
        #endregion

        #region 默认开始代码

        protected TalkingWordItemWidget(Transform transform) : base(transform)
        {
        }


        #endregion






    }
}
