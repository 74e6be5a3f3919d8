/*
 * Binds the 0304 form view to the shared history-game mediator. The as cast leaves _view null if
 * the component is not that view type.
 */
using App.Main;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_SuiRen0304Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_SuiRen0304Mediator";

        readonly UI_Frm_SuiRen0304View _view;

        public UI_Frm_SuiRen0304Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_SuiRen0304View;
        }
    }
}
