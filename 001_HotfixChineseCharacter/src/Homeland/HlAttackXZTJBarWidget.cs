/*
 * Builds a fill-in-the-character bar. The title is a word's first sentence with the first
 * occurrence of its character removed and that character's pinyin placed in the gap, and the
 * options come from GetNormalWordOptions. InitBarData must run before ShowBar. ShowBar calls
 * base.ShowBar, then SetTitle, then deals the shuffled options. AnswerCallback compares the pick
 * with WORD and, on success, shows the full sentence.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 选字填句
    /// </summary>
    public class HlAttackXZTJBarWidget : HlAttackQuestionBarBaseWidget
    {
        /// <summary>
        /// 标题
        /// </summary>
        private TMP_Text _titleText;

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void InitBarData ()
        {
            base.InitBarData();
            
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.选字填句);
            
            //题目
            _titleText = BaseView.FindObject("题目/Text (TMP)", transform).GetComponent<TMP_Text>();
            _titleText.alpha = 0;
            
            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackXZTJOptionWidget>(BaseView.FindObject($"Container/选项{i + 1}", transform).transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }

        /// <summary>
        /// 显示选项栏
        /// </summary>
        /// <param name="fadeTime"></param>
        /// <param name="word"></param>
        public override void ShowBar (float fadeTime,WordLibrary word)
        {
            //固定抽取第一个词句
            _termsIndex = 0;
            XPI.Log.Info("选字填句 抽取对象：" + word.WORD + "--" + word.Sentences[_termsIndex]);
            base.ShowBar(fadeTime,word);
            
            // SetTitle reads _targetWord, not the word argument, and it runs only after the base
            // ShowBar.
            SetTitle(fadeTime);
            //选项
            List<string> normalWord = GetNormalWordOptions(_optionCount, word, true);
            normalWord.OutOfOrder();
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime,normalWord[i]);
            }
        }

        /// <summary>
        /// 设置题目
        /// </summary>
        private void SetTitle (float fadeTime)
        {
            string title = _targetWord.Sentences[_termsIndex];
            int index = title.IndexOf(_targetWord.WORD);
            // Exactly one character is cut at the first match, so WORD is treated as a single
            // character. The sentence must contain it, since a -1 index from IndexOf would make
            // Remove throw.
            title = title.Remove(index,1);
            
            RectTransform titleRe = BaseView.FindObject("题目",transform).GetComponent<RectTransform>();
            // For example, sentence 大家好 with WORD 家 leaves 大好 (2 characters), and a 3-character
            // pinyin gives 2 units, so 160 + 160 + 160 = 480.
            int titleWidth = title.Length * 80 + GetPinYinLength(_targetWord.Pinyin.Length) * 80 + 160;
            titleRe.sizeDelta = new Vector2(titleWidth,titleRe.sizeDelta.y);
            titleRe.anchoredPosition = new Vector2(0,titleRe.anchoredPosition.y);
            
            RectTransform textRe = _titleText.GetComponent<RectTransform>();
            // With the 234-wide left margin (120 + 114), a 480-wide title gives a 246-wide text
            // area centred at x = 123 + 234 = 357.
            textRe.sizeDelta = new Vector2(titleRe.sizeDelta.x - 120 - 114,titleRe.sizeDelta.y);
            textRe.anchoredPosition = new Vector2(textRe.sizeDelta.x * 0.5f + 120 + 114,textRe.anchoredPosition.y);

            RectTransform imageRe = BaseView.FindObject("喇叭",transform).GetComponent<RectTransform>();
            // For a 480-wide title, the speaker sits at -240 plus its own width.
            imageRe.anchoredPosition = new Vector2(-0.5f * titleRe.sizeDelta.x + imageRe.sizeDelta.x,imageRe.anchoredPosition.y);
            
            // Falls back to 。 when SentenceMarks has no entry for this index.
            string sentenceMark = _targetWord.SentenceMarks.Length > _termsIndex ? _targetWord.SentenceMarks[_termsIndex] : "。";
            string pinyinStr = $"( <color=#FB9532><font=0>{_targetWord.Pinyin}</font></color> )";
            // Inserting at the removed index yields 大( pinyin )好, and the mark is appended after
            // it. The pinyin is wrapped in colour and font-0 rich-text tags.
            title = title.Insert(index, pinyinStr);
            title += sentenceMark;
            
            _titleText.text = title;
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);
        }

        /// <summary>
        /// Maps a pinyin character count to width units: up to 3 gives 2, 4–5 gives 3, 6–10 gives
        /// 5, and anything longer gives 6.
        /// </summary>
        private int GetPinYinLength(int count)
        {
            if (count <= 3)
                return 2;
            else if (count <= 5)
                return 3;
            else if (count <= 10)
                return 5;
            else
                return 6;
        }

        /// <summary>
        /// 隐藏选项栏
        /// </summary>
        /// <param name="fadeTime"></param>
        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            // The text is cleared only when the fade-out finishes, so the old title stays visible
            // while it fades.
            _titleText.DOFade(0, fadeTime).SetLink(_titleText.gameObject).OnComplete(() =>
            {
                _titleText.text = "";
            });
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].HideOption(fadeTime);
            }
        }

        protected override void AnswerCallback (HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            base.AnswerCallback(optionBaseWidget);
            
            //判断是否回答正确
            if (optionBaseWidget.GetShowWord() == _targetWord.WORD)
            {
                // A right answer replaces the gapped title with the whole sentence before the
                // right-answer progress plays.
                _titleText.text = _targetWord.Sentences[_termsIndex];
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        #region Construction

        protected HlAttackXZTJBarWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
