/*
 * Pairs the view for the NvWa0505 form with its mediator. The view creates the mediator and
 * registers the pair, and the mediator keeps a typed view and re-centres the tip panel.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_NvWa0505Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_NvWa0505Mediator";
        /// <summary>
        /// Set with as, so it is null if the view component is of some other type.
        /// </summary>
        private new readonly UI_Frm_NvWa0505View _view;

        public UI_Frm_NvWa0505Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_NvWa0505View;
        }
        
        protected override void SetTipPanelPos()
        {
            base.SetTipPanelPos();
            var tipRect = _tipPlane.transform.GetComponent<RectTransform>();
            // Equal centre anchors make anchoredPosition3D an offset from the parent's centre,
            // placing the tip panel 66 units above it.
            tipRect.anchorMin = new Vector2(0.5f, 0.5f);
            tipRect.anchorMax = new Vector2(0.5f, 0.5f);
            tipRect.anchoredPosition3D = new Vector3(0, 66, 0);
        }
    }

    public class UI_Frm_NvWa0505View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// Hides the base view's AB constant with this form's prefab path.
        /// </summary>
        public new const string AB = "hscharacternvwa.seg/prefab/ui_frm_nvwa0505.prefab";
        protected override void InitMediator()
        {
            var mediator = new UI_Frm_NvWa0505Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
