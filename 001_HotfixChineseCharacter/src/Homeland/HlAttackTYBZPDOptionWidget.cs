/*
 * Option widget for the judgement question that also fades an Icon image, hidden at init, in and
 * out together with the base option's show and hide.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYBZPDOptionWidget : HlAttackQuestionOptionBaseWidget
    {

        private Image _icon;
        public override void InitOptionData(Action<HlAttackQuestionOptionBaseWidget> clickCallback)
        {
            base.InitOptionData(clickCallback);
            _icon = BaseView.FindObject("Icon", transform).GetComponent<Image>();
            // Starts transparent so the first ShowOption fades it in from 0.
            _icon.ColorAlpha(0);
        }

        public override void ShowOption(float fadeTime, string showWord)
        {
            base.ShowOption(fadeTime, showWord);
            // The icon fades over the same fadeTime as the base option so both appear together.
            _icon.DOFade(1, fadeTime);
        }

        public override void HideOption(float fadeTime)
        {
            base.HideOption(fadeTime);
            _icon.DOFade(0, fadeTime);
        }


        protected HlAttackTYBZPDOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
