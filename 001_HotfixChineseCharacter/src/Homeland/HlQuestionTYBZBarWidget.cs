/*
 * Bar for the 听音辨字 question: it shows the target's pinyin over an empty bracket, fills each option
 * slot with one of the given words, and sets _readWord to the single target character.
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
    /// 听音辨字类型
    /// </summary>
    public class HlQuestionTYBZBarWidget : HlQuestionBarBaseWidget
    {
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
            // _targetWord and _options are base members, so they are read only after base.InitBar.
            base.InitBar(norSprite, questionType, word, items, completeQuestionCallback, showTipPic, hideTipPic);
            
            _barPinYinText.text = _targetWord.Pinyin;
            _barWordText.text = "（    ）";
            
            for (int i = 0; i < _options.Length; i++)
            {
                // Slot i of _optionParent gets items[i], so items needs at least _options.Length
                // entries and the parent at least that many children.
                _options[i] = AddWidget<HlQuestionOptionBaseWidget>(_optionParent.GetChild(i));
                _options[i].InitOption(norSprite, items[i], OnClickOptionCallback);
            }
            _readWord = _targetWord.WORD;

        }

        protected HlQuestionTYBZBarWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
