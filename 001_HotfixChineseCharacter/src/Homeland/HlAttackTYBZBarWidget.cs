/*
 * Runs one multiple-choice question bar. InitBarData finds the title and image and wires each
 * option widget to AnswerCallback; ShowBar shows the target word's pinyin as the title and fills
 * the options; HideBar fades it all out. The image stays inactive while the question is open, and
 * a wrong pick swaps it in for the title. LoadImage fills the image with the target word's texture
 * when one loads.
 */
using System;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYBZBarWidget : HlAttackQuestionBarBaseWidget
    {
        private TMP_Text        _titleText;
        private RawImage        _image;

        public override void InitBarData()
        {
            base.InitBarData();
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音辨字);
            _titleText   = BaseView.FindObject("题目/Text (TMP)", this.transform).GetComponent<TMP_Text>();
            _titleText.alpha = 0;
            _image       = BaseView.FindObject("题目/图", this.transform).GetComponent<RawImage>();
            // One widget per counted option, so SetOptionCount has to run before this line.
            _options     = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                // Child names are 1-based: with three options, i = 0, 1, 2 finds 选项1, 选项2 and 选项3
                // under Container.
                _options[i] = AddWidget<HlAttackTYBZOptionWidget>(BaseView.FindObject(string.Format("Container/选项{0}", i + 1), this.transform).transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }
        
        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            base.ShowBar(fadeTime, word);
            _titleText.gameObject.SetActive(true);
            _image.gameObject.SetActive(false);

            // Alpha is reset to 1 while the image is still inactive, so it shows fully if a wrong
            // answer switches it on.
            _image.ColorAlpha(1);
            _titleText.text = word.Pinyin;
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);

            var optionWords = GetNormalWordOptions(_optionCount, word);
            // Each option is indexed by position after the shuffle, so GetNormalWordOptions must
            // return at least _optionCount words.
            optionWords.OutOfOrder();
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime, optionWords[i]);
            }
        }

        protected async override void LoadImage()
        {
            // The texture is only replaced when the load returns one; otherwise the image keeps
            // its previous texture.
            var unusualTex = await AppCore.Facade.GetProxy<HomelandProxy>().LoadWordTex(_targetWord.WORD);
            if (unusualTex != null)
            {
                this._image.texture = unusualTex;
            }
        }

        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            // The text is cleared only after the fade finishes, and SetLink ties the tween to the
            // title's GameObject.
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
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                _titleText.gameObject.SetActive(false);
                _image.gameObject.SetActive(true);
                PlayWrongProgress(optionBaseWidget);
            }
        }

        protected HlAttackTYBZBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
