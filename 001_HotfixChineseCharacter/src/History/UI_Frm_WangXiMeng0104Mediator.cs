/*
 * PureMVC mediator for the 0104 form. It keeps the view component cast to
 * UI_Frm_WangXiMeng0104View, which is null when the component has another type.
 */
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_WangXiMeng0104Mediator : UI_Frm_HsGameBaseMediator
    {
		public new const string NAME = "UI_Frm_WangXiMeng0104Mediator";

		private readonly UI_Frm_WangXiMeng0104View _view;
        
        public UI_Frm_WangXiMeng0104Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_WangXiMeng0104View;
        }

    }
}
