/*
 * Runs a fill-in-the-term question. ShowBar picks one of the target word's terms and fills the
 * options; SetTitle then writes that term with the target character replaced by its coloured
 * pinyin in parentheses. A right answer shows the full term in the title. ReadWord drops the
 * cached clip for direct reads, so the base ReadWord gets no clip from an earlier read.
 */
using System;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYTCBarWidget : HlAttackQuestionBarBaseWidget
    {
        private TMP_Text        _titleText;
        public override void InitBarData()
        {
            base.InitBarData();
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音填词);
            _titleText   = BaseView.FindObject("题目/Text (TMP)", this.transform).GetComponent<TMP_Text>();
            _titleText.alpha = 0;
            _options     = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackTYTCOptionWidget>(BaseView.FindObject(string.Format("Container/选项{0}", i + 1), this.transform).transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }
        
        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            // With two or more terms, one of the first two is picked at random; with one term,
            // index 0 is used. A word with no terms would fail the Terms[_termsIndex] lookup
            // below.
            if (word.Terms.Length >= 2)
            {
                // _termsIndex is set here and is later used by SetTitle and AnswerCallback to
                // index Terms.
                _termsIndex = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1;
            }
            else
            {
                _termsIndex = 0;
            }
            Log.Info("听音填词 抽取对象：" + word.Terms[_termsIndex] + "--" + word.TermPinyins[_termsIndex]);
            
            base.ShowBar(fadeTime, word);
            SetTitle(fadeTime);

            var optionWords = GetNormalWordOptions(_optionCount, word);
            optionWords.OutOfOrder();
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime, optionWords[i]);
            }
        }

        private void SetTitle(float fadeTime)
        {
            var   term       = _targetWord.Terms[_termsIndex];
            int   index      = 0;
            // Finds the first position whose single character equals WORD. If none matches, index
            // stays 0 and the first character's pinyin is shown.
            for (int i = 0; i < term.Length; i++)
            {
                if (term[i].ToString() == _targetWord.WORD)
                {
                    Log.Info($"当前词组 目标字位置：{i}");
                    index = i;
                    break;
                }
            }

            // tempTermPinyin is indexed by character position, so it must hold one pinyin per
            // character of the term.
            var tempTermPinyin = AppCore.Facade.GetProxy<TableDataProxy>().GetTermPinyins(_targetWord, _targetWord.Terms[_termsIndex]);
            switch (term.Length)
            {
                case 2:
                    if (index == 0)
                    {
                        // For a two-character term with the target first, the text is "(pinyin)"
                        // followed by the second character; the pinyin is coloured and uses font
                        // 0.
                        _titleText.text = $"(<color=#FB9532><font=0>{tempTermPinyin[index]}</font></color>){term[1]}";
                    }
                    else
                    {
                        _titleText.text = $"{term[0]}(<color=#FB9532><font=0>{tempTermPinyin[index]}</font></color>)";
                    }
                    break;
                case 3:
                    if (index == 0)
                    {
                        _titleText.text = $"(<color=#FB9532><font=0>{tempTermPinyin[index]}</font></color>){term[1]}{term[2]}";
                    }
                    else if (index == 1)
                    {
                        _titleText.text = $"{term[0]}(<color=#FB9532><font=0>{tempTermPinyin[index]}</font></color>){term[2]}";
                    }
                    else
                    {
                        _titleText.text = $"{term[0]}{term[1]}(<color=#FB9532><font=0>{tempTermPinyin[index]}</font></color>)";
                    }
                    break;
                // Terms of any length other than 2 or 3 return before the fade, so the title stays
                // at alpha 0 with its old text.
                default:
                    Log.Error("不兼容超过四个字的词 跳出");
                    return;
            }
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);
        }
        
        
        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            _titleText.DOFade(0, fadeTime).SetLink(_titleText.gameObject).OnComplete(()=>
            {
                _titleText.text = "";
            });
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].HideOption(fadeTime);
            }
        }

        protected override void AnswerCallback(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            base.AnswerCallback(optionBaseWidget);
            if (optionBaseWidget.GetShowWord() == _targetWord.WORD)
            {
                // On a right answer the pinyin placeholder is replaced by the whole term.
                _titleText.text = _targetWord.Terms[_termsIndex];
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        protected override void ReadWord(bool isNeedTip = true, float delayTime = 0)
        {
            // A direct read with no tip clears the cached clip before the base ReadWord runs.
            if (!isNeedTip)
            {
                _wordAudioClip = null;
            }
            base.ReadWord(isNeedTip, delayTime);
        }

        protected HlAttackTYTCBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
