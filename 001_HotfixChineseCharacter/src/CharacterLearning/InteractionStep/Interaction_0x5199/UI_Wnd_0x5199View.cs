/*
 * Finds the 0x5199 window's child objects by path under its own transform and exposes them as
 * read-only properties for the mediator and card controller. InitMediator creates
 * UI_Wnd_0x5199Mediator for this view and binds the two through PureMVCUtil. AB holds the window
 * prefab's asset path.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using DecalPainting;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class UI_Wnd_0x5199View : WindowView
    {
        public const string AB = "z_0x5199.seg/prefab/ui_wnd_0x5199.prefab";
		
        #region 	--- 元素 ---
        /// <summary>
        /// Each property is assigned only in InitFinder, so it reads null until that has run.
        /// </summary>
        public GameObject CardUi{ get; private set; }
        public GameObject Carstrokes0{ get; private set; }
        public GameObject Carstrokes1{ get; private set; }
        public GameObject Carstrokes2{ get; private set; }
        public GameObject Carstrokes3{ get; private set; }
        public GameObject Carstrokes4{ get; private set; }
        public GameObject WritePen{ get; private set; }
        public GameObject Mask{ get; private set; }
        public GameObject Mr{ get; private set; }



        #endregion

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x5199Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
		
        protected override void InitFinder()
        {
            CardUi = BaseView.FindObject("Root/卡牌_UI", transform);
            // The children named 1 to 5 are mapped to Carstrokes0 to Carstrokes4, so the names are
            // offset by one from the indices CardUIController_038 uses.
            Carstrokes0 = BaseView.FindObject("Root/卡牌_UI/1", transform);
            Carstrokes1 = BaseView.FindObject("Root/卡牌_UI/2", transform);
            Carstrokes2 = BaseView.FindObject("Root/卡牌_UI/3", transform);
            Carstrokes3 = BaseView.FindObject("Root/卡牌_UI/4", transform);
            Carstrokes4 = BaseView.FindObject("Root/卡牌_UI/5", transform);
            // WritePen is the object that the mediator turns into WritePenController_038.
            WritePen = BaseView.FindObject("Root/笔", transform);
            Mask = BaseView.FindObject("Root/遮罩", transform);
            // Mr is the quad under the mask; CardUIController_038 reads its MeshRenderer to fade
            // the mask colour.
            Mr = BaseView.FindObject("Root/遮罩/Quad", transform);
        }
    }
}
