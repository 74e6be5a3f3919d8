/*
 * Bar for the 听音组词 question. It picks the first two-character term of the target word and shows
 * the pinyin for the target's position in that term. That character is replaced by a blank beside
 * the other one. Options are built as in the 听音辨字 bar, and _readWord and the solved text are the
 * whole term.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 听音组词类型
    /// </summary>
    public class HlQuestionTYZCBarWidget : HlQuestionBarBaseWidget
    {
        /// <summary>
        /// 需要展示的目标词
        /// </summary>
        private string _showWord;
        
        /// <summary>
        /// 初始化操作条
        /// </summary>
        /// <param name="norSprite">方块图</param>
        /// <param name="questionType">问题类型</param>
        /// <param name="word">目标字</param>
        /// <param name="items">选项字列表</param>
        /// <param name="completeQuestionCallback">完成回调</param>
        /// <param name="showTipPic">展示提示图片</param>
        /// <param name="hideTipPic">隐藏提示图片</param>
        public override void InitBar(Sprite norSprite, QuestionType questionType, WordLibrary word, List<string> items,
            Action<string> completeQuestionCallback, Action showTipPic, Action hideTipPic)
        {
            base.InitBar(norSprite, questionType, word, items, completeQuestionCallback, showTipPic, hideTipPic);
            
            // 选取目标问题词
            for (int i = 0; i < _targetWord.Terms.Length; i++)
            {
                // The panel only chooses this type when such a term exists; the first one found is
                // used.
                if (_targetWord.Terms[i].Length == 2)
                {
                    _showWord = _targetWord.Terms[i];
                    break;
                }
            }

            // 获取词的拼音
            string[] pinyins =
                AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_targetWord, _showWord);

            // The target's position in the term picks both the pinyin and the layout. For a term
            // "AB" with target "B", index 1 gives pinyins[1], text "A(    )" and pinyin x 50;
            // target "A" gives "(    )B" and x 6.
            int index = _showWord.IndexOf(_targetWord.WORD);
            
            _barPinYinText.text = pinyins[index];
            
            var rectTransform = _barPinYinText.GetComponent<RectTransform>();

            if (index == 0)
            {
                _barWordText.text = $"(    ){_showWord[1]}";
                // Only x changes so the pinyin sits over the blank; y is kept.
                rectTransform.anchoredPosition = new Vector2(6, rectTransform.anchoredPosition.y);
            }
            else
            {
                _barWordText.text = $"{_showWord[0]}(    )";
                rectTransform.anchoredPosition = new Vector2(50, rectTransform.anchoredPosition.y);
            }
            
            
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlQuestionOptionBaseWidget>(_optionParent.GetChild(i));
                _options[i].InitOption(norSprite, items[i], OnClickOptionCallback);
            }
            // The whole term is read, where the 听音辨字 bar uses the single character.
            _readWord = _showWord;

        }
        
        
        
        protected override void SetBarRightState()
        {
            // Once answered, the blank is replaced by the full term.
            _barWordText.text = _showWord;
        }

        protected HlQuestionTYZCBarWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
