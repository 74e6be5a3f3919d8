/*
 * Builds a fill-in-the-sentence bar. The title is a word's first sentence with its first term cut
 * out and that term's pinyin placed in the gap, and the options are term strings. InitBarData must
 * run before ShowBar. ShowBar calls base.ShowBar, then SetTitle, then deals the shuffled options.
 * On a right answer, the full sentence replaces the gapped title.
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
    /// 选词填句
    /// </summary>
    public class HlAttackXCTJBarWidget : HlAttackQuestionBarBaseWidget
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
            
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.选词填句);
            
            //题目
            _titleText = BaseView.FindObject("题目/Text (TMP)", transform).GetComponent<TMP_Text>();
            _titleText.alpha = 0;
            
            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackXCTJOptionWidget>(BaseView.FindObject($"Container/选项{i + 1}", transform).transform);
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
            XPI.Log.Info("选词填句 抽取对象：" + word.Terms[_termsIndex] + "--" + word.TermPinyins[_termsIndex]+"--"+ word.Sentences[_termsIndex]);
            base.ShowBar(fadeTime,word);
            
            // SetTitle reads _targetWord rather than the word argument, and it is called only
            // after the base ShowBar.
            SetTitle(fadeTime);
            //选项
            List<string> normalWord = GetNormaTermOptions(_optionCount,word,_termsIndex, true);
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
            // The sentence must contain the term, since an IndexOf result of -1 would make Remove
            // throw. Only the first occurrence is cut.
            int index = title.IndexOf(_targetWord.Terms[_termsIndex]);
            title = title.Remove(index,_targetWord.Terms[_termsIndex].Length);
            
            RectTransform titleRe = BaseView.FindObject("题目",transform).GetComponent<RectTransform>();
            // The width is 80 per remaining character, plus 80 per pinyin width unit, plus 160.
            // For example, sentence 我爱吃苹果 with term 苹果 leaves 我爱吃 (3 characters), and an
            // 8-character pinyin gives 5 units, so 240 + 400 + 160 = 800.
            int titleWidth = title.Length * 80 + GetPinYinLength(_targetWord.TermPinyins[_termsIndex].Length) * 80 + 160;
            titleRe.sizeDelta = new Vector2(titleWidth,titleRe.sizeDelta.y);
            titleRe.anchoredPosition = new Vector2(0,titleRe.anchoredPosition.y);
            
            RectTransform textRe = _titleText.GetComponent<RectTransform>();
            // The text area skips a 234-wide left margin (120 + 114). For an 800-wide title it
            // becomes 566 wide, at x = 283 + 234 = 517.
            textRe.sizeDelta = new Vector2(titleRe.sizeDelta.x - 120 - 114,titleRe.sizeDelta.y);
            textRe.anchoredPosition = new Vector2(textRe.sizeDelta.x * 0.5f + 120 + 114,textRe.anchoredPosition.y);

            RectTransform imageRe = BaseView.FindObject("喇叭",transform).GetComponent<RectTransform>();
            // The speaker icon sits at minus half the title width plus its own width, for example
            // -400 plus the icon width for an 800-wide title.
            imageRe.anchoredPosition = new Vector2(-0.5f * titleRe.sizeDelta.x + imageRe.sizeDelta.x,imageRe.anchoredPosition.y);
            
            string sentenceMark = _targetWord.SentenceMarks.Length > _termsIndex ? _targetWord.SentenceMarks[_termsIndex] : "。";
            string pinyinStr = $"( <color=#FB9532><font=0>{_targetWord.TermPinyins[_termsIndex]}</font></color> )";
            // The pinyin goes back in at the index where the term was removed, giving 我爱吃( pinyin
            // ) before the mark is appended. The pinyin is wrapped in colour and font-0 rich-text
            // tags.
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
            if (optionBaseWidget.GetShowWord() == _targetWord.Terms[_termsIndex])
            {
                // A right answer shows the whole sentence, without the gap or pinyin, before the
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

        protected HlAttackXCTJBarWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
