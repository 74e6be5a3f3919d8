/*
 * Mediator for UI_Frm_PanGu0404View; the as cast leaves _view null when the component is another
 * type.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_PanGu0404Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_PanGu0404Mediator";
        readonly UI_Frm_PanGu0404View _view;

        public UI_Frm_PanGu0404Mediator(object viewComponent)
        : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_PanGu0404View;
        }
    }
}
