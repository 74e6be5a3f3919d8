/*
 * Holds the answer-panel window's prefab path and finds the board and its four question sub-panels
 * under SafeArea. InitMediator creates the matching mediator with this view as its component and
 * passes both to PureMVCUtil.
 */
using static Hotfix.AppCore;
using UnityEngine;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class UI_Wnd_RecoverSpriteAnswerPanelView : WindowView
    {
        public new const string AB = "recoversprite.seg/prefab/ui_wnd_recoverspriteanswerpanel.prefab";

        public GameObject Da_ti_mian_ban { get; private set; }
        public UnityEngine.UI.Image Da_ti_mian_ban_Image{ get; private set; }
        public GameObject Ting_yin_bian_zi { get; private set; }
        public GameObject Ting_yin_tian_ci__ting_yin_zu_ci { get; private set; }
        public GameObject Kan_tu_tian_ci { get; private set; }
        public GameObject Xiang_xing_zi__kan_tu_shi_zi { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_RecoverSpriteAnswerPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// The board is found first because its Image is read from it right away. The four question
        /// objects sit directly under the board, and the mediator scales them to zero when it
        /// registers.
        /// </summary>
        protected override void InitFinder()
        {
            Da_ti_mian_ban = FindObject("SafeArea/答题面板", this.transform);
            Da_ti_mian_ban_Image = Da_ti_mian_ban.GetComponent<UnityEngine.UI.Image>();
            Ting_yin_bian_zi = FindObject("SafeArea/答题面板/听音辨字", this.transform);
            Ting_yin_tian_ci__ting_yin_zu_ci = FindObject("SafeArea/答题面板/听音填词_听音组词", this.transform);
            Kan_tu_tian_ci = FindObject("SafeArea/答题面板/看图填词", this.transform);
            Xiang_xing_zi__kan_tu_shi_zi = FindObject("SafeArea/答题面板/象形字_看图识字", this.transform);
        }
    }
}
