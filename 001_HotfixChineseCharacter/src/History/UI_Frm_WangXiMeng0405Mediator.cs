/*
 * Mediator for the 0405 form that keeps its view cast to the concrete type, null when another view
 * type is passed.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_WangXiMeng0405Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_WangXiMeng0405Mediator";
        readonly UI_Frm_WangXiMeng0405View _view;

        public UI_Frm_WangXiMeng0405Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_WangXiMeng0405View;
        }
    }
}
