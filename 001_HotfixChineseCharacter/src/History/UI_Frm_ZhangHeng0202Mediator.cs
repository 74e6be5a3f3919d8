/*
 * Mediator that inherits its behaviour from the base game mediator and keeps the view cast with
 * as, which yields null for other types.
 */
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Mediator for UI_Frm_ZhangHeng0202View
    /// </summary>
    public class UI_Frm_ZhangHeng0202Mediator : UI_Frm_HsGameBaseMediator
    {
        public const string NAME = "UI_Frm_ZhangHeng0202Mediator";

        private readonly UI_Frm_ZhangHeng0202View _view;

        public UI_Frm_ZhangHeng0202Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_ZhangHeng0202View;
        }
    }
}
