/*
 * Shows the pinyin of one of a word's terms as the title, offers term strings as options, and
 * judges the pick. InitBarData must run first: it hides the title and builds the option widgets,
 * each wired to AnswerCallback. ShowBar sets _termsIndex, and AnswerCallback later reads that same
 * index to find the correct term.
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
    /// 听音选词
    /// </summary>
    public class HlAttackTYXCBarWidget : HlAttackQuestionBarBaseWidget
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
            
            // The option array below is sized from _optionCount, so this call has to come before
            // it.
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音选词);
            
            //题目
            _titleText = BaseView.FindObject("题目/Text (TMP)", transform).GetComponent<TMP_Text>();
            // The title starts invisible, and ShowBar fades it up to full alpha.
            _titleText.alpha = 0;
            
            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackTYXCOptionWidget>(BaseView.FindObject($"Container/选项{i + 1}", transform).transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }

        /// <summary>
        /// 显示选项栏
        /// </summary>
        /// <param name="fadeTime"></param>
        /// <param name="word"></param>
        public override void ShowBar (float fadeTime, WordLibrary word)
        {
            //随机两个词语中的一个来作为抽取对象
            if (word.Terms.Length >= 2)
            {
                // Random.Range with int bounds excludes the maximum, so this yields 0 or 1. Only
                // the first two terms can be chosen, even when more exist.
                _termsIndex = Random.Range(0, 2) == 0 ? 0 : 1;
            }
            else
            {
                _termsIndex = 0;
            }
            XPI.Log.Info("听音选词 抽取对象：" + word.Terms[_termsIndex] + "--" + word.TermPinyins[_termsIndex]);
            base.ShowBar(fadeTime, word);
            
            _titleText.text = word.TermPinyins[_termsIndex];
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);

            List<string> normaTerm = GetNormaTermOptions(_optionCount, word, _termsIndex, true);
            normaTerm.OutOfOrder();
            for (int i = 0; i < _options.Length; i++)
            {
                // normaTerm is indexed once per option slot, so it needs at least _options.Length
                // entries.
                _options[i].ShowOption(fadeTime, normaTerm[i]);
            }
        }

        /// <summary>
        /// 隐藏选项栏
        /// </summary>
        /// <param name="fadeTime"></param>
        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            // The text is cleared only after the fade-out completes, so the old title stays
            // visible while it fades. SetLink ties the tween to the title object's lifetime.
            _titleText.DOFade(0, fadeTime).SetLink(_titleText.gameObject).OnComplete(() =>
            {
                _titleText.text = "";
            });
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].HideOption(fadeTime);
            }
        }

        /// <summary>
        /// The answer is right only when the option's shown string equals the term at the index
        /// ShowBar chose.
        /// </summary>
        protected override void AnswerCallback(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            base.AnswerCallback(optionBaseWidget);
            //判断是否回答正确
            if (optionBaseWidget.GetShowWord() == _targetWord.Terms[_termsIndex])
            {
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        #region Construction

        protected HlAttackTYXCBarWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
