/*
 * A target slot on the word card that shows one character of the answer word. It starts as a
 * 30%-opaque amber colour; SetSuccessState makes it fully opaque. The title widget matches a
 * dropped option's Word against this Word.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlQuestionCardTitleTargetWidget:BaseWidget
    {
        private String _word;
        public String Word => _word;

        private TMP_Text _tmpText;

        protected HlQuestionCardTitleTargetWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _tmpText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }

        public void InitTarget(string word)
        {
            _word = word;

            _tmpText.text = _word;
            // RGB is about (240, 169, 15) out of 255, with alpha 0.3, which marks an unfilled
            // slot.
            _tmpText.color = new Color(0.941f, 0.663f, 0.059f, 0.3f);

            SetShowProgress();
        }

        private void SetShowProgress()
        {
        }

        /// <summary>
        /// 设置成功状态 
        /// </summary>
        public void SetSuccessState()
        {
            _tmpText.text = _word;
            // Same colour at full alpha.
            _tmpText.color = new Color(0.941f, 0.663f, 0.059f, 1);
        }
    }
}
