/*
 * Locates the zither panel's word parent and its Pinyin and Word texts relative to this panel's
 * transform. It registers UI_Frm_ZitherMediator only after the base mediator setup.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ZitherView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainzither.seg/prefab/ui_frm_zither.prefab";
        public Transform WordParent_Transform { get; private set; }
        public TMP_Text Pinyin_Text { get; private set; }
        public TMP_Text Word_Text { get; private set; }

        protected override void InitMediator()
        {
            base.InitMediator();

            var viewMediator = new UI_Frm_ZitherMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Pinyin and Word sit under WordParent, so scaling WordParent shows or hides both
            // together.
            WordParent_Transform = BaseView.FindObject("WordParent", transform).transform;
            Pinyin_Text = BaseView.FindObject("WordParent/Pinyin", transform).GetComponent<TMP_Text>();
            Word_Text = BaseView.FindObject("WordParent/Word", transform).GetComponent<TMP_Text>();
        }
    }
}
