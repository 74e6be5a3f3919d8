/*
 * Binds the LeiZu level 4 form view to its own mediator. The view's InitMediator creates the
 * mediator with the view as its component and registers the pair through PureMVCUtil. The view
 * also exposes the asset path of its UI prefab.
 */
using PureMVC.Patterns.Facade;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_LeiZu0404Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_LeiZu0404Mediator";
        private readonly UI_Frm_LeiZu0404View _view;
        public UI_Frm_LeiZu0404Mediator(object viewComponent) : base(viewComponent)
        {
            // _view is null if the component is not an UI_Frm_LeiZu0404View.
            _view = viewComponent as UI_Frm_LeiZu0404View;
        }
    }
}

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_LeiZu0404View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// Asset path of the UI prefab for this form.
        /// </summary>
        public const string AB = "hscharacterleizu.seg/prefab/ui_frm_leizu0404.prefab";

        protected override void InitMediator()
        {
            UI_Frm_LeiZu0404Mediator mediator = new UI_Frm_LeiZu0404Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

    }

}
