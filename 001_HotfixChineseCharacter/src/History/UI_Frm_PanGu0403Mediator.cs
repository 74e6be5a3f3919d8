/*
 * Mediator for UI_Frm_PanGu0403View; the as cast leaves _view null when the component is another
 * type.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_PanGu0403Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_PanGu0403Mediator";
        readonly UI_Frm_PanGu0403View _view;

        public UI_Frm_PanGu0403Mediator(object viewComponent)
        : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_PanGu0403View;
        }
    }
}
