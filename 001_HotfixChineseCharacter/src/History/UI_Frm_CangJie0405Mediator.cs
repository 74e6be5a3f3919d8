/*
 * Mediator for the 0405 game frame; it adds nothing to the base game mediator beyond keeping the
 * view cast to its concrete type in _view.
 */
using Hotfix.ChineseCharacter.Misc;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 游戏页
    /// </summary>
    public class UI_Frm_CangJie0405Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = nameof(UI_Frm_CangJie0405Mediator);
        
        private readonly UI_Frm_CangJie0405View _view;
        
        public UI_Frm_CangJie0405Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_CangJie0405View;
        }

    }
}
