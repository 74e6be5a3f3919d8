/*
 * Mediator for the QuYuan0504 form; it keeps the view component cast to its form view, or null if
 * the cast fails.
 */
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_QuYuan0504Mediator : UI_Frm_HsGameBaseMediator
    {
        public const string NAME = "UI_Frm_QuYuan0504Mediator";

        readonly UI_Frm_QuYuan0504View _view;

        public UI_Frm_QuYuan0504Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_QuYuan0504View;
        }
    }
}
