/*
 * Mediator for the 0405 UI form, adding only a typed reference to its view over the shared base
 * mediator.
 */
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_QuYuan0405Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_QuYuan0405Mediator";
        private readonly UI_Frm_QuYuan0405View _view;
        public UI_Frm_QuYuan0405Mediator(object viewComponent)
            : base(viewComponent)
        {
            // The as cast leaves _view null when the component is of any other type.
            _view = viewComponent as UI_Frm_QuYuan0405View;
        }
    }
}
