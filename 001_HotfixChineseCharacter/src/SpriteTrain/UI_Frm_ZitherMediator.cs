/*
 * Fills the zither panel for each question with the pinyin and word of testList[rightID]. It shows
 * them by setting their parent's scale to one and plays a cue sound. Success and failure both hide
 * the word again by scaling it to zero after the base handling. rightID must be a valid index into
 * testList.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Table;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ZitherMediator : UI_Frm_SpriteTrainReadBaseMediator
    {
        public new const string NAME = "UI_Frm_ZitherMediator";
        private readonly UI_Frm_ZitherView _view;

        public UI_Frm_ZitherMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ZitherView;
        }

        public override void UpdateExamUI(List<WordLibrary> testList, int rightID, string otherString)
        {
            base.UpdateExamUI(testList, rightID, otherString);

            _view.Pinyin_Text.text = testList[rightID].Pinyin;
            _view.Word_Text.text = testList[rightID].WORD;
            _view.WordParent_Transform.localScale = Vector3.one;
            Sound.PlayAsync("spritetrainzither.seg/audio/sound/sfxcgszb01087.ogg", Token, false);
        }

        public override void AnswerSuccess()
        {
            base.AnswerSuccess();
            _view.WordParent_Transform.localScale = Vector3.zero;
        }

        public override void AnswerFaile()
        {
            base.AnswerFaile();
            _view.WordParent_Transform.localScale = Vector3.zero;
        }
    }
}
