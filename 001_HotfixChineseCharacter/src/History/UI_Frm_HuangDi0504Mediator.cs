/*
 * Mediator for the HuangDi0504 game form; it keeps the view component cast to
 * UI_Frm_HuangDi0504View, which is null when another type is passed.
 */
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 调解器 </summary>
    public class UI_Frm_HuangDi0504Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_HuangDi0504Mediator";

        /// <summary> 界面 </summary>
        private readonly UI_Frm_HuangDi0504View _view;

        /// <summary> 构造 </summary>
        public UI_Frm_HuangDi0504Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_HuangDi0504View;
        }
    }
}
