/*
 * Mediator for the MengMu0404 game form. The constructor stores the view component as its typed
 * view, which is null if an object of another type is passed.
 */
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_MengMu0404Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_MengMu0404Mediator";
        private readonly UI_Frm_MengMu0404View _view;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent">UI_Frm_MengMu0404View</param>
        public UI_Frm_MengMu0404Mediator(object viewComponent)
            : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_MengMu0404View;

        }
    }
}
