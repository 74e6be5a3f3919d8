/*
 * PureMVC mediator for the window view. It stores the view component through an as-cast, so the
 * field is null if another type is passed. It returns null from ListenNotices, and every
 * notification, data, widget and registration hook is an empty body.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class UI_Wnd_0x4e32Mediator : ViewMediator
    {
        #region 字段
        public new const string NAME = "UI_Wnd_0x4e32Mediator";
        private readonly UI_Wnd_0x4e32View _view;
        #endregion

        #region 初始化
        public UI_Wnd_0x4e32Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast leaves _view null, without throwing, when the component is not this view
            // type.
            _view = viewComponent as UI_Wnd_0x4e32View;
        }
        #endregion

        #region PureMvc交互
        public override List<string> ListenNotices()
        {
            // Returning null rather than an empty list means this mediator subscribes to nothing.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }
        #endregion

        #region 数据初始化 OnInitData
        public override void OnInitData()
        {
        }
        #endregion

        #region 组件绑定 OnInitWidget
        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }
        #endregion

    }
}
